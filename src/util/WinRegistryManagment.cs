using Microsoft.Win32;

namespace LockyWinBlocker.util
{
    /// <summary>
    /// Values of the program under HKEY_CURRENT_USER, the hive WinRegistryServices writes to.
    /// </summary>
    class WinRegistryManagment
    {
        /// <summary>
        /// While true, closing Form1 only hides it; the tray's Exit clears it after a correct PIN.
        /// </summary>
        public static bool closeStatus = true;

        /// <summary>
        /// "" when the key or the value is missing.
        /// </summary>
        public static string GetRegistryValue(string keyPath, string name)
        {
            using (RegistryKey sk = Registry.CurrentUser.OpenSubKey(keyPath))
            {
                if (sk == null)
                {
                    return "";
                }
                object value = sk.GetValue(name);
                return value == null ? "" : value.ToString();
            }
        }

        public static void SetRegistryKey(string keyPath, string name, string value)
        {
            using (RegistryKey sk = Registry.CurrentUser.CreateSubKey(keyPath))
            {
                sk.SetValue(name, value, RegistryValueKind.String);
            }
        }
    }
}
