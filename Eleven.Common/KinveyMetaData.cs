using System;

namespace Eleven.Common
{
    /// <summary>
    /// The server's metadata of an entity; lmt is its last modified time.
    /// </summary>
    public class KinveyMetaData
    {
        public DateTime lmt { get; set; }
    }
}
