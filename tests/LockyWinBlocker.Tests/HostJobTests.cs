/*
 * Tests drive the controller and the app scan against a TestMachine, checking what lands on the
 * host. The DNS test changes the child profile's adultContentLocked, calls getChildProfile so the
 * controller picks it up, then runs AdultContentSetting and reads the adapter's DNS list and the
 * saved DNSAdres value. The app tests write uninstall entries or package manifests, then read what
 * InstaledAppService lists. Each test undoes its registry writes before it ends.
 */
using LockyWinBlocker.Controlers;
using LockyWinBlocker.Services;
using LockyWinBlocker.util;
using Microsoft.Win32;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace LockyWinBlocker.Tests
{
    /// <summary>
    /// The jobs that rest on the host: the installed-app scan and the family-safe DNS filter.
    /// </summary>
    public class HostJobTests
    {
        [Fact]
        public async Task AdultContentFilterSetsThenRestoresTheDns()
        {
            using (TestMachine machine = new TestMachine())
            {
                string[] before = NetworkManagement.GetDNS();
                // The restore step is later compared against this list, so it must hold servers.
                Assert.NotNull(before);
                machine.SetProfile(new { adultContentLocked = true });
                WinLockyControler controler = await machine.StartedControler();

                controler.AdultContentSetting();
                // With the filter on, the adapter gets exactly these two servers, in this order.
                Assert.Equal(new[] { "185.228.168.168", "185.228.169.168" }, NetworkManagement.GetDNS());
                // The earlier list is kept in the registry joined with commas, the form
                // ArrayItemConector builds, so it can be put back.
                Assert.Equal(string.Join(",", before), WinRegistryManagment.GetRegistryValue(@"SOFTWARE\LockyWinBlocker", "DNSAdres"));

                machine.SetProfile(new { adultContentLocked = false });
                await controler.getChildProfile();
                controler.AdultContentSetting();
                // Switching the filter off puts back the saved list.
                Assert.Equal(before, NetworkManagement.GetDNS());
                // setDNS2 takes the same comma-joined form and splits it into two servers.
                NetworkManagement.setDNS2("1.1.1.1,1.0.0.1");
                Assert.Equal(new[] { "1.1.1.1", "1.0.0.1" }, NetworkManagement.GetDNS());

                // An adapter without DNS servers: switching the filter off leaves it so, on sets it.
                NetworkManagement.setDNS(new string[0]);
                controler.AdultContentSetting();
                // An empty server list reads back as null, not as an empty array.
                Assert.Null(NetworkManagement.GetDNS());
                machine.SetProfile(new { adultContentLocked = true });
                await controler.getChildProfile();
                controler.AdultContentSetting();
                Assert.Equal(new[] { "185.228.168.168", "185.228.169.168" }, NetworkManagement.GetDNS());
                // These two steps undo the test's DNS and registry changes so that no saved
                // DNSAdres remains.
                NetworkManagement.UnsetDNS();
                Registry.CurrentUser.DeleteSubKeyTree(@"SOFTWARE\LockyWinBlocker", false);
            }
        }

        [Fact]
        public void AppListComesFromUninstallEntriesWithExecutables()
        {
            using (TestMachine machine = new TestMachine())
            {
                // Only the second Gra, whose location is a folder on the test drive, is expected
                // from getInstallApp; the first has no location, and Narzedzie's %SystemRoot% path
                // is expected to yield no executable.
                machine.AddApp("Gra");
                machine.AddApp("Gra", Path.Combine(machine.Drive, "Gra"));
                machine.AddApp("Narzedzie", @"%SystemRoot%\System32\Narzedzie");
                // An entry with a display name and no location: it belongs in the full list but
                // not in the installed apps.
                using (RegistryKey noExe = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\lkNoExe"))
                {
                    noExe.SetValue("DisplayName", "Bez programu");
                }

                InstaledAppService service = new InstaledAppService();
                var apps = service.getInstallApp();
                // The entry is deleted before the asserts, yet getFullAppList below still expects
                // "Bez programu", so that list has to be the one the scan gathered, not a fresh
                // registry read.
                Registry.CurrentUser.DeleteSubKeyTree(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\lkNoExe");

                var only = Assert.Single(apps);
                Assert.Equal("Gra", only.DisplayName);
                Assert.Equal(".exe", Path.GetExtension(Assert.Single(only.exePath)));
                // The full list names every entry with a display name, and both Gra entries, hence
                // Distinct.
                Assert.Equal(new[] { "Bez programu", "Gra", "Narzedzie" }, service.getFullAppList().Select(app => app.DisplayName).Distinct().OrderBy(name => name));
            }
        }

        [Fact]
        public void StoreAppsAreListedOnWindows10WithoutFrameworks()
        {
            const string versionKey = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion";
            using (TestMachine machine = new TestMachine())
            {
                AddPackage(machine, "Contoso.Game_1.0.0.0_x64__abc", "Contoso.Game", "Gra ze sklepu", false);
                AddPackage(machine, "Contoso.Runtime_2.0.0.0_x64__abc", "Contoso.Runtime", "Biblioteka", true);

                // Without a Windows 10 ProductName, store packages are left out of the scan.
                Assert.DoesNotContain(new InstaledAppService().getInstallApp(), app => app.DisplayName == "Gra ze sklepu");
                Registry.SetValue(versionKey, "ProductName", "Windows 10 Pro");
                try
                {
                    var apps = new InstaledAppService().getInstallApp();
                    // Only the non-framework package appears, under its manifest DisplayName.
                    Assert.Equal(new[] { "Gra ze sklepu" }, apps.Select(app => app.DisplayName));
                }
                finally
                {
                    // The value is deleted rather than reset, so IsWindows10 is false again for
                    // later tests.
                    Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion", true).DeleteValue("ProductName");
                }
            }
        }

        private static void AddPackage(TestMachine machine, string fullName, string name, string displayName, bool framework)
        {
            // A package is a folder under Program Files\WindowsApps on the test drive, named by
            // its full name.
            string folder = Path.Combine(machine.Drive, "Program Files", "WindowsApps", fullName);
            Directory.CreateDirectory(folder);
            // A minimal manifest holds the Identity name, a DisplayName and a Framework flag
            // written as lowercase true or false.
            File.WriteAllText(Path.Combine(folder, "AppxManifest.xml"),
                "<Package><Identity Name=\"" + name + "\" Publisher=\"CN=Contoso\" />"
                + "<Properties><DisplayName>" + displayName + "</DisplayName><Framework>" + framework.ToString().ToLower() + "</Framework></Properties>"
                + "<Applications><Application Executable=\"app.exe\" /></Applications></Package>");
        }
    }
}
