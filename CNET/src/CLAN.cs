/*
 * Collects the local host name, its DNS addresses and the MAC of an IP-enabled adapter through DNS
 * and WMI, and offers forward and reverse DNS lookups. get_host_info fills the shared hostinfo
 * field and returns it as a struct copy, so each call overwrites the field.
 */
using System;
using System.Management;
using System.Net;
using System.Net.Sockets;

namespace CNET
{
    public class CLAN
    {
        public Host_info hostinfo;
        public CLAN()
        {

        }
        /// <summary>
        /// 获取本机信息
        /// </summary>
        public Host_info get_host_info()
        {
            String ipAddress = "";
            String macAddress = "";
            hostinfo.Hostname = Dns.GetHostName();
            IPAddress[] addrs = Dns.GetHostByName(Dns.GetHostName()).AddressList;
            for (int i = 0; i < addrs.Length; i++)
            {
                // Addresses are joined with semicolons, so two addresses A and B become "A;B".
                ipAddress += (i > 0 ? ";" : "") + addrs[i].ToString();
            }
            ManagementClass mc;
            mc = new ManagementClass("Win32_NetworkAdapterConfiguration");
            ManagementObjectCollection moc;
            try { moc = mc.GetInstances(); } catch (Exception) { mc.Dispose(); hostinfo.IPAddress = "0.0.0.0"; return hostinfo; }
            foreach (ManagementObject mo in moc)
            {
                // If several adapters are IP-enabled, the last one's MAC is kept; with none, Mac
                // is empty.
                if (mo["IPEnabled"].ToString() == "True")
                    macAddress = mo["MacAddress"].ToString();
                mo.Dispose();
            }
            moc.Dispose();
            mc.Dispose();
            hostinfo.IPAddress = ipAddress;
            hostinfo.Mac = macAddress;
            return hostinfo;
        }
        /// <summary>
        /// 以IP获取hostname
        /// </summary>
        public String get_hostname_by_ip(String ip)
        {
            // Reverse lookup: the string is treated as an IP address and the resolved name is
            // returned.
            return Dns.GetHostByAddress(ip).HostName;
        }
        /// <summary>
        /// 以name获取IP
        /// </summary>
        public IPAddress[] get_HostIp_by_DnsName(String name)
        {
            // Forward lookup; a name may resolve to several addresses.
            return Dns.GetHostByName(name).AddressList;
        }
        public struct Host_info
        {
            public String Hostname;
            public String IPAddress;
            public String Mac;
        }
    }
}
