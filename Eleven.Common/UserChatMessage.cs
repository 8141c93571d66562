using System;

namespace Eleven.Common
{
    /// <summary>
    /// One transcript message as a call file keeps it; Duration is in seconds.
    /// </summary>
    public class UserChatMessage
    {
        public string Id { get; set; }
        public string Message { get; set; }
        public DateTime Time { get; set; }
        public string UserName { get; set; }
        public double Duration { get; set; }
    }
}
