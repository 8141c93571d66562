/*
 * Declares a callback that takes one AmplitueDelegateArgs and returns nothing.
 */
namespace Eleven.Common
{
    public delegate void AmplitueEvent(AmplitueDelegateArgs args);
}
