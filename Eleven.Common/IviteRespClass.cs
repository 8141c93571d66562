namespace Eleven.Common
{
    /// <summary>
    /// A stored invite with the server's id and metadata.
    /// </summary>
    public class IviteRespClass : InviteClass
    {
        public string _id { get; set; }
        public KinveyMetaData _kmd { get; set; }
    }
}
