namespace Eleven.Common
{
    /// <summary>
    /// A premium licence: PeriodTicks of premium for Username (any user when empty), once.
    /// </summary>
    public class PremiumLicence
    {
        public string _id { get; set; }
        public long PeriodTicks { get; set; }
        public string Username { get; set; }
        public bool Activated { get; set; }
    }
}
