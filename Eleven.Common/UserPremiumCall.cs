namespace Eleven.Common
{
    /// <summary>
    /// A call a user made with premium.
    /// </summary>
    public class UserPremiumCall
    {
        public string username { get; set; }
        public string callid { get; set; }
    }
}
