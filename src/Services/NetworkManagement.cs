/*
 * Reads and changes adapter settings through WMI's Win32_NetworkAdapterConfiguration. Most DNS
 * methods first pick the active adapter with GetActiveEthernetOrWifiNetworkInterface and return
 * without change when none qualifies. They then act on the IP-enabled configuration whose Caption
 * or Description contains that adapter's description. setIP and setGateway instead apply to every
 * IP-enabled configuration, and setWINS to the one whose caption equals the given name.
 */
using Microsoft.Win32;
using System;
using System.Collections;
using System.Linq;
using System.Management;
using System.Net;
using System.Net.NetworkInformation;

namespace LockyWinBlocker.Services
{
    class NetworkManagement
    {

		public static string[] GetDNS()
		{
			// When no adapter is active the result is this two-element array of nulls; when the
			// matching configuration has no DNS list, the cast yields null.
			string[] dns = new string[2];
			var activeNetworkAdapter = GetActiveEthernetOrWifiNetworkInterface();
			if (activeNetworkAdapter == null) return dns;

			ManagementClass adapters = new ManagementClass("Win32_NetworkAdapterConfiguration");
			foreach (ManagementObject instance in adapters.GetInstances())
			{
				// The caption must contain the active adapter's description for the configuration
				// to count as the same device.
				if ((bool)instance["ipEnabled"] == true)
				{

					if (!instance["Caption"].ToString().Contains(activeNetworkAdapter.Description))
						continue;

					dns = (string[])instance["DNSServerSearchOrder"];
					break;
				}

			}
			return dns;
		}

		public static void setDNS(string[] DNS)
		{
			var activeNetworkAdapter = GetActiveEthernetOrWifiNetworkInterface();
			if (activeNetworkAdapter == null) return;

			ManagementClass mc = new ManagementClass("Win32_NetworkAdapterConfiguration");

		

			foreach (ManagementObject mo in mc.GetInstances())
			{
				if ((bool)mo["IPEnabled"] && mo["Caption"].ToString().Contains(activeNetworkAdapter.Description))
				{
					try
					{
						
						ManagementBaseObject setDNS = mo.GetMethodParameters("SetDNSServerSearchOrder");

						// The array is sent as given, so its order becomes the lookup order; WMI
						// errors propagate to the caller.
						setDNS["DNSServerSearchOrder"] = DNS;
						mo.InvokeMethod("SetDNSServerSearchOrder", setDNS, null);
					}
					catch (Exception)
					{
						throw;
					}
				}

			}


		}
		/// <summary>
		/// Picks the first interface that is up, is Wi-Fi or Ethernet and has an IPv4 gateway
		/// ("InterNetwork" is the IPv4 address family); null if none qualifies.
		/// </summary>
		public static NetworkInterface GetActiveEthernetOrWifiNetworkInterface()
		{
			var Nic =  NetworkInterface.GetAllNetworkInterfaces().FirstOrDefault(
				a => a.OperationalStatus == OperationalStatus.Up &&
				(a.NetworkInterfaceType == NetworkInterfaceType.Wireless80211 || a.NetworkInterfaceType == NetworkInterfaceType.Ethernet) &&
				a.GetIPProperties().GatewayAddresses.Any(g => g.Address.AddressFamily.ToString() == "InterNetwork"));
			return Nic;
		}

		/// <summary>
		/// Throws a NullReferenceException when no interface qualifies, because result is then
		/// null.
		/// </summary>
		public static string getAdapterGUID()
		{
			var result = GetActiveEthernetOrWifiNetworkInterface();
			  return result.Id;
		}

