using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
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
        Assert.Contains(Dns.GetHostAddresses(Dns.GetHostName())[0].ToString(), info.IPAddress);
        var up = Directory.GetDirectories("/sys/class/net")
            .Where(d => Path.GetFileName(d) != "lo" && File.ReadAllText(d + "/operstate").Trim() == "up").Last();
        Assert.Equal(File.ReadAllText(up + "/address").Trim().ToUpper(), info.Mac);
    }

    [Fact]
    public void DnsLookups_WorkBothWaysAndThrowForUnknownNames()
    {
        var lan = new CLAN();
        Assert.Equal("localhost", lan.get_hostname_by_ip("127.0.0.1"));
        Assert.Contains(IPAddress.Loopback, lan.get_HostIp_by_DnsName("localhost"));
        Assert.Throws<SocketException>(() => lan.get_HostIp_by_DnsName("no-such-host.invalid"));
    }
}
