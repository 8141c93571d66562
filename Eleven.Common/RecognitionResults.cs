using System;

namespace Eleven.Common
{
    /// <summary>
    /// Recognition results object.
    /// </summary>
    public class RecognitionResults
    {
        /// <summary>
        /// Stores the RecognitionStatus.
        /// </summary>
        public RecognitionStatus Status;

        /// <summary>
        /// Stores the spoken text.
        /// </summary>
        public String Text;
        
        /// <summary>
        /// The constructor.
        /// </summary>
        public RecognitionResults(RecognitionStatus status, String text)
        {
            // Both values are stored exactly as passed, with no check, so Text may be null or
            // empty even when Status reports success.
            this.Status = status;
            this.Text = text;
        }
    }
}
