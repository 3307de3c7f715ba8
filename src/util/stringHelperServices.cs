using LockyWinBlocker.Models.dto;
using Shell32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace LockyWinBlocker.util
{
    class stringHelperServices
    {
        /// <summary>
        /// The first list with the entries of the second whose key it does not hold yet.
        /// </summary>
        public static List<InstalledAppDto> Join(List<InstalledAppDto> first, List<InstalledAppDto> second)
        {
            List<InstalledAppDto> joined = new List<InstalledAppDto>(first);
            foreach (InstalledAppDto item in second)
            {
                if (!joined.Exists(app => app.key == item.key))
                {
                    joined.Add(item);
                }
            }
            return joined;
        }

        /// <summary>
        /// True for executables that are not the program itself: uninstallers, installers, setup.
        /// </summary>
        public static bool DisallowFileName(string path)
        {
            string name = Path.GetFileName(path).ToLower();
            return name.Contains("unins") || name.Contains("instal") || name.Contains("setup");
        }

        /// <summary>
        /// The install location with its environment variables (%ProgramFiles%, ...) expanded.
        /// </summary>
        public static string setfromEnvPath(string installLocation, string displayName)
        {
            return Environment.ExpandEnvironmentVariables(installLocation);
        }

        public static List<string> getExeFilefromDictionary(string folder)
        {
            return Directory.GetFiles(folder, "*.exe").Where(file => !DisallowFileName(file)).ToList();
        }

        /// <summary>
        /// The sub-folders of the Start Menu Programs folder.
        /// </summary>
        public static List<string> extractStore(string startMenuFolder)
        {
            return Directory.GetDirectories(startMenuFolder).ToList();
        }

        /// <summary>
        /// The entry named like the folder, with startDir set to that folder; null when none is.
        /// </summary>
        public static InstalledAppDto IsDirNameinList(List<InstalledAppDto> list, string folder)
        {
            string name = Path.GetFileName(folder);
            InstalledAppDto item = list.Find(app => string.Equals(app.DisplayName, name, StringComparison.OrdinalIgnoreCase));
            if (item != null)
            {
                item.startDir = folder;
            }
            return item;
        }

        private static FolderItem GetShellItem(string lnk, bool byName)
        {
            Shell shell = (Shell)Activator.CreateInstance(Type.GetTypeFromProgID("Shell.Application"));
            Folder folder = shell.NameSpace(Path.GetDirectoryName(lnk));
            return byName ? folder.ParseName(Path.GetFileName(lnk)) : folder.Items().Item(Path.GetFileName(lnk));
        }

        private static string GetLinkPath(string lnk, bool byName)
        {
            try
            {
                FolderItem item = GetShellItem(lnk, byName);
                if (item != null && item.IsLink)
                {
                    return ((ShellLinkObject)item.GetLink).Path;
                }
            }
            catch (Exception)
            {
                // No Shell (COM) here, or the file can't be read as a shortcut.
            }
            return "";
        }

        /// <summary>
        /// The target of a shortcut, "" when the file is no shortcut or the Shell can't be had.
        /// </summary>
        public static string GetShortcutTarget(string lnk)
        {
            return GetLinkPath(lnk, true);
        }

        /// <summary>
        /// Like GetShortcutTarget, with the item looked up among the folder's items.
        /// </summary>
        public static string GetShortcutInfo(string lnk)
        {
            return GetLinkPath(lnk, false);
        }

        public static string GetShortcutName(string lnk)
        {
            try
            {
                FolderItem item = GetShellItem(lnk, true);
                if (item != null && item.IsLink)
                {
                    return item.Name;
                }
            }
            catch (Exception)
            {
            }
            return "";
        }

        /// <summary>
        /// The items joined with ",", so that several DNS servers fit in one registry value.
        /// </summary>
        public static string ArrayItemConector(string[] items)
        {
            return string.Join(",", items);
        }
    }
}
