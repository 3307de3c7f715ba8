/*
 * Lists installed packaged apps. It asks PackageManager for packages, skips framework packages and
 * packages whose publisher contains either Microsoft subject string, and reads each remaining
 * package's AppxManifest.xml from the WindowsApps folder on the system drive. GetInfo pulls a
 * display name and an executable path from the manifest, and getWinStoreApp then turns
 * resource-style names into readable ones before adding the entry.
 */
using LockyWinBlocker.Models.dto;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Windows.Management.Deployment;

namespace LockyWinBlocker.Services
{
    class WinPackageManagment
    {
        public static List<InstalledAppDto> getWinStoreApp()
        { 
            // SystemDrive has the form "C:", so a backslash is appended to make "C:\".
            string systemDrive = Environment.GetEnvironmentVariable("SystemDrive") + @"\";
            List<InstalledAppDto> lista = new List<InstalledAppDto>();
            var pm = new PackageManager();

            // The catch is outside the loop, so one exception ends the whole scan and returns only
            // the apps gathered so far.
            try
            {
                var packages = pm.FindPackagesForUser("");
                foreach (var current in packages)
                {
                    if (current.IsFramework == false)
                    {
                        if (!(current.Id.Publisher.Contains("CN=Microsoft Windows") || current.Id.Publisher.Contains("CN=Microsoft Corporation")))
                        {
                            // For example, full name Pkg_1.0_x64__abc gives C:\Program
                            // Files\WindowsApps\Pkg_1.0_x64__abc\AppxManifest.xml; if the manifest
                            // fails to load or parse, GetInfo returns null and the package is
                            // skipped.
                            InstalledAppDto winStore = GetInfo(systemDrive + @"Program Files\WindowsApps\" + current.Id.FullName + @"\AppxManifest.xml");
                            if (winStore != null)
                            {
                                if (winStore.DisplayName.Contains("ms-resource:"))
                                {
                                    // Keeps the text after the last colon; for example,
                                    // "ms-resource:AppTitle" becomes "AppTitle".
                                    winStore.DisplayName = winStore.DisplayName.Substring(winStore.DisplayName.LastIndexOf(":") + 1, winStore.DisplayName.Length - winStore.DisplayName.LastIndexOf(":") - 1);
                                }
                                // A name that still contains AppName, for example
                                // "ms-resource:AppName" cut down to "AppName", is replaced by the
                                // package identity name.
                                if (winStore.DisplayName.Contains("AppName"))
                                {
                                    winStore.DisplayName = current.Id.Name;   //dostownie jesli nie ma nazwy to jest to np. BubbleWitch1Saga
                                }


                                lista.Add(winStore);
                            }
                        }
                    }
                }
            }
            catch
            {

            }
            return lista;
        }


        /// <summary>
        /// z manifestu
        /// </summary>
        public static InstalledAppDto GetInfo(string path)
        {
            XmlDocument doc = new XmlDocument();
            // With no resolver, external DTDs or entities that the manifest refers to are not
            // fetched.
            doc.XmlResolver = null;
            InstalledAppDto win = null;
            string name = "";
            string icon = "";

            try
            {
                doc.Load(path);

                XmlNodeList r = doc.GetElementsByTagName("DisplayName");
                if (r.Count > 0)
                {
                    // Takes the first DisplayName element in document order.
                    name = r[0].InnerText;
                }

                r = doc.GetElementsByTagName("Application");
                if (r.Count > 0)
                {
                    XmlAttribute p = r[0].Attributes["Executable"];
                    if (p != null)
                    {
                        // Resolved against the manifest's folder; for example, Executable
                        // "bin\game.exe" in ...\Pkg\AppxManifest.xml yields ...\Pkg\bin\game.exe.
                        icon = Path.GetDirectoryName(path) + "\\" + p.Value;
                    }
                }
                // An execution alias, when present, replaces the Executable-based path.
                r = doc.GetElementsByTagName("desktop:ExecutionAlias");
                if (r.Count > 0)
                {
                    XmlAttribute p = r[0].Attributes["Alias"];
                    if (p != null)
                    {
                        icon = Path.GetDirectoryName(path) +"\\"+ p.Value;
                    }
                }

                // Passes the name, the directory of the resolved path and the path itself.
                win = new InstalledAppDto(name, Path.GetDirectoryName(icon), icon);
            }
            catch (Exception ex)
            {

            }
            return win;
        }

    }
}
