/*
 * Checksum of a protocol body: CRC-32 (polynomial 0xEDB88320), written into the header by
 * WitProtocol.Encode and compared against the received body by WitProtocol.Decode.
 */
namespace Melvolin
{
    public static class WitOSOperator
    {
        public static uint HawkCalcCrc(byte[] sData)
        {
            uint iCrc = 0xFFFFFFFF;
            foreach (byte b in sData)
            {
                iCrc ^= b;
                for (int i = 0; i < 8; i++)
                {
                    iCrc = (iCrc & 1) != 0 ? (iCrc >> 1) ^ 0xEDB88320 : iCrc >> 1;
                }
            }
            return ~iCrc;
        }
    }
}
