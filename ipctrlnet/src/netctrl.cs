/*
 * Declares native ipctrl.dll functions that return TCP and UDP table counts, read one entry's
 * addresses, ports and state through ref parameters, and delete a TCP entry; two managed helpers
 * turn the numeric state and packed address into text.
 */
using System;
using System.Runtime.InteropServices;

namespace ipctrlnet
{
    public class netctrl
    {
        [DllImport("ipctrl.dll")]
        public static extern int gettcp_tb();

        [DllImport("ipctrl.dll")]
        public static extern bool DelTcp(int index);

        [DllImport("ipctrl.dll")]
        public static extern bool get_info(
            int num,
            ref int l_addr,
            ref int l_port,
            ref int r_addr,
            ref int r_port,
            ref int st);

        /// <summary>
        /// Only the values 1 through 12 have names; zero, negatives and anything above 12 fall
        /// through to "error".
        /// </summary>
        public static string get_st(int st)
        {
            switch (st)
            {
                case 1: return "CLOSED";
                case 2: return "LISTENING";
                case 3: return "SYN_SENT";
                case 4: return "SYN_RCVD";
                case 5: return "ESTABLISHED";
                case 6: return "FIN_WAIT1";
                case 7: return "FIN_WAIT2";
                case 8: return "CLOSE_WAIT";
                case 9: return "CLOSING";
                case 10: return "LAST_ACK";
                case 11: return "TIME_WAIT";
                case 12: return "DELETE_TCB";
                default: return "error";

            }
        }

        [DllImport("ipctrl.dll")]
        public static extern int getudp_tb();

        [DllImport("ipctrl.dll")]
        public static extern bool get_udp_info(
            int num,
            ref int l_addr,
            ref int l_port,
            ref int r_addr,
            ref int r_port,
            ref int st);

        public static string cip_b_to_str(int ip)
        {
            String ret = "";
            int i = 0;
            i = ip & 0xff;
            ret += String.Format("{0}.", i);
            // The shift is arithmetic on a signed int, but masking each step with 0xff keeps every
            // octet within 0 to 255 even when the top bit is set.
            ip >>= 8;
            i = ip & 0xff;
            ret += String.Format("{0}.", i);
            ip >>= 8;
            i = ip & 0xff;
            ret += String.Format("{0}.", i);
            ip >>= 8;
            i = ip & 0xff;
            ret += String.Format("{0} ", i);

            return ret;
        }
    }
}
