namespace Eleven.Common
{
    /// <summary>
    /// A user as the server keeps it; names follow the JSON fields.
    /// </summary>
    public class UserClass
    {
        public string _id { get; set; }
        public string username { get; set; }
        public string password { get; set; }
        public string email { get; set; }
        public string CyvotraUser { get; set; }
        public string MetaData { get; set; }
        public string Inviter { get; set; }
        /// <summary>
        /// Ticks of the premium period's end, as invariant text.
        /// </summary>
        public string PremiumEndPeriod { get; set; }
        public string LastBuyDate { get; set; }
    }
}
