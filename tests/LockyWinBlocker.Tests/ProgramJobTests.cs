using LockyWinBlocker.Controlers;
using LockyWinBlocker.Services;
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;

namespace LockyWinBlocker.Tests
{
    /// <summary>
    /// What the program's timers and its window do with the profile: blocking, schedules, usage
    /// time and the diagnostics lists.
    /// </summary>
    public class ProgramJobTests
    {
        [Fact]
        public Task ManualModeEndsBlockedAppsOnlyWhenAppsAreLocked()
        {
            return AssertBlockedAppEndsOnlyWithSecondProfile(
                new { lockMode = "MANUAL", applicationsLocked = false, blocked = new[] { "Gra" } },
                new { lockMode = "MANUAL", applicationsLocked = true, blocked = new[] { "Gra" } });
        }

        [Fact]
        public Task ScheduleModeBlocksOnlyWhileAScheduleIsActive()
        {
            DateTime today = DateTime.Today;
            Func<DayOfWeek, object> profile = day => new
            {
                lockMode = "SCHEDULE",
                applicationsLocked = true,
                blocked = new[] { "Gra" },
                schedules = new[] { new { name = "Lekcje", applicationsLocked = true, start = today, end = today.AddDays(1).AddSeconds(-1), activeDay = day } }
            };
            return AssertBlockedAppEndsOnlyWithSecondProfile(profile(today.AddDays(1).DayOfWeek), profile(today.DayOfWeek));
        }

        /// <summary>
        /// With the first profile the running app "Gra" is left alone and SetWinLockySetting gives
        /// false; after the second is fetched, it ends the app and gives true.
        /// </summary>
        private static async Task AssertBlockedAppEndsOnlyWithSecondProfile(object leavesIt, object endsIt)
        {
            using (TestMachine machine = new TestMachine())
            {
                string exe = machine.AddApp("Gra");
                machine.SetProfile(leavesIt);
                WinLockyControler controler = await machine.StartedControler();
                Process game = machine.Run(exe);

                Assert.False(controler.SetWinLockySetting());
                Assert.False(game.HasExited);

                machine.SetProfile(endsIt);
                await controler.getChildProfile();
                Assert.True(controler.SetWinLockySetting());
                Assert.True(game.WaitForExit(5000));
            }
        }

        [Fact]
        public async Task UsageTimeCountsTheMinutesOfARunningApp()
        {
            using (TestMachine machine = new TestMachine())
            {
                string exe = machine.AddApp("Gra");
                WinLockyControler controler = await machine.StartedControler();
                machine.Run(exe);

                await Task.Delay(TimeSpan.FromSeconds(61));
                controler.UpdateAppRaport();
                Assert.Equal(1, controler.getAppUsageTime()["Gra"]);
            }
        }

        [Fact]
        public void WindowListsAppsProfileAndNewestMessagesFirst()
        {
            using (TestMachine machine = new TestMachine())
            {
                machine.AddApp("Gra");
                machine.SetProfile(new { lockMode = "MANUAL", internetLocked = true, blocked = new[] { "Gra" } });
                WinRegistryServices.RegistryWinLocky(TestMachine.ChildId, TestMachine.Pin);
                SynchronizationContext previous = SynchronizationContext.Current;
                UiThreadContext ui = new UiThreadContext();
                try
                {
                    using (Form1 form = new Form1())
                    {
                        form.Show();
                        ListBox list = form.Controls.OfType<ListBox>().Single();
                        MenuStrip menu = form.Controls.OfType<MenuStrip>().Single();
                        Func<string, string[]> click = text =>
                        {
                            menu.Items.OfType<ToolStripMenuItem>().SelectMany(top => top.DropDownItems.OfType<ToolStripMenuItem>())
                                .Single(item => item.Text == text).PerformClick();
                            return list.Items.Cast<string>().ToArray();
                        };

                        // The start's sync goes on on this thread; it has ended when the profile
                        // lists the blocked app.
                        ui.Run(form.initLockyBlocker);
                        Stopwatch wait = Stopwatch.StartNew();
                        while (!click("Szczegóły profilu dziecka").Contains("Gra") && wait.ElapsedMilliseconds < 20000)
                        {
                            ui.Run(() => { });
                            Application.DoEvents();
                            Thread.Sleep(20);
                        }

                        string[] profile = click("Szczegóły profilu dziecka");
                        Assert.Equal("Tryb blokowania: MANUAL", profile[0]);
                        Assert.Contains("Blokowanie Internetu: True", profile);
                        Assert.Equal("Gra", profile.Last());
                        Assert.Equal(new[] { "Lista zainstalowanych apliakcji: 1", "Gra" },
                            click("Zainstalowane aplikacje").Where(line => !line.StartsWith("--")));
                        string[] messages = click("Komunikaty systemu");
                        Assert.EndsWith("Wysylka OK", messages[1]);
                        Assert.EndsWith("Inicjalizacja OK", messages[2]);
                        Assert.StartsWith("Wykryty system operacyjny", messages[3]);
                    }
                }
                finally
                {
                    SynchronizationContext.SetSynchronizationContext(previous);
                }
            }
        }
    }

    /// <summary>
    /// The one UI thread of the program: what an await posts back runs on the test's thread, in
    /// order, when the test lets it. (Mono's own WinForms context posts to the thread that first
    /// made a window, which here may be another test's thread.)
    /// </summary>
    sealed class UiThreadContext : SynchronizationContext
    {
        private readonly ConcurrentQueue<Action> posted = new ConcurrentQueue<Action>();

        public override void Post(SendOrPostCallback callback, object state)
        {
            posted.Enqueue(() => callback(state));
        }

        /// <summary>
        /// Runs the action, then what has been posted so far, with this context current (Mono's
        /// windows put their own in its place).
        /// </summary>
        public void Run(Action action)
        {
            SetSynchronizationContext(this);
            action();
            while (posted.TryDequeue(out action))
            {
                action();
            }
        }
    }
}
