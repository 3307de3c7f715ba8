/*
 * One weekly schedule slot: a weekday, start and end times, and the app and internet lock flags
 * that apply while it is active.
 */
using System;

namespace LockyWinBlocker.Models.dto
{
    class ScheduleSingleDayDto
    {
        public String id { get; set; }

        public String name { get; set; }


        public bool applicationsLocked { get; set; }

        public bool internetLocked { get; set; }
        public DateTime start { get; set; }
        public DateTime end { get; set; }

        public DayOfWeek activeDay { get; set; }

        /// <summary>
        /// Keeps only the time of day, so the date part of start and end is ignored; a start at
        /// 18:30 on any date gives 18:30:00.
        /// </summary>
        public TimeSpan getStart()
        {
            return this.start.TimeOfDay;
        }

        public TimeSpan getEnd()
        {
            return this.end.TimeOfDay;
        }
        public DayOfWeek getActiveDay()
        {
            return this.activeDay;
        }

        /// <summary>
        /// True only for the exact weekday stored.
        /// </summary>
        public bool IsEqualday(DayOfWeek thisday)
        {
            if (this.activeDay == thisday)
            {
                return true;
            }
            return false;
        }

        public bool IsApplicationsLocked()
        {
            return this.applicationsLocked;
        }

        public bool IsInternetLocked()
        {
            return this.internetLocked;
        }

    }

  
}
