/*
 * Describes a blocked application by a key, a display name and a list of executable paths. exePath
 * stays null unless a list is passed to the constructor.
 */
using System.Collections.Generic;

namespace LockyWinBlocker.Models.dto
{
    class BlockedAppDto
    {
        public string key;
        public string DisplayName { get; set; }
        public List<string> exePath {get; set;}

        public BlockedAppDto(string klucz, string displayName, List<string> exefile = null)
        {
            key = klucz;
            DisplayName = displayName;
            exePath = exefile;
        }
    }
}
