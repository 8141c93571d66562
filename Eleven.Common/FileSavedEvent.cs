/*
 * Declares a callback that receives a FileSavedDelegateArgs and returns nothing.
 */
namespace Eleven.Common
{
    public delegate void FileSavedEvent(FileSavedDelegateArgs args);
}
