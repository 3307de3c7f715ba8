/*
 * Reads the ProductName value under the registry's CurrentVersion key; a missing value or any
 * other product name gives false.
 */
using Microsoft.Win32;

namespace LockyWinBlocker.util
{
    class EnviromentSettings
    {
        public static bool IsWindows10()
        {
            object productName = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion", "ProductName", null);
            return productName != null && productName.ToString().Contains("Windows 10");
        }
    }
}
