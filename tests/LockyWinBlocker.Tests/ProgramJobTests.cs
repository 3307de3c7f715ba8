using LockyWinBlocker.Controlers;
using LockyWinBlocker.Services;
using LockyWinBlocker.util;
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;
using Timer = System.Windows.Forms.Timer;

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
                WithShownForm((form, click, ui) =>
                {
                    ui.RunToEnd(form.initLockyBlocker);

                    string[] profile = click("Szczegóły profilu dziecka");
                    Assert.Equal("Tryb blokowania: MANUAL", profile[0]);
                    Assert.Contains("Blokowanie Internetu: True", profile);
                    Assert.Equal("Gra", profile.Last());
                    Assert.Equal(new[] { "Lista zainstalowanych apliakcji: 1", "Gra" },
                        click("Zainstalowane aplikacje").Where(line => !line.StartsWith("--")));
                    AssertSyncedMessages(click("Komunikaty systemu"));
                });
            }
        }

        [Fact]
        public void RestartSyncsForTheChildNowInTheRegistry()
        {
            using (TestMachine machine = new TestMachine())
            {
                machine.AddApp("Gra");
                WithShownForm((form, click, ui) =>
                {
                    // Started unpaired; the child is paired in the registry afterwards.
                    ui.RunToEnd(form.initLockyBlocker);
                    Assert.Contains(click("Komunikaty systemu"), line => line.EndsWith("Nie udalo sie zalogowac lub brak parowania z kontem"));
                    WinRegistryServices.RegistryWinLocky(TestMachine.ChildId, TestMachine.Pin);

                    ui.RunToEnd(() => click("Restart "));
                    Assert.Equal(new[] { "Gra" }, machine.Server.Applications[TestMachine.ChildId].PropertyValues().Select(name => (string)name));
                    AssertSyncedMessages(click("Komunikaty systemu"));
                });
            }
        }

        [Fact]
        public void UnpairingFromTheMenuStopsTheBlocking()
        {
            using (TestMachine machine = new TestMachine())
            {
                machine.AddApp("Gra");
                machine.SetProfile(new { lockMode = "MANUAL", applicationsLocked = true, blocked = new[] { "Gra" } });
                WinRegistryServices.RegistryWinLocky(TestMachine.ChildId, TestMachine.Pin);
                WithShownForm((form, click, ui) =>
                {
                    const BindingFlags privateMember = BindingFlags.NonPublic | BindingFlags.Instance;
                    Timer blockApp = (Timer)typeof(Form1).GetField("BlockApp", privateMember).GetValue(form);
                    ui.RunToEnd(form.initLockyBlocker);
                    ui.RunToEnd(() => typeof(Form1).GetMethod("getProfileTimer_Tick", privateMember).Invoke(form, new object[] { null, EventArgs.Empty }));
                    Assert.True(blockApp.Enabled);

                    // The PIN dialog is answered with the right PIN once it shows; what the
                    // unpairing awaits then comes back to this test's context, not the dialog's.
                    using (Timer answerPin = new Timer { Interval = 100 })
                    {
                        answerPin.Tick += (sender, e) =>
                        {
                            foreach (WalidacjaPinu dialog in Application.OpenForms.OfType<WalidacjaPinu>().Where(dialog => dialog.Visible).ToList())
                            {
                                dialog.Controls["code"].Text = TestMachine.Pin;
                                ((Button)dialog.Controls["Pozytywny"]).PerformClick();
                                SynchronizationContext.SetSynchronizationContext(ui);
                            }
                        };
                        answerPin.Start();
                        ui.RunToEnd(() => click("Rozparowanie"));
                    }
                    Assert.Contains(click("Komunikaty systemu"), line => line.EndsWith("Aplikacja została rozparowana z serwerem."));
                    Assert.False(blockApp.Enabled);
                });
            }
        }

        [Fact]
        public void ClosingHidesTheWindowUntilTheTrayExitAllowsIt()
        {
            WithShownForm((form, click, ui) =>
            {
                try
                {
                    form.Close();
                    Assert.False(form.Visible);
                    Assert.False(form.IsDisposed);

                    WinRegistryManagment.closeStatus = false;
                    form.Show();
                    form.Close();
                    Assert.True(form.IsDisposed);
                }
                finally
                {
                    WinRegistryManagment.closeStatus = true;
                }
            });
        }

        /// <summary>
        /// Newest first, after the list's heading: one whole sync from the log's new start.
        /// </summary>
        private static void AssertSyncedMessages(string[] messages)
        {
            Assert.Equal(4, messages.Length);
            Assert.EndsWith("Wysylka OK", messages[1]);
            Assert.EndsWith("Inicjalizacja OK", messages[2]);
            Assert.StartsWith("Wykryty system operacyjny", messages[3]);
        }

        /// <summary>
        /// Shows a new Form1 and runs the test on it; click(text) clicks that menu item and gives
        /// the list box's lines.
        /// </summary>
        private static void WithShownForm(Action<Form1, Func<string, string[]>, UiThreadContext> test)
        {
            SynchronizationContext previous = SynchronizationContext.Current;
            try
            {
                using (Form1 form = new Form1())
                {
                    form.Show();
                    ListBox list = form.Controls.OfType<ListBox>().Single();
                    MenuStrip menu = form.Controls.OfType<MenuStrip>().Single();
                    test(form, text =>
                    {
                        menu.Items.OfType<ToolStripMenuItem>().SelectMany(top => top.DropDownItems.OfType<ToolStripMenuItem>())
                            .Single(item => item.Text == text).PerformClick();
                        return list.Items.Cast<string>().ToArray();
                    }, new UiThreadContext());
                }
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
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

        // The async void methods begun on this context and not yet ended.
        private int running;

        public override void OperationStarted()
        {
            Interlocked.Increment(ref running);
        }

        public override void OperationCompleted()
        {
            Interlocked.Decrement(ref running);
        }

        /// <summary>
        /// Runs the action with this context current (Mono's windows put their own in its place),
        /// then what is posted, until the async void methods it began have ended (at most 20 s).
        /// </summary>
        public void RunToEnd(Action action)
        {
            Stopwatch wait = Stopwatch.StartNew();
            do
            {
                SetSynchronizationContext(this);
                action();
                action = () => { };
                while (posted.TryDequeue(out Action next))
                {
                    next();
                }
                Application.DoEvents();
                Thread.Sleep(20);
            }
            while (running > 0 && wait.ElapsedMilliseconds < 20000);
        }
    }
}
