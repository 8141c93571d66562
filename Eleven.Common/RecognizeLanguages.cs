/*
 * Lists recognition languages with implicit numbers: RU is zero and the default, and EN is one.
 */
namespace Eleven.Common
{
    public enum RecognizeLanguages
    {
        RU,
        EN

    }
}
