namespace Eleven.Common
{
    /// <summary>
    /// A stored transcript with the server's id and metadata.
    /// </summary>
    public class TranscriptResponse : Transcript
    {
        public string _id { get; set; }
        public KinveyMetaData _kmd { get; set; }
    }
}
