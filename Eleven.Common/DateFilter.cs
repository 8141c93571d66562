/*
 * Holds an inclusive range of days; Contains compares date parts only.
 */
using System;

namespace Eleven.Common
{
    /// <summary>
    /// A range of days, both ends included.
    /// </summary>
    public class DateFilter
    {
        public DateFilter(DateTime startDate, DateTime endDate)
        {
            StartDate = startDate;
            EndDate = endDate;
        }

        public DateTime StartDate { get; private set; }

        public DateTime EndDate { get; private set; }

        public bool Contains(DateTime time)
        {
            // Times are ignored: 23:59 on EndDate's day still matches.
            return time.Date >= StartDate.Date && time.Date <= EndDate.Date;
        }
    }
}
