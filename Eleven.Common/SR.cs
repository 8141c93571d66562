namespace Eleven.Common
{
    /// <summary>
    /// Messages of the conversation grid.
    /// </summary>
    public static class SR
    {
        public const string ConversationGridIsAlreadyInitialized = "The conversation grid is already initialized.";
        public const string ConversationGridIsNotYetInitialized = "The conversation grid is not yet initialized.";
    }
}
