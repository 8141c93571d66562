/*
 * Carries a snapshot of chunk progress for one conversation: the chunks processed so far and the
 * total chunk count.
 */
namespace Eleven
{
    public class ProgressReport
    {
        public string ConversationId;
        public int ProcessedChunks;
        public int TotalChunks;

        /// <summary>
        /// Leaves ConversationId null and starts the processed count at zero.
        /// </summary>
        public ProgressReport()
        {
            ProcessedChunks = 0;
            // -1 marks the total chunk count as not yet known.
            TotalChunks = -1;
        }

        /// <summary>
        /// Copies the arguments as given, with no range checks, so a caller may also pass -1 for an
        /// unknown total.
        /// </summary>
        public ProgressReport(string conversationId, int processedChunks, int totalChunks)
        {
            ConversationId = conversationId;
            ProcessedChunks = processedChunks;
            TotalChunks = totalChunks;
        }
    }
}
