namespace Eleven.Common
{
    /// <summary>
    /// Only Ok is numbered; the rest follow in declaration order. The last three are another
    /// version's names for the same outcomes and share their values.
    /// </summary>
    public enum RecognitionStatus
    {
        Ok = 0,
        NothingRecognized,
        FileNotFound,
        FileSizeTooLarge,
        Retry,
        FatalError,
        NotRecognized = NothingRecognized,
        UnrecoverableError = FileNotFound,
        RecoverableError = FileSizeTooLarge
    }
}
