/*
 * Lists the two recognition states; Stopped is zero and is therefore the default.
 */
namespace Eleven.Common
{
    public enum RecognitionState
    {
        Stopped=0,
        Started=1        
    }
}
