using System;

namespace Eleven.Common
{
    /// <summary>
    /// Pause time object
    /// </summary>
    public class RecordPause
    {
        /// <summary>
        /// Stores the pause duration
        /// </summary>
        public TimeSpan Duration;

        /// <summary>
        /// Stores the .wav start pause time.
        /// </summary>
        public TimeSpan StartTime;
        
        /// <summary>
        /// The default construcotor.
        /// </summary>
        public RecordPause()
        {
            // new TimeSpan(0) is zero ticks, the same as TimeSpan.Zero, so a default pause starts
            // at the beginning of the .wav and lasts nothing.
            this.StartTime = new TimeSpan(0);
            this.Duration = new TimeSpan(0);
        }

        /// <summary>
        /// The constructor.
        /// </summary>
        public RecordPause(TimeSpan startTime, TimeSpan duration)
        {
            // Neither value is checked here, so a negative start or duration is kept as given.
            this.StartTime = startTime;
            this.Duration = duration;
        }
    }
}
