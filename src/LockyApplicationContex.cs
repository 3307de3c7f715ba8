/*
 * Tray host that keeps the program running with no main window: it builds the notification icon
 * with its Show and Exit menu, asks for admin rights, then starts the diagnostics form's
 * initialisation. Exit needs the PIN stored in the registry, and application exit removes firewall
 * rules and kid protection.
 */
using System;
using System.Windows.Forms;
using LockyWinBlocker.Services;
using LockyWinBlocker.util;

namespace LockyWinBlocker
{
    class LockyApplicationContex : ApplicationContext
    {
        private NotifyIcon notifyIcon = new NotifyIcon();
        /// <summary>
        /// Field initialisers run before the constructor body, so the form and its timers exist
        /// before the admin relaunch check.
        /// </summary>
        private Form1 winBlockerForm = new Form1();
        
        public LockyApplicationContex()
        {
           
                Application.ApplicationExit += new EventHandler(OnApplicationExit);
                MenuItem openWinLocky = new MenuItem("Show", new EventHandler(ShowBlocker));
                MenuItem exitMenuItem = new MenuItem("Exit", new EventHandler(Exit));

                notifyIcon.Text = "LockyWinBlocker";
                notifyIcon.Icon = Resource.Icon;
                notifyIcon.DoubleClick += new EventHandler(ShowBlocker);
                notifyIcon.ContextMenu = new ContextMenu(new MenuItem[] { openWinLocky, exitMenuItem });
                HighestPrivaleges();
                notifyIcon.Visible = true;

                winBlockerForm.initLockyBlocker();          
        }

        /// <summary>
        /// Exceptions are swallowed so that a cleanup failure does not interrupt process exit.
        /// </summary>
        private void OnApplicationExit(object sender, EventArgs e)
        {
            try
            {
                // no-blocking as special case action on exit
                FirewallServices.RemoveExistingRules();
                KidProtectionServices.DisableKidProtection();
            }
            catch { }
       }

        public void HighestPrivaleges()
        {
            SecurityManagment.RelaunchIfNotAdmin();
        }

        /// <summary>
        /// A visible form only gets focus; a hidden one is shown, activated and restored from
        /// minimized.
        /// </summary>
        public void ShowBlocker(object sender, EventArgs e)
        {

            if (winBlockerForm.Visible)
            {
                winBlockerForm.Focus();
            }
            else
            {
                winBlockerForm.Show();
                winBlockerForm.Activate();
                winBlockerForm.WindowState = FormWindowState.Normal;
            }
        }

        /// <summary>
        /// The PIN is checked against the registry copy, not the controller token. closeStatus is
        /// cleared before Application.Exit so that Form1_FormClosing no longer cancels the close.
        /// </summary>
        public void Exit(object sender, EventArgs e)
        {
            using (WalidacjaPinu inputForm = new WalidacjaPinu())
            {
                inputForm.DisableLogin();
                if (inputForm.ShowDialog() == DialogResult.OK)
                {
                    if (inputForm.pin == WinRegistryServices.GetPinWinLocky())
                    {
                        notifyIcon.Visible = false;
                        inputForm.Dispose();
                        WinRegistryManagment.closeStatus = false;
                        Application.Exit();
                    }
                    else
                    {
                        MessageBox.Show("PIN Nieprawidłowy");
                        inputForm.Dispose();
                    }
                }
                inputForm.Dispose();
            }             
        }
    }
}
