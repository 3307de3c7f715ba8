// Stand-in for WMI (System.Management), which Mono ships but does not implement. It holds only
// what LockyWinBlocker's NetworkManagement calls on Win32_NetworkAdapterConfiguration. The
// instances come from the machine's own network interfaces; SetDNSServerSearchOrder changes an
// adapter's DNS list inside this stand-in for the life of the process, never the machine's resolver.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;

namespace System.Management
{
    public class ManagementBaseObject
    {
        private readonly Dictionary<string, object> properties = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public object this[string propertyName]
        {
            get { return properties.TryGetValue(propertyName, out object value) ? value : null; }
            set { properties[propertyName] = value; }
        }

        public void SetPropertyValue(string propertyName, object propertyValue)
        {
            this[propertyName] = propertyValue;
        }
    }

    public class ManagementObject : ManagementBaseObject
    {
        /// <summary>
        /// DNS lists set through SetDNSServerSearchOrder, by adapter description.
        /// </summary>
        private static readonly Dictionary<string, string[]> dnsSet = new Dictionary<string, string[]>();

        internal ManagementObject(NetworkInterface nic, int index)
        {
            // As in WMI, the caption is the description behind the adapter's index.
            this["Caption"] = "[" + index.ToString("D8") + "] " + nic.Description;
            this["Description"] = nic.Description;
            this["IPEnabled"] = nic.OperationalStatus == OperationalStatus.Up
                && nic.GetIPProperties().UnicastAddresses.Count > 0;
            lock (dnsSet)
            {
                if (!dnsSet.TryGetValue(nic.Description, out string[] dns))
                {
                    dns = nic.GetIPProperties().DnsAddresses.Select(a => a.ToString()).ToArray();
                }
                // WMI gives null, not an empty array, for an adapter without DNS servers.
                this["DNSServerSearchOrder"] = dns.Length > 0 ? dns : null;
            }
        }

        public ManagementBaseObject GetMethodParameters(string methodName)
        {
            return new ManagementBaseObject();
        }

        public ManagementBaseObject InvokeMethod(string methodName, ManagementBaseObject inParameters, object options)
        {
            if (methodName != "SetDNSServerSearchOrder")
            {
                throw new NotSupportedException(methodName + " is not part of this stand-in");
            }
            // A null list returns the adapter to the machine's own (automatic) servers.
            string[] dns = (string[])inParameters["DNSServerSearchOrder"];
            lock (dnsSet)
            {
                if (dns == null)
                    dnsSet.Remove((string)this["Description"]);
                else
                    dnsSet[(string)this["Description"]] = dns;
            }
            ManagementBaseObject result = new ManagementBaseObject();
            result["ReturnValue"] = 0u;
            return result;
        }
    }

    public class ManagementObjectCollection : IEnumerable
    {
        private readonly List<ManagementObject> items;

        internal ManagementObjectCollection(List<ManagementObject> items)
        {
            this.items = items;
        }

        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }

    public class ManagementClass
    {
        private readonly string className;

        public ManagementClass(string path)
        {
            className = path;
        }

        public ManagementObjectCollection GetInstances()
        {
            if (className != "Win32_NetworkAdapterConfiguration")
            {
                throw new NotSupportedException(className + " is not part of this stand-in");
            }
            return new ManagementObjectCollection(NetworkInterface.GetAllNetworkInterfaces()
                .Select((nic, index) => new ManagementObject(nic, index)).ToList());
        }
    }
}
