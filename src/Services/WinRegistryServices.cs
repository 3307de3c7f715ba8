/*
 * Builds the list of installed desktop programs from the registry's Uninstall keys. It also
 * writes, reads and deletes the parent's login and PIN values under the app's own key in the
 * current-user hive. getInstalAppfromReg reads four locations (machine and user, each through the
 * plain and the Wow6432Node path) and merges them with stringHelperServices.Join. For each entry,
 * getRegKeysForRegPath reads values through isSetKeyValue and uses getDisplayInfoExeFile to turn
 * DisplayIcon into an executable path; when one is found, that path's directory also becomes the
 * install location.
 */
using LockyWinBlocker.configuration;
using LockyWinBlocker.Models.dto;
using LockyWinBlocker.util;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;

namespace LockyWinBlocker.Services
{
    class WinRegistryServices
    {
        public static List<InstalledAppDto> getInstalAppfromReg()
        { 

            string regKeyName32 = @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Uninstall";
            string regKeyName64 = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
            List<InstalledAppDto> listWinReg = new List<InstalledAppDto>();
            List<InstalledAppDto> tmpWinReg = new List<InstalledAppDto>();

            // On a 64-bit OS the 64-bit view is opened, so the plain path gives native entries and
            // the Wow6432Node path gives the 32-bit ones.
            RegistryView registryView = (Environment.Is64BitOperatingSystem) ? RegistryView.Registry64 : RegistryView.Registry32;

            // Reads in this order: machine 64, machine 32, user 64, user 32; each result is joined
            // onto the one before.
            tmpWinReg = getRegKeysForRegPath(RegistryHive.LocalMachine, regKeyName64, registryView);
            List<InstalledAppDto> result1 = stringHelperServices.Join(listWinReg, tmpWinReg);  // łączy tylko nowe pozycje - nie duplikuje

            tmpWinReg = getRegKeysForRegPath(RegistryHive.LocalMachine, regKeyName32, registryView);
            List<InstalledAppDto> result2 = stringHelperServices.Join(result1, tmpWinReg);

            tmpWinReg = getRegKeysForRegPath(RegistryHive.CurrentUser, regKeyName64, registryView);
            List<InstalledAppDto> result3 = stringHelperServices.Join(result2, tmpWinReg);

            tmpWinReg = getRegKeysForRegPath(RegistryHive.CurrentUser, regKeyName32, registryView);
            List<InstalledAppDto> result4 = stringHelperServices.Join(result3, tmpWinReg);


            return result4;
        }

        public static string isSetKeyValue(RegistryKey subKey, string keyname)
        {
            // A missing value becomes "", so callers cannot tell an absent value from a blank one;
            // other values become trimmed text, for example a DWORD 1 becomes "1".
            object obj = subKey.GetValue(keyname);

            if (obj == null)
            {
                return "";
            }

            return obj.ToString().Trim();
        }
        public static string getDisplayInfoExeFile(string DisplayIcon, string InstallDirectory)
        {
            string returnpath = "";

            // are the variables set?
            if (InstallDirectory == null || InstallDirectory == "")
            {
                // The extension check uses Contains, so "app.exe,0" (an icon index after a comma)
                // still passes, because GetExtension returns ".exe,0".
                if (System.IO.Path.GetExtension(DisplayIcon).ToLower().Contains(".exe")
                     && (!(stringHelperServices.DisallowFileName(DisplayIcon))))
                {
                    InstallDirectory = Path.GetDirectoryName(DisplayIcon);
                }
            }

            // strip trailing "\" if installdir }
            // this avoids the MakeRelative function FAILING when InstallLocation="C:\Program Files\Mozilla Firefox\"
            if (InstallDirectory.EndsWith("\\"))
            {
                InstallDirectory = InstallDirectory.Substring(0, InstallDirectory.Length - 1);
            }

            // Does the '.exe' file reside under the install directory
            if (Path.GetDirectoryName(DisplayIcon).Contains(InstallDirectory) && System.IO.Path.GetExtension(DisplayIcon).ToLower().Contains("exe")
                    && (!(stringHelperServices.DisallowFileName(DisplayIcon))))
            {
                // Rebuilt from the directory and base name to drop any icon index; for example,
                // C:\Apps\Tool\tool.exe,0 becomes C:\Apps\Tool\tool.exe. An empty install
                // directory matches every path, since Contains("") is true, so any allowed .exe
                // icon passes when no directory is known.
                returnpath = Path.GetDirectoryName(DisplayIcon) + "\\" + Path.GetFileNameWithoutExtension(DisplayIcon) + ".exe";
            }
            return returnpath;
        }

