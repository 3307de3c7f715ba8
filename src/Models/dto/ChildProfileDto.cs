/*
 * Child profile as the server sends it: lock flags, lock mode, per-application entries and weekly
 * schedules, which the controller reads through these getters.
 */
using System;
using System.Collections.Generic;

namespace LockyWinBlocker.Models.dto
{
    class ChildProfileDto
    {
        public String id { get; set; }

        public String name { get; set; }

        public bool applicationsLocked { get; set; }

        public bool internetLocked { get; set; }
 
        public bool adultContentLocked { get; set; }

        public bool paired { get; set; }

        public LockMode lockMode { get; set; }

        public List<ApplicationWindowsDto> applications { get; set; }

        public List<ScheduleSingleDayDto> schedules { get; set; }

        /// <summary>
        /// Both lists start empty, so a profile not yet fetched gives empty loops rather than null;
        /// lockMode defaults to MANUAL and every flag to false.
        /// </summary>
        public ChildProfileDto()
        {
            this.applications = new List<ApplicationWindowsDto>();
            this.schedules = new List<ScheduleSingleDayDto>();
            this.name = "Inicjalna";
        }

        public List<ScheduleSingleDayDto> getSchedules()
        {
            return this.schedules;
        }

        public int Nrb_schedules()
        {
            return this.schedules.Count;
        }

        public List<ApplicationWindowsDto> getApplications()
        {
            return this.applications;
        }

        public int Nrb_applications()
        {
            return this.applications.Count;
        }

    }
}
