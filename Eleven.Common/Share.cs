namespace Eleven.Common
{
    /// <summary>
    /// A share a user sent, and where to.
    /// </summary>
    public class Share
    {
        public string user { get; set; }
        public string WhereTo { get; set; }
    }
}
