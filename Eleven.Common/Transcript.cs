/*
 * Plain settable data for one utterance; nothing is checked when values are set.
 */
using System;

namespace Eleven.Common
{
    /// <summary>
    /// One recognized utterance of a conversation.
    /// </summary>
    public class Transcript
    {
        public string conversationId { get; set; }
        public DateTime time { get; set; }
        /// <summary>
        /// Can be null; both ContainsText methods check for that before searching.
        /// </summary>
        public string transcript { get; set; }
        public string username { get; set; }
        public string internalId { get; set; }
        public double duration { get; set; }
    }
}
