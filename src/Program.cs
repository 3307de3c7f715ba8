/*
 * Runs the message loop on a LockyApplicationContex instead of a form, so the program lives in the
 * tray with no main window.
 */
using System;
using System.Windows.Forms;

namespace LockyWinBlocker
{
    static class Program
    {
        /// <summary>
        /// Punkt wejścia głównego dla aplikacji.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new LockyApplicationContex());
        }

    }
}
