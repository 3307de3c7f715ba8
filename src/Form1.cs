/*
 * Diagnostics window behind the tray icon that drives one WinLockyControler through three timers
 * and menu actions. initLockyBlocker, called by the application context, logs in, sends the
 * installed app list and reads the child profile; it turns on the 5-minute sending timer and the
 * 60-second profile timer only when login returns a non-empty result. Each profile tick re-applies
 * the settings and switches the 10-second blocking timer from the controller's answer. Every step
 * appends a timestamped line to an in-memory log that ReadLockyMeesage shows newest first, and
 * pairing or unpairing from the admin menu starts or stops the same timers.
 */
using System.Windows.Forms;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using LockyWinBlocker.Services;
using LockyWinBlocker.Controlers;
using LockyWinBlocker.Models.dto;
using LockyWinBlocker.util;
using Tulpep.NotificationWindow;

namespace LockyWinBlocker
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Every timer and menu handler uses this one instance, so its token and app lists carry
        /// state between calls.
        /// </summary>
        WinLockyControler mainControler;
        /// <summary>
        /// Cleared only when initLockyBlocker starts, so the log grows between restarts and
        /// ReadLockyMeesage shows only its tail.
        /// </summary>
        List<string> LockyMessage;
        /// <summary>
        /// Starts true, so the pairing menu refuses to pair until initLockyBlocker or unpairing
        /// sets this to false.
        /// </summary>
        bool isparing = true;

        public Form1()
        {
            InitializeComponent();
            mainControler = new WinLockyControler();
            this.LockyMessage = new List<string>();
        }

        private async void  Form1_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Runs on every activation, so bringing the window back always replaces any diagnostics
        /// view with the message log.
        /// </summary>
        private void Form1_Activated(object sender, EventArgs e)
        {
            ReadLockyMeesage();
        }

        /// <summary>
        /// async void: callers get control back at the first await, so code after the call runs
        /// before login and sending have finished.
        /// </summary>
        public async void initLockyBlocker()
        {
            LockyMessage.Clear();
            LockyMessage.Add("Wykryty system operacyjny: " + Environment.OSVersion.Version.Major.ToString());
            // Taken once before any await, so every line from this run carries the start time; hh
            // is the 12-hour clock with no AM/PM marker, so 15:04 prints as 03:04.
            string time = DateTime.Now.ToString("hh:mm:ss");
            string loginStatus = await mainControler.AttachtoParentServer();
            // An empty string is the controller's failure result; the timers stay off, so nothing
            // is sent or re-read until pairing succeeds.
            if (loginStatus == "")
            {
                LockyMessage.Add(time + "   Nie udalo sie zalogowac lub brak parowania z kontem");
                isparing = false;
                SendingAppList.Enabled = false;
                getProfileTimer.Enabled = false;
            }
            else
            {
                LockyMessage.Add(time + "   Inicjalizacja OK");
                isparing = true;
                SendingAppList.Enabled = true;
                getProfileTimer.Enabled = true;
            }

            // Sending is tried even after a failed login; on the ERROR result one fresh login is
            // attempted so that a later tick can succeed.
            if (await mainControler.sendInstallApp() == "ERROR")
            {
                LockyMessage.Add(time + "   Problem z komunikacja z serwerem. Nie udalo sie wyslac listy aplikacji");
                if (await mainControler.loginToServer() == "")
                {
                    LockyMessage.Add(time + "   Problem z komunikacja z serwerem. Nie udalo sie zalogowac");
                }
            }
            else
            {
                LockyMessage.Add(time + "   Wysylka OK");
            }

            // The profile is read and the usage report set up whatever happened above; BlockApp is
            // not enabled here but by the first profile tick through WinLockySettings, up to 60
            // seconds later.
            await mainControler.getChildProfile();
            mainControler.InitAppRaport();
        }

        

        private void BlockApp_Tick(object sender, EventArgs e)
        {
            mainControler.blockingAppList();
        }

        /// <summary>
        /// Every 5 minutes this sends the app list, retrying login once on ERROR, then sends the
        /// usage report, where an empty result means failure; the report is sent even if the list
        /// failed.
        /// </summary>
        private async void SendingAppList_Tick(object sender, EventArgs e)
        {
            string time = DateTime.Now.ToString("hh:mm:ss");
            if (await mainControler.sendInstallApp() == "ERROR")
            {
                // This line takes a fresh timestamp after the await, while the other lines reuse
                // the one taken when the tick started.
                LockyMessage.Add(DateTime.Now.ToString("hh:mm:ss") + "  Problem z komunikacja z serwerem. Nie udalo sie wyslac listy aplikacji");
                if (await mainControler.loginToServer() == "")
                {
                    LockyMessage.Add(time + "  Problem z komunikacja z serwerem. Nie udalo sie polaczyc");
                }
            }
            else
            {
                LockyMessage.Add(time + "   Wysłałem Liste apliakcji");
            }


            if (await mainControler.SendAppReport() == "")
            {
                LockyMessage.Add(time + "   Nie udalo sie wyslac raportu");
            }
            else
            {
                LockyMessage.Add(time + "   Wysłałem raport uzycia");
            }
        }

        private void getProfileTimer_Tick(object sender, EventArgs e)
        {
            WinLockySettings();
        }

        /// <summary>
        /// Fetches the profile and logs the outcome, then applies the settings even when the fetch
        /// failed, so whatever profile the controller already holds stays in force. The bool from
        /// SetWinLockySetting turns the 10-second blocking timer on or off.
        /// </summary>
        private async void WinLockySettings()
        {
            string childProfile = await mainControler.getChildProfile();
            if (childProfile == "")
            {
                LockyMessage.Add(DateTime.Now.ToString("hh:mm:ss") + "   Nie udalo sie odczytac profilu");
            }
            else
            {               
                LockyMessage.Add(DateTime.Now.ToString("hh:mm:ss") + "   Profil odczytany");
            }
            mainControler.AdultContentSetting();
            BlockApp.Enabled =  mainControler.SetWinLockySetting();
        }

        /// <summary>
        /// While WinRegistryManagment.closeStatus is true the close is cancelled and the window
        /// only hides; the tray Exit clears it before Application.Exit so shutdown can go through.
        /// A minimized window is hidden and the handler returns without setting e.Cancel.
        /// </summary>
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (WindowState == FormWindowState.Minimized)
            {                                           
                this.Hide();
                return;
            }
            e.Cancel = WinRegistryManagment.closeStatus;
            this.Hide();
        }

        /// <summary>
        /// Minimizing hides the window entirely; it comes back only through the tray icon's Show
        /// item or a double-click.
        /// </summary>
        private void Form1_Resize(object sender, EventArgs e)
        {
            if (WindowState == FormWindowState.Minimized)
            {
                this.Hide();               
            }
        }

        /// <summary>
        /// Lists whatever getCurrentInstallApp returns, with the count on the header line.
        /// </summary>
        private void zainstalowaneAplikacjeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            List<InstalledAppDto> list =  mainControler.getCurrentInstallApp();
           
            listBox1.Show();
            listBox1.Items.Clear();
            listBox1.Items.Add("Lista zainstalowanych apliakcji: "+ list.Count.ToString());
            listBox1.Items.Add("-------------------------------------------------");
            foreach (InstalledAppDto item in list)
            {
                listBox1.Items.Add(item.DisplayName);
            }            
        }

        /// <summary>
        /// Manual mode adds the two manual lock flags; schedule mode appends, for each schedule,
        /// its name, start and end time of day, active day, and its app and internet lock flags.
        /// Locked apps and the adult-content flag are shown in every mode.
        /// </summary>
        private void profilDzieckaToolStripMenuItem_Click(object sender, EventArgs e)
        {
            listBox1.Items.Clear();
            listBox1.Items.Add("Tryb blokowania: " + mainControler.getLockMode().ToString());
            listBox1.Items.Add("-------------------------------------------------");
            if (mainControler.getLockMode() == LockMode.MANUAL)
            {
                listBox1.Items.Add("Blokowanie Internetu: " + mainControler.isInternetLocked_manual().ToString());
                listBox1.Items.Add("Blokada apliakcji: " + mainControler.isAppLocked_manual().ToString());
            }
            listBox1.Items.Add("Blokada tresci dla doroslych: " + mainControler.isadultContentLocked().ToString());
            listBox1.Items.Add("                                     ");
            listBox1.Items.Add(" ------Aplikacje blokowane-----------");
            listBox1.Items.Add("                                      ");
            foreach (InstalledAppDto item in mainControler.getLockedApplictions())
            {
                listBox1.Items.Add(item.DisplayName);
            }

            if (mainControler.getLockMode() == LockMode.SCHEDULE)
            {
                listBox1.Items.Add(" ------Harmonogramy-----------");
                listBox1.Items.Add("                                      ");
                foreach (ScheduleSingleDayDto sch in mainControler.getScheduler())
                {
                    listBox1.Items.Add(sch.name + "  " + sch.start.TimeOfDay.ToString() + "  " + sch.end.TimeOfDay.ToString() + "  " + sch.activeDay.ToString());
                    listBox1.Items.Add("Blokada aplikacji: " + sch.IsApplicationsLocked().ToString() + "  Blokada internetu:  " + sch.IsInternetLocked().ToString());
                    listBox1.Items.Add("                                                        ");
                }
            }
        }

        /// <summary>
        /// A non-empty token from a fresh login counts as a working connection.
        /// </summary>
        private async void stanPolaczeniaZSerweremToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string accessToken = await mainControler.loginToServer();
            if (accessToken != "")
            {
                MessageBox.Show("Polaczenie prawidłowe. Serwer odpowiada poprawnie");
            }
            else
            {
                MessageBox.Show("Serwer nie odpowiada poprawnie. Sprawc polaczenie sieciowe lub poprawnie sparuj aplikacje");
            }
        }

        private void komunikatySystemuToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ReadLockyMeesage();
        }

        /// <summary>
        /// Walks the log backwards so the newest line comes first. The break test runs after the
        /// add, so at i = 31 one more line is added before stopping, giving at most 32 messages.
        /// </summary>
        private void ReadLockyMeesage()
        {
            listBox1.Items.Clear();
            listBox1.Items.Add(" Lista ostatnich 30 komunikatów z systemu WinLocky");
            for (int i = 0; i < LockyMessage.Count; i++)
            {
                listBox1.Items.Add(LockyMessage[LockyMessage.Count - 1 - i]);
                if (i > 30)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Asks for the PIN only, with the id field hidden, and compares it with the controller's
        /// token PIN. On a match the registry entry is removed and all three timers stop whatever
        /// the server answered; unparing reports failure as a single space, not an empty string.
        /// </summary>
        private async void rozparowanieToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string pin = "";
            using (WalidacjaPinu inputForm = new WalidacjaPinu())
            {
                inputForm.DisableLogin();
                if (inputForm.ShowDialog(this) == DialogResult.OK)
                {
                    pin = inputForm.pin;
                    if (inputForm.pin == mainControler.token.pin)
                    {
                        if (await mainControler.unparing(pin) == " ")
                        {
                            LockyMessage.Add(DateTime.Now.ToString("hh:mm:ss") + "   Nie udało sie rozparowac z serwerem.");
                        }
                        else
                        {
                            LockyMessage.Add(DateTime.Now.ToString("hh:mm:ss") + "   Aplikacja została rozparowana z serwerem.");
                        }
                        WinRegistryServices.RemoveWinLocky();
                        isparing = false;
                        SendingAppList.Enabled = false;
                        getProfileTimer.Enabled = false;
                        BlockApp.Enabled = false;
                        ReadLockyMeesage();

                    }
                    else
                    {
                        MessageBox.Show("PIN Nieprawidłowy");
                    }
                }
            }
        }

        /// <summary>
        /// Only allowed while unpaired. The entered id and PIN become the controller's token, and
        /// ParowanieZServerem signals failure with a single space. On success the sending and
        /// profile timers restart and the profile tick later decides BlockApp; the credentials are
        /// written to the registry in either case.
        /// </summary>
        private async void parowanieToolStripMenuItem_Click_1(object sender, EventArgs e)
        {
            if (!isparing)
            {
                using (WalidacjaPinu inputForm = new WalidacjaPinu())
                {
                    if (inputForm.ShowDialog(this) == DialogResult.OK)
                    {
                        mainControler.SetToken(inputForm.login, inputForm.pin);
                        if (await mainControler.ParowanieZServerem() == " ")
                        {
                            LockyMessage.Add(DateTime.Now.ToString("hh:mm:ss") + "   Nie udało sie sparowac z kontem na serwerze");
                        }
                        else
                        {
                            LockyMessage.Add(DateTime.Now.ToString("hh:mm:ss") + "   Parowanie - poprawne");
                            isparing = true;
                            SendingAppList.Enabled = true;
                            getProfileTimer.Enabled = true;
                        }
                        WinRegistryServices.RegistryWinLocky(inputForm.login, inputForm.pin);
                        ReadLockyMeesage();
                    }
                }
            }
            else
            {
                MessageBox.Show("Aplikacja jest juz sparowana");
            }
        }

        /// <summary>
        /// Re-initialises the controller, then reruns the startup sequence. initLockyBlocker is not
        /// awaited, so the log shown here holds only what it added before its first await, usually
        /// the OS line; later lines appear on the next activation or log view.
        /// </summary>
        private void restartToolStripMenuItem_Click_1(object sender, EventArgs e)
        {
            mainControler.InitWinLockyControler();
            initLockyBlocker();
            ReadLockyMeesage();
        }

        /// <summary>
        /// Only hides the window; real shutdown goes through the PIN-checked Exit on the tray icon.
        /// </summary>
        private void exitToolStripMenuItem_Click_1(object sender, EventArgs e)
        {
            this.Hide();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            PopupNotifier popup = new PopupNotifier
            {
                TitleText = "Notyfication by Admin",
                ContentText = "Przykladowy text",
                IsRightToLeft = false
            };
            popup.Popup();
        }

        /// <summary>
        /// Shows the controller's appFulllist field as it stands, without calling any method to
        /// rebuild it.
        /// </summary>
        private void skanRejestrówListaAplikacjiToolStripMenuItem_Click(object sender, EventArgs e)
        {
            List<InstalledAppDto> appFulllist = mainControler.appFulllist;
            listBox1.Items.Clear();
            listBox1.Items.Add("Pelna Lista zainstalowanych apliakcji: " + appFulllist.Count.ToString());
            listBox1.Items.Add("-------------------------------------------------");
            foreach (InstalledAppDto item in appFulllist)
            {
                listBox1.Items.Add(item.DisplayName);
            }
        }
    }
}
