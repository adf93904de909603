/*
 * Eight one-byte fields are marshalled in declaration order with Pack = 1, so the block occupies
 * eight consecutive bytes with no padding.
 */
using System.Runtime.InteropServices;

namespace MideZa
{
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
    public class ETHERNET_BLOCK
    {
        public byte block_mode = 0;
        public byte reserved = 0;
        public byte ip0 = 0;
        public byte ip1 = 0;
        public byte ip2 = 0;
        public byte ip3 = 0;
        public byte ip3_to = 0;
        public byte ip_all = 0;
    }
}
