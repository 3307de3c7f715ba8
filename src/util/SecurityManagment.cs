using System;
using System.Diagnostics;
using System.Security.Principal;
using System.Windows.Forms;

namespace LockyWinBlocker.util
{
    class SecurityManagment
    {
        /// <summary>
        /// Without administrator rights the program is started again through "runas" and this
        /// process ends; the firewall and DNS settings need those rights.
        /// </summary>
        public static void RelaunchIfNotAdmin()
        {
            WindowsPrincipal principal = new WindowsPrincipal(WindowsIdentity.GetCurrent());
            if (principal.IsInRole(WindowsBuiltInRole.Administrator))
            {
                return;
            }
            ProcessStartInfo startInfo = new ProcessStartInfo(Application.ExecutablePath)
            {
                UseShellExecute = true,
                Verb = "runas"
            };
            Process.Start(startInfo);
            Environment.Exit(0);
        }
    }
}
