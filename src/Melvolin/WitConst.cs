/*
 * Constants of the socket layer.
 */
namespace Melvolin
{
    public static class WitConst
    {
        // 每次收包的缓冲区大小：能放下最大的一帧（8字节包头 + ushort长度的包体）
        public const int SOCKET_BUFFER = 64 * 1024;
    }
}
