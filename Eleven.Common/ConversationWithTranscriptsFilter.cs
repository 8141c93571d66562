using System;
using System.Linq;
using Eleven.Common.BufferedInterfaces;

namespace Eleven.Common
{
    /// <summary>
    /// Filters the conversation list by the other party's name, the call's day and transcript text.
    /// An empty rule lets every conversation through; each change raises FilterChanged.
    /// </summary>
    public class ConversationWithTranscriptsFilter : IDataFilter<UserConversationWithTranscripts>
    {
        private string contactNameFilter;
        private DateFilter dateFilter;
        private string transcriptsTextFilter;

        public event ElevenDelegates.VoidNoArgsDelegate FilterChanged = delegate { };

        /// <summary>
        /// The date rule applies only while this answers true.
        /// </summary>
        public Func<bool> IsDateFilterEnabled { get; set; }

        public string ContactNameFilter
        {
            get { return contactNameFilter; }
            set { contactNameFilter = value; FilterChanged(); }
        }

        public DateFilter DateFilter
        {
            get { return dateFilter; }
            set { dateFilter = value; FilterChanged(); }
        }

        public string TranscriptsTextFilter
        {
            get { return transcriptsTextFilter; }
            set { transcriptsTextFilter = value; FilterChanged(); }
        }

        /// <summary>
        /// Sets the starting date range without raising FilterChanged.
        /// </summary>
        public void InitializeDateFilter(DateFilter filter)
        {
            dateFilter = filter;
        }

        public bool DataSatisfiesFilters(UserConversationWithTranscripts data)
        {
            if (!string.IsNullOrEmpty(contactNameFilter) && (data.Participants == null
                || !data.Participants.Any(p => p != data.OwnerUserId && p.IndexOf(contactNameFilter, StringComparison.OrdinalIgnoreCase) >= 0)))
                return false;
            if (dateFilter != null && (IsDateFilterEnabled == null || IsDateFilterEnabled()) && !dateFilter.Contains(data.StartTime))
                return false;
            return string.IsNullOrEmpty(transcriptsTextFilter) || data.ContainsText(transcriptsTextFilter);
        }
    }
}
