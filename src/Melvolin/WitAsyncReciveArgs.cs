/*
 * Holds the state for one socket receive: a buffer, the sender's endpoint and the socket flags.
 */
using System;
using System.Net;
using System.Net.Sockets;

namespace Melvolin
{
    public class WitAsyncReciveArgs
    {
        public SocketFlags Flags;
        public byte[] Buffer = new byte[WitConst.SOCKET_BUFFER];
        /// <summary>
        /// IPAddress.Any with port 0 accepts a sender from any address.
        /// </summary>
        public EndPoint EndPoint = new IPEndPoint(IPAddress.Any, 0);

        public WitAsyncReciveArgs()
        {
            Buffer = new byte[WitConst.SOCKET_BUFFER];
            EndPoint = new IPEndPoint(IPAddress.Any, 0);
            Flags = SocketFlags.None;
        }
    }
}
