namespace Eleven.Common
{
    /// <summary>
    /// An error logged by a user's program.
    /// </summary>
    public class ErrorClass
    {
        public string user { get; set; }
        public string coreState { get; set; }
        public string exception { get; set; }
    }
}
