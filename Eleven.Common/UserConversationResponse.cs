namespace Eleven.Common
{
    /// <summary>
    /// A stored conversation with the server's id and metadata.
    /// </summary>
    public class UserConversationResponse : UserConversation
    {
        public string _id { get; set; }
        public KinveyMetaData _kmd { get; set; }
    }
}
