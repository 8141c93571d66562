/*
 * Plain settable data holder linking a user and call identifier to a file location.
 */
using Eleven.Common;

namespace Eleven.DAL.Kinvey
{
    public class CallRecords
    {
        public string User { get; set; }
        public string CallId { get; set; }
        public string FileLocation { get; set; }
    }
}
