/*
 * Request body that sends int values keyed by string, along with a creation time. The one-argument
 * constructor stamps the local DateTime.Now, while the two-argument one uses whatever time the
 * caller passes.
 */
using System;
using System.Collections.Generic;

namespace LockyWinBlocker.Models.request
{
    class ApplicationsReportRequest
    {
        public System.DateTime creationTime { get; set; }
        public Dictionary<string, int> applicationsUsage { get; set; }

        public ApplicationsReportRequest(Dictionary<string, int> WinRaportAppDict, DateTime currentTime)
        {
            creationTime = currentTime;
            applicationsUsage = WinRaportAppDict;
        }
        public ApplicationsReportRequest(Dictionary<string, int> WinRaportAppDict)
        {
            creationTime = DateTime.Now;
            applicationsUsage = WinRaportAppDict;
        }
    }
}
