namespace Eleven.Common
{
    /// <summary>
    /// Only Ok is numbered; the rest follow in declaration order.
    /// </summary>
    public enum RecognitionStatus
    {
        Ok = 0,
        NothingRecognized,
        FileNotFound,
        FileSizeTooLarge,
        Retry
    }
}
