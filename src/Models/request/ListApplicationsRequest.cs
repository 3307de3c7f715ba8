/*
 * Request body carrying a map of application id to display name; saveListApp sends it when saving
 * the list.
 */
using System.Collections.Generic;

namespace LockyWinBlocker.Models.request
{
    class ListApplicationsRequest
    {
        public Dictionary<string, string> applicationIdAndDisplayNameMap { get; set; }

        public ListApplicationsRequest(Dictionary<string, string> WinAppDict)
        {
            applicationIdAndDisplayNameMap = WinAppDict;
        }
    }
}
