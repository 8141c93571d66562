namespace Eleven.Common
{
    /// <summary>
    /// A login record; logintime is the client's file time as invariant text.
    /// </summary>
    public class UserLogin
    {
        public string logintime { get; set; }
        public string username { get; set; }
    }
}
