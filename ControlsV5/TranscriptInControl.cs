using System;
using Eleven.Common;
using Eleven.Common.BufferedInterfaces;

namespace ControlsV5
{
    /// <summary>
    /// A transcript as a row of the transcript view holds it: whether it is the current user's,
    /// and whether its row is selected.
    /// </summary>
    public class TranscriptInControl : Transcript, ISearchableControlData, IIdentifiable, IEquatable<TranscriptInControl>
    {
        public TranscriptInControl(Transcript transcript, bool isCurrentUser)
        {
            conversationId = transcript.conversationId;
            time = transcript.time;
            this.transcript = transcript.transcript;
            username = transcript.username;
            internalId = transcript.internalId;
            duration = transcript.duration;
            IsCurrentUser = isCurrentUser;
        }

        public bool IsCurrentUser { get; private set; }

        public bool Selected { get; set; }

        public string Id
        {
            get { return internalId; }
        }

        /// <summary>
        /// True when the text holds the phrase, whatever its case.
        /// </summary>
        public bool ContainsText(string text)
        {
            return transcript != null && transcript.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        public bool Equals(TranscriptInControl other)
        {
            return other != null && other.internalId == internalId && other.conversationId == conversationId;
        }
    }
}
