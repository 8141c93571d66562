namespace Eleven.Common.Utilities
{
    public static class Configuration
    {
        /// <summary>
        /// The id of the tutorial's sample conversation.
        /// </summary>
        public const string TutorialIncomingCallConversationId = "00000000-0000-0000-0000-000000000000";
    }
}
