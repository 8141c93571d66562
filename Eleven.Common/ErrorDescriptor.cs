namespace Eleven.Common
{
    /// <summary>
    /// An error the server answers with.
    /// </summary>
    public class ErrorDescriptor
    {
        public string error { get; set; }
        public string description { get; set; }

        public override string ToString()
        {
            return string.IsNullOrEmpty(description) ? error : error + ": " + description;
        }
    }
}
