/*
 * Lists call states with fixed numbers; lowercase completed (0) and Completed (6) are separate
 * values.
 */
namespace Eleven.Common
{
    public enum CallState
    {
        completed = 0,
        processing = 1,
        recording = 2,
        InProgress = 3,
        Ringing = 4,
        Created = 5,
        Completed = 6,
        RecognitionInProcess = 7,
        Call = 8,
    }
}
