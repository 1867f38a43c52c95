// Stand-in for WMI (System.Management), which this machine lacks: only what CNET.CLAN calls.
// Win32_NetworkAdapterConfiguration is answered from the real network adapters; these objects hold
// nothing native, so Dispose has nothing to release.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace System.Management
{
    public class ManagementClass : IDisposable
    {
        private readonly string path;

        public ManagementClass(string path) { this.path = path; }

        public ManagementObjectCollection GetInstances()
        {
            // Other class paths throw here, unlike System.Management, which queries any WMI class.
            if (path != "Win32_NetworkAdapterConfiguration")
                throw new NotSupportedException(path);
            var list = new List<ManagementObject>();
            foreach (var nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (nic.NetworkInterfaceType == NetworkInterfaceType.Loopback) continue;
                bool up = nic.OperationalStatus == OperationalStatus.Up
                    && nic.GetIPProperties().UnicastAddresses.Any(a => a.Address.AddressFamily == AddressFamily.InterNetwork);
                var mac = string.Join(":", nic.GetPhysicalAddress().GetAddressBytes().Select(b => b.ToString("X2")));
                // Only IPEnabled and MacAddress are set; real WMI adapter objects carry the
                // class's full property set.
                list.Add(new ManagementObject { props = { ["IPEnabled"] = up, ["MacAddress"] = mac } });
            }
            return new ManagementObjectCollection(list);
        }

        public void Dispose() { }
    }

    public class ManagementObjectCollection : IEnumerable, IDisposable
    {
        private readonly List<ManagementObject> items;
        internal ManagementObjectCollection(List<ManagementObject> items) { this.items = items; }
        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
        public void Dispose() { }
    }

    public class ManagementObject : IDisposable
    {
        internal readonly Dictionary<string, object> props = new Dictionary<string, object>();
        public object this[string name] { get { return props[name]; } }
        public void Dispose() { }
    }
}
