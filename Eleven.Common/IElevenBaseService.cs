/*
 * Declares account, conversation and messaging operations that all return their results as
 * strings. Every member except LogIn and SignUp takes a token first, and StartConversation and
 * EndConversation take a call id rather than a conversation id.
 */
namespace Eleven.Common
{
    public interface IElevenBaseService
    {
        string AddUserToConversation(string token, string conversationId, string userId);
        string EditDetails(string token, string emailAddress, string password, string cyvotraUser);
        string EndConversation(string token, string callId);
        /// <summary>
        /// The start_time and limit paging values are passed as strings, not numbers.
        /// </summary>
        string GetConversationMessages(string token, string conversationId, string start_time, string limit);
        string GetConversations(string token, string start_time, string limit);
        string LogIn(string emailAddress, string password);
        string LogOff(string token);
        string PostMessage(string token, string message, string conversationId, string channel, string time);
        string SignUp(string emailAddress, string password, string cyvotraUser, string metaData);
        string StartConversation(string token, string callId);
    }
}
