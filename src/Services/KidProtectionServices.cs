/*
 * Switches the active adapter's DNS to the configured child-protection servers and back, saving
 * the previous servers in a registry value in between. Only the first server of each list is
 * compared to decide whether protection is already on.
 */
using LockyWinBlocker.configuration;
using LockyWinBlocker.util;
using System;

namespace LockyWinBlocker.Services
{
    class KidProtectionServices
    {
		public static void DisableKidProtection()
		{

			string[] childProtectionDNSS = ConfigData.childProtectionDNS.Split(',');
			string[] getDns = NetworkManagement.GetDNS() ?? new string[] { "" };
			string lastDns = "";

			if (getDns[0] == childProtectionDNSS[0])
			{
				
				lastDns = WinRegistryManagment.GetRegistryValue(ConfigData.LockyRegistryPath, "DNSAdres");
			
				// With no saved value, a fixed default server is used instead.
				if (lastDns == "")
				{

					lastDns = "9.9.9.9";


				}

				NetworkManagement.setDNS(lastDns.Split(','));

			}
		}

		public static void EnableKidProtection()
		{
		

			string[] childProtectionDNS = ConfigData.childProtectionDNS.Split(',');
			
			string[] getDns = NetworkManagement.GetDNS() ?? new string[] { "" };
			
			if (getDns[0] != childProtectionDNS[0])
			{
				
				if (getDns.Length>1)
					getDns[0] =stringHelperServices.ArrayItemConector(getDns);
				WinRegistryManagment.SetRegistryKey(ConfigData.LockyRegistryPath, "DNSAdres", getDns[0]);
				
				NetworkManagement.setDNS(childProtectionDNS);

			}





		}

	}
}