        public static List<InstalledAppDto> getRegKeysForRegPath(RegistryHive regBase, string uninstallkey, RegistryView platform)
        {
            List<InstalledAppDto> listWinReg = new List<InstalledAppDto>();
            string reg_displayName = "";
            string reg_installLocat = "";
            string reg_displayIcon = "";
            using (RegistryKey rk = RegistryKey.OpenBaseKey(regBase, platform).OpenSubKey(uninstallkey)) // zrobione to jest ze wzgledu na uzycie using dla withRegkey
            {
                if(rk != null)
                {
                    foreach (string skName in rk.GetSubKeyNames())
                    {
                        using (RegistryKey sk = rk.OpenSubKey(skName))
                        {
                            // Reset for each subkey so values from the previous entry do not carry
                            // into this one.
                            reg_displayName = "";
                            reg_installLocat = "";
                            reg_displayIcon = "";

                            // Any non-blank SystemComponent value skips the entry, even "0"; only
                            // entries without it, or with it blank, are listed.
                            if (WinRegistryServices.isSetKeyValue(sk, "SystemComponent") == "")  // omija wiele mniejszych instalacji
                            {
                                reg_displayName = WinRegistryServices.isSetKeyValue(sk, "DisplayName");
                                // Entries without a DisplayName are skipped.
                                if (reg_displayName != "")
                                {
                                    reg_installLocat = WinRegistryServices.isSetKeyValue(sk, "InstallLocation");   // ścieżka instalacji
                                    if (reg_installLocat != "")
                                    {
                                        // Quotes are removed; for example, "C:\Apps\Tool" in
                                        // quotes becomes C:\Apps\Tool.
                                        reg_installLocat = reg_installLocat.Replace("\"", string.Empty);
                                    }
                                    if (reg_installLocat == null | reg_installLocat == "")
                                    {
                                        // Falls back to a second value name when InstallLocation
                                        // is blank.
                                        reg_installLocat = WinRegistryServices.isSetKeyValue(sk, "Inno Setup: App Path");
                                    }

                               

                                    try
                                    {
                                        string DisplayIcon = WinRegistryServices.isSetKeyValue(sk, "DisplayIcon");
                                        if (DisplayIcon != "")
                                        {
                                            DisplayIcon = DisplayIcon.Replace("\"", string.Empty);
                                             // When an executable path comes back, its directory
                                             // replaces the install location, so InstallLocation
                                             // is kept only when DisplayIcon yields no executable.
                                             reg_displayIcon = WinRegistryServices.getDisplayInfoExeFile(DisplayIcon, reg_installLocat);
                                            if (reg_displayIcon != "")
                                            {
                                                reg_installLocat = Path.GetDirectoryName(reg_displayIcon);
                                            }
                                            if (reg_installLocat == null | reg_installLocat == "")
                                            {
                                                // Last fallback: the icon file's own directory, even
                                                // when the icon is not an .exe.
                                                reg_installLocat = Path.GetDirectoryName(DisplayIcon);
                                            }
                                        }
                                    }
                                    catch
                                    {
                                        // Any failure in the icon handling clears the location but
                                        // still keeps the entry.
                                        reg_installLocat = "";
                                    }

                                    reg_installLocat = stringHelperServices.setfromEnvPath(reg_installLocat, reg_displayName);
                                    listWinReg.Add(new InstalledAppDto(reg_displayName, reg_installLocat,reg_displayIcon));
                                }
                            }
                        }
                    }
                }
            }
            return listWinReg;
        }

        /// <summary>
        /// Pisze dane użytkownika rodzica do rejestru
        /// </summary>
        public static void RegistryWinLocky(string login, string pin)
        {
            try
            {

                // Written under HKEY_CURRENT_USER, so the values belong to the signed-in Windows
                // user.
                RegistryKey rk = Registry.CurrentUser; 
                string keyPath = ConfigData.LockyRegistryPath;

                // Opened writable; if the key does not exist, it is created below.
                RegistryKey sk1 = rk.OpenSubKey(keyPath, true); 
              
                if (sk1 == null)            // nie ma takiego klucza
                {
                    sk1 = rk.CreateSubKey(keyPath, RegistryKeyPermissionCheck.ReadWriteSubTree); 
                }

                // An empty value is different than a null value. When you specify a null value, you are telling the Windows registry to remove a value
                if (sk1 != null)
                {
                    // Stored as REG_SZ; GetLoginWinLocky and GetPinWinLocky read these same value
                    // names back.
                    sk1.SetValue("LoginToken", login, RegistryValueKind.String);      
                    sk1.SetValue("PinToken", pin, RegistryValueKind.String);         
                }

                sk1.Close();
            }
            catch (UnauthorizedAccessException ex)
            {
                // Only access-denied is wrapped with a message; other exceptions pass through
                // unchanged.
                throw new Exception("\nUnable to change permissions for the example key. Caught UnauthorizedAccessException: " + ex.Message);
            }
        }
        public static string GetPinWinLocky()
        {
            // Reads through WinRegistryManagment with the same key path and value name that
            // RegistryWinLocky writes.
            return WinRegistryManagment.GetRegistryValue(ConfigData.LockyRegistryPath, "PinToken");
        }
        public static string GetLoginWinLocky()
        {
            return WinRegistryManagment.GetRegistryValue(ConfigData.LockyRegistryPath, "LoginToken");
        }

        public static void RemoveWinLocky()
        {
            try
            {
                RegistryKey rk = Registry.CurrentUser; 
                RegistryKey sk = rk.OpenSubKey(ConfigData.LockyRegistryPath, true);
                if(sk !=null)
                {
                    // With false, a missing value is not an error, so calling this twice does no
                    // harm; all other errors are swallowed by the catch.
                    sk.DeleteValue("LoginToken", false);
                    sk.DeleteValue("PinToken", false);
                    sk.Close();
                }               
            }
            catch
            {

            }
        }
    }
}
