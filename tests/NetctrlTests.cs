using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using ipctrlnet;
using Xunit;

public class NetctrlTests
{
    // Rows of a fresh snapshot as "local_ip:port remote_ip:port STATE", with their indexes.
    static Dictionary<string, int> TcpRows()
    {
        var rows = new Dictionary<string, int>();
        int n = netctrl.gettcp_tb();
        int la = 0, lp = 0, ra = 0, rp = 0, st = 0;
        for (int i = 0; i < n; i++)
        {
            Assert.True(netctrl.get_info(i, ref la, ref lp, ref ra, ref rp, ref st));
            rows[$"{netctrl.cip_b_to_str(la).Trim()}:{lp} {netctrl.cip_b_to_str(ra).Trim()}:{rp} {netctrl.get_st(st)}"] = i;
        }
        Assert.False(netctrl.get_info(n, ref la, ref lp, ref ra, ref rp, ref st));
        return rows;
    }

    [Fact]
    public void TcpTable_ShowsListenerAndConnection_AndDelTcpClosesIt()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        using (var client = new TcpClient("127.0.0.1", port))
        using (var server = listener.AcceptTcpClient())
        {
            int cport = ((IPEndPoint)client.Client.LocalEndPoint).Port;
            var rows = TcpRows();
            Assert.Contains($"127.0.0.1:{port} 0.0.0.0:0 LISTENING", rows.Keys);
            Assert.Contains($"127.0.0.1:{port} 127.0.0.1:{cport} ESTABLISHED", rows.Keys);
            string mine = $"127.0.0.1:{cport} 127.0.0.1:{port} ESTABLISHED";
            Assert.True(netctrl.DelTcp(rows[mine]));
            Assert.Throws<SocketException>(() => { client.Client.Send(new byte[1]); client.Client.Send(new byte[1]); });
            Assert.DoesNotContain(mine, TcpRows().Keys);
        }
        listener.Stop();
        Assert.False(netctrl.DelTcp(-1));
    }

    [Fact]
    public void UdpTable_ShowsABoundSocket()
    {
        using (var udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
        {
            int port = ((IPEndPoint)udp.Client.LocalEndPoint).Port;
            int n = netctrl.getudp_tb(), la = 0, lp = 0, ra = 0, rp = 0, st = 0;
            bool found = false;
            for (int i = 0; i < n; i++)
            {
                Assert.True(netctrl.get_udp_info(i, ref la, ref lp, ref ra, ref rp, ref st));
                found |= netctrl.cip_b_to_str(la) == "127.0.0.1 " && lp == port && netctrl.get_st(st) == "CLOSED";
            }
            Assert.True(found);
            Assert.False(netctrl.get_udp_info(n, ref la, ref lp, ref ra, ref rp, ref st));
        }
    }
}
