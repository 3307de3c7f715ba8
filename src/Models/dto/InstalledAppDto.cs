/*
 * One installed application, holding its display name, install folder and executable paths, plus a
 * key that the controller matches against profile application ids.
 */
using LockyWinBlocker.util;
using System;
using System.Collections.Generic;

namespace LockyWinBlocker.Models.dto
{
    class InstalledAppDto
    {
        public string key;
        public string DisplayName { get; set; }

        public string startDir { get; set; }
        public string InstallLocation { get; set; }

        public List<string> exePath { get; set; }

        /// <summary>
        /// The key is HashHelper.HashString of the display name, so two apps with the same name
        /// share a key; an empty exefile leaves exePath empty.
        /// </summary>
        public InstalledAppDto(string displayName, string InstallDir, string exefile = "")
        {
            this.DisplayName = displayName;
            this.key = HashHelper.HashString(displayName,null);
            this.InstallLocation = InstallDir;
            this.startDir = "";
            this.exePath = new List<string>();
            if (exefile != "")
            {
                this.exePath.Add(exefile);
            }
        }

        /// <summary>
        /// Takes the key as given and copies the paths item by item, so the new object does not
        /// share the caller's list.
        /// </summary>
        public InstalledAppDto(string klucz, string displayName, List<string> exefile)
        {
            this.key = klucz;
            this.DisplayName = displayName;
            this.InstallLocation = "";
            this.startDir = "";
            this.exePath = new List<string>();
            
            foreach(String item in exefile)
            {
                this.exePath.Add(item);
            }

        }


    }


}
