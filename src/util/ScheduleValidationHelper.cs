using LockyWinBlocker.Models.dto;
using System;
using System.Collections.Generic;

namespace LockyWinBlocker.util
{
    class ScheduleValidationHelper
    {
        private static ScheduleSingleDayDto activeSchedule;

        /// <summary>
        /// True when a schedule of today holds the present time of day; that schedule is kept for
        /// getActiveSchedule.
        /// </summary>
        public static bool containsActiveSchedule(List<ScheduleSingleDayDto> schedules)
        {
            DateTime now = DateTime.Now;
            activeSchedule = schedules.Find(sch => sch.IsEqualday(now.DayOfWeek)
                && now.TimeOfDay >= sch.getStart() && now.TimeOfDay <= sch.getEnd());
            return activeSchedule != null;
        }

        public static ScheduleSingleDayDto getActiveSchedule()
        {
            return activeSchedule;
        }
    }
}
