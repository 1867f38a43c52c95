/*
 * Checks netctrl's TCP and UDP table readers against sockets the test opens on loopback: Rows
 * snapshots a table, reads each row by index and keys it by its address text, and the tests look
 * up their own endpoints, close one connection by its row index with DelTcp and check the state
 * names.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using ipctrlnet;
using Xunit;

public class NetctrlTests
{
    /// <summary>
    /// Matches both get_info and get_udp_info, so one helper serves both tables.
    /// </summary>
    delegate bool RowReader(int num, ref int l_addr, ref int l_port, ref int r_addr, ref int r_port, ref int st);

    // Rows of a fresh snapshot as "local_ip:port remote_ip:port STATE", with their indexes.
    static Dictionary<string, int> Rows(System.Func<int> snapshot, RowReader read)
    {
        var rows = new Dictionary<string, int>();
        int n = snapshot();
        int la = 0, lp = 0, ra = 0, rp = 0, st = 0;
        for (int i = 0; i < n; i++)
        {
            Assert.True(read(i, ref la, ref lp, ref ra, ref rp, ref st));
            // Addresses are trimmed before being used in keys; a repeated key keeps the last index
            // seen.
            rows[$"{netctrl.cip_b_to_str(la).Trim()}:{lp} {netctrl.cip_b_to_str(ra).Trim()}:{rp} {netctrl.get_st(st)}"] = i;
        }
        // Reading one past the count must fail, showing the count and the reader agree on the same
        // snapshot.
        Assert.False(read(n, ref la, ref lp, ref ra, ref rp, ref st));
        return rows;
    }

    static Dictionary<string, int> TcpRows() { return Rows(netctrl.gettcp_tb, netctrl.get_info); }

    [Fact]
    public void TcpTable_ShowsListenerAndConnection_AndDelTcpClosesIt()
    {
        // Port 0 lets the system pick a free port, read back on the next lines.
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
            // The index comes from the snapshot just taken, so it must be used before the table
            // can change.
            Assert.True(netctrl.DelTcp(rows[mine]));
            // The first Send may still succeed locally after the reset; the second is expected to
            // meet it and throw.
            Assert.Throws<SocketException>(() => { client.Client.Send(new byte[1]); client.Client.Send(new byte[1]); });
            Assert.DoesNotContain(mine, TcpRows().Keys);
        }
        listener.Stop();
        // An index outside the table gives false.
        Assert.False(netctrl.DelTcp(-1));
    }

    [Fact]
    public void UdpTable_ShowsABoundSocket()
    {
        using (var udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
        {
            int port = ((IPEndPoint)udp.Client.LocalEndPoint).Port;
            Assert.Contains($"127.0.0.1:{port} 0.0.0.0:0 CLOSED", Rows(netctrl.getudp_tb, netctrl.get_udp_info).Keys);
        }
    }
}
