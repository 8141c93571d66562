namespace Eleven.Common
{
    /// <summary>
    /// Program settings kept on the server, one entry a language.
    /// </summary>
    public class ElevenSettings
    {
        public string Language { get; set; }
    }
}
