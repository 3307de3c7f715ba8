using LockyWinBlocker.Controlers;
using LockyWinBlocker.Models.dto;
using LockyWinBlocker.util;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace LockyWinBlocker.Tests
{
    /// <summary>
    /// The jobs that talk to the parent server, through WinLockyControler as Form1 calls it.
    /// </summary>
    public class ServerJobTests
    {
        [Fact]
        public async Task PairingLogsInWithTheRightPinOnly()
        {
            using (TestMachine machine = new TestMachine())
            {
                // A bare controller rather than StartedControler, since the pairing itself is what
                // is checked here.
                WinLockyControler controler = new WinLockyControler();
                controler.SetToken(TestMachine.ChildId, "0000");
                // With the wrong PIN "0000", pairing gives the single-space marker and the login
                // that follows gives an empty string.
                Assert.Equal(" ", await controler.ParowanieZServerem());
                Assert.Equal("", await controler.loginToServer());

                controler.SetToken(TestMachine.ChildId, TestMachine.Pin);
                Assert.NotEqual(" ", await controler.ParowanieZServerem());
                Assert.NotEqual("", await controler.loginToServer());
            }
        }

        [Fact]
        public async Task AppListReachesTheServer()
        {
            using (TestMachine machine = new TestMachine())
            {
                machine.AddApp("Gra");
                WinLockyControler controler = await machine.StartedControler();

                // StartedControler already sent the list, so the server holds it without a further
                // call.
                var sent = machine.Server.Applications[TestMachine.ChildId];
                // The server keys each sent app by HashString of its display name with a null
                // second argument, and keeps the display name as the value.
                Assert.Equal("Gra", (string)sent[HashHelper.HashString("Gra", null)]);
            }
        }

        [Fact]
        public async Task ProfileMarksTheBlockedApp()
        {
            using (TestMachine machine = new TestMachine())
            {
                machine.AddApp("Gra");
                machine.AddApp("Edytor");
                machine.SetProfile(new { lockMode = "MANUAL", applicationsLocked = true, blocked = new[] { "Gra" } });
                WinLockyControler controler = await machine.StartedControler();

                Assert.Equal(new[] { "Gra" }, controler.getLockedApplictions().Select(app => app.DisplayName));
                Assert.Single(controler.getLockedExeFile());
                Assert.True(controler.isAppLocked_manual());

                // Unblocked for two fetches, then blocked again: nothing is passed back to allow.
                machine.SetProfile(new { lockMode = "MANUAL" });
                await controler.getChildProfile();
                await controler.getChildProfile();
                machine.SetProfile(new { lockMode = "MANUAL", applicationsLocked = true, blocked = new[] { "Gra" } });
                // The allow list is read only after the third fetch, which blocks the app again.
                await controler.getChildProfile();
                Assert.Empty(controler.getAllowFile());
            }
        }

        [Fact]
        public async Task UsageReportReachesTheServer()
        {
            using (TestMachine machine = new TestMachine())
            {
                machine.AddApp("Gra");
                WinLockyControler controler = await machine.StartedControler();

                Assert.NotEqual("", await controler.SendAppReport());
                var usage = machine.Server.Reports[TestMachine.ChildId]["applicationsUsage"];
                // "Gra" is installed but never run, so its count is 0 minutes.
                Assert.Equal(0, (int)usage["Gra"]);
            }
        }

        [Fact]
        public async Task UnpairingNeedsTheRightPinAndEndsTheLogin()
        {
            using (TestMachine machine = new TestMachine())
            {
                WinLockyControler controler = await machine.StartedControler();

                // The wrong PIN gives the single-space marker and leaves the login working.
                Assert.Equal(" ", await controler.unparing("0000"));
                Assert.NotEqual("", await controler.loginToServer());
                Assert.NotEqual(" ", await controler.unparing(TestMachine.Pin));
                Assert.Equal("", await controler.loginToServer());
                // Once unpaired, the profile fetch fails the same way the login does.
                Assert.Equal("", await controler.getChildProfile());
            }
        }
    }
}
