/*
 * Ends running processes of blocked applications and tells the user which ones were stopped.
 * KillDenyApp clears the shared static blockApp list and calls KillProcess for each entry's
 * process name. KillProcess ends every process with that name and records the entry's display name
 * there at most once. The collected names are then shown in a popup.
 */
using LockyWinBlocker.Models;
using Tulpep.NotificationWindow;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;

namespace LockyWinBlocker.Services
{
    class ProcessManagementServices
    {
        /// <summary>
        /// Blokowane aplikacje do komunikatu
        /// </summary>
        public static List<string> blockApp;
        /// <summary>
        /// Metoda zwraca informację czy proces o zadanej nazwie istnieje - bez rozszerzenia. Na przykład iexplore. Iexplore.exe nie zadziała
        /// </summary>
        /// <param name="deny"></param>
        /// <returns></returns>
        public static bool IsProcess(string deny)
        {
            bool ret = false;

            // GetProcessesByName expects the name without ".exe", so "iexplore" matches but
            // "iexplore.exe" finds nothing.
            if (Process.GetProcessesByName(deny).Length != 0)
            {
                ret = true;
            }
            return ret;
        }
        /// <summary>
        /// Zabicie procesu o zadanej nazwie
        /// </summary>

        public static void KillProcess(string deny, string appName)
        {
            // isFirst makes the display name go into blockApp once per call, however many
            // processes share the name.
            bool isFirst = true;
            // A Win32Exception or InvalidOperationException ends the whole loop silently; any
            // remaining processes of that name are then not handled, and if it was the first kill,
            // no name is recorded.
            try
            {
                var processes = Process.GetProcessesByName(deny);
                // Kills one process at a time and then queries again, so processes that start
                // while the loop runs are also ended; the loop stops only when none are found.
                while (processes.Length != 0)
                {
                    var process = processes[0];

                    process.Kill();
                    // Waiting for exit before the next lookup keeps the killed process from
                    // showing up again.
                    process.WaitForExit();

                    // Every Process object from the lookup is disposed, not only the killed one,
                    // before the array is replaced.
                    foreach (var item in processes) item.Dispose();
                    processes = Process.GetProcessesByName(deny);

                    if(isFirst)
                    {
                        blockApp.Add(appName);
                        isFirst = false;
                    }
                    
                }

            }
            catch (Win32Exception ex)
            {
                
            }
            catch (InvalidOperationException)
            {
               
            }
        }
        /// <summary>
        /// Zabicie procesów które się uruchomiły i są na zakazanej liście
        /// </summary>

        public static void KillDenyApp(List<BlockedFileStructure> denyApp)
        {
            // Cleared first so the popup lists only the applications stopped in this call.
            blockApp.Clear();
            string app="";
            foreach (BlockedFileStructure file in denyApp)
            {
                KillProcess(file.file, file.appName);
                
            }
           
                // Builds one string from the recorded names; for example, ["Game", "Chat"] gives
                // "Game; Chat; ".
                foreach(var a in blockApp)
                {
                    app=app + a +"; ";
                }
                // An empty string means nothing was killed, so no popup is shown.
                if(app!="")
                {
                    PopupNotifier popup = new PopupNotifier()
                    {
                        TitleText = "WinLocky Notyfication",
                        ContentText = "Aplikacje: \n" + app + "\nzostały zablokowane",
                        IsRightToLeft = false,
                        Scroll = true,
                        Delay = 6000 //display time
                    };
                    popup.Popup();
                }
            
            
            
        }
    }
}
