/*
 * Checks CLAN against the machine it runs on: the name, address and MAC from get_host_info, how
 * several addresses are joined inside a private network namespace, and DNS lookups in both
 * directions.
 */
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Threading;
using CNET;
using Xunit;

public class CNETTests
{
    [Fact]
    public void GetHostInfo_GivesNameAddressAndMacOfTheAdapterThatIsUp()
    {
        var info = new CLAN().get_host_info();
        Assert.Equal(Dns.GetHostName(), info.Hostname);
        Assert.NotEqual("0.0.0.0", info.IPAddress);
        // Contains rather than Equal, because IPAddress can hold more than one address.
        Assert.Contains(Dns.GetHostAddresses(Dns.GetHostName())[0].ToString(), info.IPAddress);
        // The expected MAC is that of the last non-lo interface in the listing whose operstate is
        // up, uppercased to match the colon-separated X2 hex the WMI stub builds.
        var up = Directory.GetDirectories("/sys/class/net")
            .Where(d => Path.GetFileName(d) != "lo" && File.ReadAllText(d + "/operstate").Trim() == "up").Last();
        Assert.Equal(File.ReadAllText(up + "/address").Trim().ToUpper(), info.Mac);
    }

    [DllImport("libc")]
    static extern int unshare(int flags);

    [Fact]
    public void GetHostInfo_SeparatesTheAddressesOfAHostWithSeveral()
    {
        // In a network namespace of its own (needs root), the thread sees only lo, given two addresses.
        string ips = null;
        int rc = -1;
        // The work runs on its own thread because unshare moves only the calling thread into the
        // new namespace, leaving the test runner's other threads on the host network.
        var t = new Thread(() =>
        {
            if ((rc = unshare(0x40000000)) != 0) return; // CLONE_NEWNET
            foreach (var cmd in new[] { "link set lo up", "addr add 10.9.9.1/32 dev lo", "addr add 10.9.9.2/32 dev lo" })
                System.Diagnostics.Process.Start("ip", cmd).WaitForExit();
            ips = new CLAN().get_host_info().IPAddress;
        });
        t.Start();
        t.Join();
        // rc stays -1 if the thread never reached unshare, so any failure to enter the namespace
        // fails here.
        Assert.Equal(0, rc);
        // The two addresses are expected joined by ';' in the order they were added.
        Assert.Contains("10.9.9.1;10.9.9.2", ips);
    }

    [Fact]
    public void DnsLookups_WorkBothWaysAndThrowForUnknownNames()
    {
        var lan = new CLAN();
        Assert.Equal("localhost", lan.get_hostname_by_ip("127.0.0.1"));
        Assert.Contains(IPAddress.Loopback, lan.get_HostIp_by_DnsName("localhost"));
        // Names under .invalid never resolve, so the lookup throws rather than returning an empty
        // list.
        Assert.Throws<SocketException>(() => lan.get_HostIp_by_DnsName("no-such-host.invalid"));
    }
}
