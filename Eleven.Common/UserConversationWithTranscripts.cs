using System;
using System.Collections.Generic;
using System.Linq;
using Eleven.Common.BufferedInterfaces;

namespace Eleven.Common
{
    /// <summary>
    /// A conversation with its transcripts, as a row of the conversation list holds it.
    /// </summary>
    public class UserConversationWithTranscripts : UserConversationV5, ISearchableControlData, IIdentifiable, IEquatable<UserConversationWithTranscripts>
    {
        public UserConversationWithTranscripts(UserConversationV5 conversation, List<Transcript> transcripts) : base(conversation)
        {
            Transcripts = transcripts;
        }

        public List<Transcript> Transcripts { get; set; }

        public bool Selected { get; set; }

        public string Id
        {
            get { return ConversationId; }
        }

        /// <summary>
        /// True when a transcript holds the text, whatever its case.
        /// </summary>
        public bool ContainsText(string text)
        {
            return Transcripts != null && Transcripts.Any(t => t.transcript != null && t.transcript.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0);
        }

        public bool Equals(UserConversationWithTranscripts other)
        {
            return other != null && other.Id == Id;
        }
    }
}
