// Stand-in for the WinRT PackageManager (Windows.Management.Deployment), which only Windows has.
// It holds only the members LockyWinBlocker reads. The packages are the folders under
// <system drive>\Program Files\WindowsApps (the drive from %SystemDrive%), each described by the
// Identity and Properties/Framework of its AppxManifest.xml.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Windows.ApplicationModel;

namespace Windows.Management.Deployment
{
    public class PackageManager
    {
        /// <summary>
        /// The user is not looked at: every package folder of the drive is listed.
        /// </summary>
        public IEnumerable<Package> FindPackagesForUser(string userSecurityId)
        {
            List<Package> packages = new List<Package>();
            string appsDir = Environment.GetEnvironmentVariable("SystemDrive") + @"\Program Files\WindowsApps";
            if (!Directory.Exists(appsDir))
            {
                return packages;
            }
            foreach (string dir in Directory.GetDirectories(appsDir))
            {
                string manifest = Path.Combine(dir, "AppxManifest.xml");
                if (!File.Exists(manifest))
                {
                    continue;
                }
                XmlDocument doc = new XmlDocument { XmlResolver = null };
                doc.Load(manifest);
                XmlElement identity = (XmlElement)doc.GetElementsByTagName("Identity")[0];
                XmlNodeList framework = doc.GetElementsByTagName("Framework");
                packages.Add(new Package
                {
                    IsFramework = framework.Count > 0 && framework[0].InnerText.Trim().ToLower() == "true",
                    Id = new PackageId
                    {
                        Name = identity?.GetAttribute("Name") ?? "",
                        Publisher = identity?.GetAttribute("Publisher") ?? "",
                        FullName = Path.GetFileName(dir)
                    }
                });
            }
            return packages;
        }
    }
}

namespace Windows.ApplicationModel
{
    public class Package
    {
        public bool IsFramework { get; internal set; }
        public PackageId Id { get; internal set; }
    }

    public class PackageId
    {
        public string Name { get; internal set; }
        public string Publisher { get; internal set; }
        public string FullName { get; internal set; }
    }
}
