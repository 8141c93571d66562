using System;

namespace Eleven.Common
{
    /// <summary>
    /// A conversation as the local call store keeps it, with its state, end and recognition progress.
    /// </summary>
    public class UserConversationV5 : UserConversation
    {
        public UserConversationV5()
        {
        }

        public UserConversationV5(UserConversationV5 conversation) : base(conversation)
        {
            CallState = conversation.CallState;
            EndTime = conversation.EndTime;
            ProcessedChunks = conversation.ProcessedChunks;
        }

        public CallState CallState { get; set; }
        public DateTime EndTime { get; set; }
        public int ProcessedChunks { get; set; }
    }
}
