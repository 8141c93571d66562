/*
 * Declares a callback that is given only a user name string.
 */
namespace Eleven.Common
{
    public delegate void NewUserAddedToConversation(string userName);
}