		public static bool DNSAutoOrStatic()
		{
			// Reads the NameServer value under the Tcpip key for this adapter's Id; a missing or
			// empty value means no static DNS is set.
			var ruslt = string.IsNullOrEmpty((string)Registry.GetValue(@"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Services\Tcpip\Parameters\Interfaces\" + getAdapterGUID(),"NameServer",null));

//if dns adress = null return true else false
			return ruslt;
		}

		public static void SetDNSAdress(string DnsString)
		{
			var activeNetworkAdapter = GetActiveEthernetOrWifiNetworkInterface();
			if (activeNetworkAdapter == null) return;

			ManagementClass mc = new ManagementClass("Win32_NetworkAdapterConfiguration");

			string[] DNS = DnsString.Split(',');

			foreach (ManagementObject mo in mc.GetInstances())
			{
				if ((bool)mo["IPEnabled"] && mo["Description"].ToString().Contains(activeNetworkAdapter.Description))
				{
					
					ManagementBaseObject setDNS = mo.GetMethodParameters("SetDNSServerSearchOrder");
					if (setDNS != null)
					{
						
					
						setDNS["DNSServerSearchOrder"] = DNS;
						mo.InvokeMethod("SetDNSServerSearchOrder", setDNS, null);
					}
				}
				
			}


		}


		/// <summary>
		/// Returns the captions of all IP-enabled configurations, not only the active one.
		/// </summary>
		public static ArrayList GetNICNames()
		{
			ArrayList sNICNames = new ArrayList();
			ManagementClass mgmtClass = new ManagementClass("Win32_NetworkAdapterConfiguration");
			foreach (ManagementObject obj in mgmtClass.GetInstances())
			{
				if ((bool)obj["ipEnabled"] == true)
				{
					sNICNames.Add(obj["Caption"]);
				}
			}
			return sNICNames;
		}


		public static  void UnsetDNS()
		{
			var activeNetworkAdapter = GetActiveEthernetOrWifiNetworkInterface();
			if (activeNetworkAdapter == null) return;

			ManagementClass mgmtClass = new ManagementClass("Win32_NetworkAdapterConfiguration");


			foreach (ManagementObject obj in mgmtClass.GetInstances())
			{
				if ((bool)obj["IPEnabled"] && obj["Description"].ToString().Contains(activeNetworkAdapter.Description))
				{
					
					ManagementBaseObject setDNS = obj.GetMethodParameters("SetDNSServerSearchOrder");

					if (setDNS != null)
					{

					// A null search order is sent in place of a list of servers.
					setDNS["DNSServerSearchOrder"] = null;

					obj.InvokeMethod("SetDNSServerSearchOrder", setDNS, null);
				}
		}
			}
		}

		/// <summary>
		/// Returns the first DNS server of the first interface that is up and has one; up
		/// interfaces without servers are passed over, and it throws if none has any.
		/// </summary>
		public static IPAddress GetDnsAdress()
		{
			foreach (NetworkInterface networkInterface in NetworkInterface.GetAllNetworkInterfaces())
			{
				if (networkInterface.OperationalStatus == OperationalStatus.Up)
				{
					foreach (IPAddress dnsAddress in networkInterface.GetIPProperties().DnsAddresses)
					{
						
						return dnsAddress;
					}
				}
			}
			throw new InvalidOperationException("Unable to find DNS Address");
		}

		/// <summary>
		/// Applies one static address and mask to every IP-enabled configuration.
		/// </summary>
		public static void setIP(string ip_address, string subnet_mask)
		{
			ManagementClass mc = new ManagementClass("Win32_NetworkAdapterConfiguration");
			foreach (ManagementObject mo in mc.GetInstances())
			{
				if ((bool)mo["IPEnabled"] == true)
				{
					ManagementBaseObject setIP;
					ManagementBaseObject newIP = mo.GetMethodParameters("EnableStatic");
					newIP["IPAddress"] = new string[] { ip_address };
					newIP["SubnetMask"] = new string[] { subnet_mask };

					setIP = mo.InvokeMethod("EnableStatic", newIP, null);
				}
			}
		}

		public static void setGateway(string gateway)
		{
			
				ManagementClass mc = new ManagementClass("Win32_NetworkAdapterConfiguration");
			foreach (ManagementObject mo in mc.GetInstances())
			{
				if ((bool)mo["IPEnabled"] == true)
				{
					ManagementBaseObject setGateway;
					ManagementBaseObject gatewayMetric = mo.GetMethodParameters("SetGateways");
					gatewayMetric["DefaultIPGateway"] = new string[] { gateway };
					// The single gateway gets metric 1.
					gatewayMetric["GatewayCostMetric"] = new int[] { 1 };

					setGateway = mo.InvokeMethod("SetGateways", gatewayMetric, null);
				}
			}
		}

		/// <summary>
		/// Like SetDNSAdress, but matches on Caption and splits the comma-separated list inline.
		/// </summary>
		public static void setDNS2(string DNS)
		{
			var activeNetworkAdapter = GetActiveEthernetOrWifiNetworkInterface();
			if (activeNetworkAdapter == null) return;



			ManagementClass mc = new ManagementClass("Win32_NetworkAdapterConfiguration");

			foreach (ManagementObject mo in mc.GetInstances())
			{
				if ((bool)mo["IPEnabled"] == true && mo["Caption"].ToString().Contains(activeNetworkAdapter.Description))
				{
					ManagementBaseObject setDNS = mo.GetMethodParameters("SetDNSServerSearchOrder");
					setDNS["DNSServerSearchOrder"] = DNS.Split(',');
					mo.InvokeMethod("SetDNSServerSearchOrder", setDNS, null);
				}
			}
		}

		public static void setWINS(string NIC, string priWINS, string secWINS)
		{
			ManagementClass mc = new ManagementClass("Win32_NetworkAdapterConfiguration");
			foreach (ManagementObject mo in mc.GetInstances())
			{
				if ((bool)mo["IPEnabled"] == true)
				{
					// Matched by exact caption, not by the active adapter.
					if (mo["Caption"].Equals(NIC))
					{
						ManagementBaseObject setWINS;
						ManagementBaseObject wins = mo.GetMethodParameters("SetWINSServer");
						wins.SetPropertyValue("WINSPrimaryServer", priWINS);
						wins.SetPropertyValue("WINSSecondaryServer", secWINS);

						//Invoke the method on the ManagementObject object
						setWINS = mo.InvokeMethod("SetWINSServer", wins, null);
					}
				}
			}
		}
	}
}
