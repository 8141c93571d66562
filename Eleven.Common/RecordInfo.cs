using System;
using System.Collections.Generic;
using System.IO;

namespace Eleven.Common
{
    /// <summary>
    /// Record information class
    /// </summary>
    public class RecordInfo
    {
        /// <summary>
        /// Stores the input file.
        /// </summary>
        public FileInfo InputFile;

        /// <summary>
        /// Stores the output file.
        /// </summary>
        public FileInfo OutputFile;

        /// <summary>
        /// Stores the input file name.
        /// </summary>
        public String InputFileName;

        /// <summary>
        /// Stores the output file name.
        /// </summary>
        public String OutputFileName;

        /// <summary>
        /// Stores the recorded pause list.
        /// </summary>
        public List<RecordPause> RecordPauses;

        /// <summary>
        /// Stores conversation start time.
        /// </summary>
        public DateTime ConversationStartTime;
        
        /// <summary>
        /// The default constructor.
        /// </summary>
        public RecordInfo()
        {
            // The pause list starts empty rather than null, so callers can add pauses or loop over
            // them straight away. The file fields, file names and ConversationStartTime keep their
            // defaults (null and DateTime.MinValue) until a caller sets them.
            this.RecordPauses = new List<RecordPause>(); 
        }
    }
}
