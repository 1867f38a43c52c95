/*
 * Runs each library once as a demonstration: reads a server name setting from the XML file named
 * by the first argument, prints what Right adds and Left drops, prints this host's name, address
 * and MAC, lists every TCP table row, then shows the connection count in a message box.
 */
using System;
using CNET;
using Diff;
using FCLASS;
using ipctrlnet;

class Program
{
    static void Main(string[] args)
    {
        // args[0] must be given; with no argument this throws IndexOutOfRangeException before
        // anything prints.
        var fc = new FC { filename = args[0] };
        Console.WriteLine("server name: " + fc.read_xml("server", "name"));

        // With these arrays the line reads "added: d, dropped: a".
        var diff = new ArrayDiff { Left = new[] { "a", "b", "c" }, Right = new[] { "b", "c", "d" } };
        Console.WriteLine("added: " + diff.add_cmp() + ", dropped: " + diff.del_cmp());

        var host = new CLAN().get_host_info();
        Console.WriteLine("host: " + host.Hostname + " " + host.IPAddress + " " + host.Mac);

        int n = netctrl.gettcp_tb();
        int la = 0, lp = 0, ra = 0, rp = 0, st = 0;
        // The loop stops when get_info returns false, which happens at index n, one past the rows
        // of the snapshot gettcp_tb took.
        for (int i = 0; netctrl.get_info(i, ref la, ref lp, ref ra, ref rp, ref st); i++)
            Console.WriteLine("tcp: " + netctrl.cip_b_to_str(la) + lp + " -> " + netctrl.cip_b_to_str(ra) + rp + " " + netctrl.get_st(st));

        FC.msgbox(host.Hostname + ": " + n + " TCP connections");
    }
}
