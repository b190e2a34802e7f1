/*
 * Converts 16, 32 and 64-bit unsigned values to network byte order by casting to the signed type,
 * calling IPAddress.HostToNetworkOrder and casting back.
 */
using System;
using System.Net;

namespace Melvolin
{
    // netwok byteorder conversition
    public class WitByteOrder
    {
        public static UInt16 ByteOrder16(UInt16 iVal)
        {
            // The casts keep the bit pattern, so on a little-endian host 0x0102 becomes 0x0201.
            return (UInt16)IPAddress.HostToNetworkOrder((Int16)iVal);
        }

        public static UInt32 ByteOrder32(UInt32 iVal)
        {
            return (UInt32)IPAddress.HostToNetworkOrder((Int32)iVal);
        }

        public static UInt64 ByteOrder64(UInt64 iVal)
        {
            return (UInt64)IPAddress.HostToNetworkOrder((Int64)iVal);
        }
    }
}
