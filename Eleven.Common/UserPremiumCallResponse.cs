namespace Eleven.Common
{
    /// <summary>
    /// A stored premium call with the server's id and metadata.
    /// </summary>
    public class UserPremiumCallResponse : UserPremiumCall
    {
        public string _id { get; set; }
        public KinveyMetaData _kmd { get; set; }
    }
}
