/*
 * Wraps a System.Net.Sockets.Socket and turns its Begin/End asynchronous calls into the delegates
 * set through AcceptCB, ConnectCB, SendCB and ReceiveCB. Each operation branches on Blocking. A
 * blocking socket makes the call directly and returns its result. A non-blocking socket starts the
 * async call, returns null or 0, and delivers the result to the callback later. The accept and
 * receive callbacks re-arm themselves, so one call keeps a listener accepting or a connection
 * reading. The Init methods create and configure the socket for each role.
 */
using System;
using System.Net;
using System.Net.Sockets;
using UnityEngine;

namespace Melvolin
{
    /// <summary>
    /// WitSocket类，集成于WitSocket的所有功能通过此类暴露给外部
    /// </summary>
    public sealed class WitSocket
    {
        #region Members

        private Socket m_sSocket;
        private WitAcceptCB m_pAcceptCB;
        private WitConnectCB m_pConnectCB;
        private WitSendCB m_pSendCB;
        private WitReceiveCB m_pReceiveCB;

        #endregion

        #region Constructor

        public WitSocket()
        {}

        /// <summary>
        /// Wraps a socket that already exists, as done for accepted connections. No Create is
        /// needed; InitTcpPeer only configures it.
        /// </summary>
        public WitSocket(Socket sSocket)
        {
            this.m_sSocket = sSocket;
        }

        #endregion

        #region Interface to caller

        #region Properties

        public WitAcceptCB AcceptCB
        { set { this.m_pAcceptCB = value; } }

        public WitConnectCB ConnectCB
        { set { this.m_pConnectCB = value; } }

        public WitSendCB SendCB
        { set { this.m_pSendCB = value; } }

        public WitReceiveCB ReceiveCB
        { set { this.m_pReceiveCB = value; } }

        public bool Blocking
        {
            get { return this.m_sSocket.Blocking; }
            set { this.m_sSocket.Blocking = value; }
        }

        public bool NoDelay
        {
            get { return this.m_sSocket.NoDelay; }
            set { this.m_sSocket.NoDelay = value; }
        }

        /// <summary>
        /// Any non-TCP socket is reported as UDP.
        /// </summary>
        public WitSocketType WitSocketType
        {
            get
            {
                if (this.IsTcp)
                {
                    return WitSocketType.TCP;
                }
                else
                {
                    return WitSocketType.UDP;
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// True once a Socket object exists. It does not reflect connection state and stays true
        /// after Close.
        /// </summary>
        public bool IsValid
        {
            get { return m_sSocket != null; }
        }

        public bool IsTcp
        {
            get { return this.m_sSocket.ProtocolType == ProtocolType.Tcp;}
        }

        /// <summary>
        /// Callbacks are cleared first, so completions of operations still pending find no delegate
        /// to call.
        /// </summary>
        public void Close()
        {
            this.AcceptCB = null;
            this.ReceiveCB = null;
            this.ConnectCB = null;
            this.SendCB = null;
            this.m_sSocket.Close();
        }

        public void Create(AddressFamily sAF = System.Net.Sockets.AddressFamily.InterNetwork,
            SocketType socketType = SocketType.Stream,
            ProtocolType protocolType = System.Net.Sockets.ProtocolType.Tcp)
        {
            try
            {
                m_sSocket = new Socket(sAF, socketType, protocolType);
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
                throw;
            }
        }

        public void Bind(WitIpAddress sAddr)
        {
            try
            {
                this.m_sSocket.Bind(sAddr.GetEP());
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
                throw;
            }
        }

        public void Listen(int iBacklog = int.MaxValue)
        {
            try
            {
                this.m_sSocket.Listen(iBacklog);
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
                throw;
            }
        }

        /// <summary>
        /// Blocking: waits and returns the accepted socket, wrapped. Non-blocking: starts
        /// BeginAccept with pArgs as state and returns null; each accepted socket is then handed to
        /// AcceptCB.
        /// </summary>
        public WitSocket Accept(WitAsyncAcceptArgs pArgs = null)
        {
            if (this.Blocking)
            {
                return new WitSocket(this.m_sSocket.Accept());
            }
            else
            {
                if (null != pArgs)
                {
                    WitDebug.Log(pArgs.Address);
                }
                this.m_sSocket.BeginAccept(this.AcceptCallback, pArgs);
                return null;
            }
        }

        /// <summary>
        /// Fills args.EndPoint with the peer's address before calling AcceptCB, then starts the
        /// next accept with the same args while the listener is still bound. Any exception,
        /// including one thrown by AcceptCB, is logged and ends the accept loop.
        /// </summary>
        private void AcceptCallback(IAsyncResult ar)
        {
            WitAsyncAcceptArgs args = ar.AsyncState as WitAsyncAcceptArgs;
            try
            {
                Socket sAccept = m_sSocket.EndAccept(ar);
                if (null != this.m_pAcceptCB)
                {
                    if (null != args)
                    {
                        args.EndPoint = sAccept.RemoteEndPoint;
                    }

                    this.m_pAcceptCB(new WitSocket(sAccept), args);
                }

                //循环监听(需 考虑场合)
                if (this.m_sSocket.IsBound)
                {
                    Debug.Log("[WitSocket] OnAcceptCallback BeginAccept");
                    this.m_sSocket.BeginAccept(this.AcceptCallback, args);

                }
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
            }
        }

        public void Connect(WitIpAddress sAddr, WitAsyncConnectArgs pState = null)
        {
            try
            {
                if (this.Blocking)
                {
                    this.m_sSocket.Connect(sAddr.GetEP());
                }
                else
                {
                    this.m_sSocket.BeginConnect(sAddr.GetEP(), this.ConnectCallback, pState);
                }
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
                throw;
            }
        }
        
        /// <summary>
        /// State that is not a WitAsyncConnectArgs is replaced with a new one, so the callback
        /// always gets args. Success is true when EndConnect returns. An exception sets Success to
        /// false and Msg to its message. Nothing is reported when ConnectCB is unset.
        /// </summary>
        private void ConnectCallback(IAsyncResult ar)
        {
            WitAsyncConnectArgs args = ar.AsyncState as WitAsyncConnectArgs ?? new WitAsyncConnectArgs();
            try
            {
                this.m_sSocket.EndConnect(ar);
                if (null != this.m_pConnectCB)
                {
                    args.Success = true;
                    this.m_pConnectCB(args);
                }
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
                if (null != this.m_pConnectCB)
                {
                    args.Success = false;
                    args.Msg = ex.Message;
                    this.m_pConnectCB(args);
                }
            }
        }

        /// <summary>
        /// Returns the byte count only when blocking; non-blocking sends return 0 and report the
        /// count through SendCB. A connection reset returns 0, and any other SocketException
        /// propagates.
        /// </summary>
        public int Send(byte[] pData, int iSize, SocketFlags eFlags = System.Net.Sockets.SocketFlags.None)
        {
            int iRet = 0;
            try
            {
                if (this.Blocking)
                {
                    iRet = this.m_sSocket.Send(pData, iSize, eFlags);
                }
                else
                {
                    this.m_sSocket.BeginSend(pData, 0, iSize, eFlags, this.SendCallback, null);
                }
            }
            catch (System.Net.Sockets.SocketException se)
            {
                if (se.SocketErrorCode == SocketError.ConnectionReset)
                {
                    return 0;
                }
                throw;
            }
            
            return iRet;
        }

        /// <summary>
        /// Works like Send but to a given endpoint, and SocketExceptions are not caught here.
        /// </summary>
        public int SendTo(byte[] pData, int iSize, WitIpAddress sAddr, SocketFlags eFlags = System.Net.Sockets.SocketFlags.None)
        {
            int iRet = 0;
            if(this.Blocking)
            {
                iRet = this.m_sSocket.SendTo(pData, iSize, eFlags, sAddr.GetEP());
            }
            else
            {
                this.m_sSocket.BeginSendTo(pData, 0, iSize, eFlags, sAddr.GetEP(), this.SendCallback, null);
            }
            return iRet;
        }

        /// <summary>
        /// Reports the bytes sent, or 0 after an exception, to SendCB if one is set.
        /// </summary>
        private void SendCallback(IAsyncResult ar)
        {
            try
            {
                int iRet = this.m_sSocket.EndSend(ar);
                if (null != m_pSendCB)
                {
                    m_pSendCB(iRet);
                }
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
                if (null != m_pSendCB)
                {
                    m_pSendCB(0);
                }
            }
        }

        /// <summary>
        /// The non-blocking path reads up to pData.Length rather than iSize. When no state is
        /// passed, it creates args holding the buffer so ReceiveCallback can re-arm with it.
        /// </summary>
        public int Receive(byte[] pData, int iSize, SocketFlags eFlags = System.Net.Sockets.SocketFlags.None, WitAsyncReciveArgs pState = null)
        {
            int iRet = 0;
            if (this.Blocking)
            {
                iRet = this.m_sSocket.Receive(pData, iSize, eFlags);
            }
            else
            {
                this.m_sSocket.BeginReceive(pData, 0, pData.Length, eFlags, this.ReceiveCallback, pState ?? new WitAsyncReciveArgs { Buffer = pData, Flags = eFlags });
            }

            return iRet;
        }


        /// <summary>
        /// Same as Receive but for datagrams. The sender's endpoint is written back into sAddr when
        /// blocking, or into the args' EndPoint when the async read completes.
        /// </summary>
        public int ReceiveFrom(byte[] pData, int iSize, ref EndPoint sAddr, SocketFlags eFlags = System.Net.Sockets.SocketFlags.None, System.Object pState = null)
        {
            int iRet = 0;
            if (this.Blocking)
            {
                iRet = this.m_sSocket.ReceiveFrom(pData, iSize, eFlags, ref sAddr);
            }
            else
            {
                this.m_sSocket.BeginReceiveFrom(pData, 0, pData.Length, eFlags, ref sAddr, this.ReceiveCallback, pState ?? new WitAsyncReciveArgs { Buffer = pData, Flags = eFlags, EndPoint = sAddr });
            }
            return iRet;
        }

        /// <summary>
        /// AsyncState must be a WitAsyncReciveArgs, which both Receive and ReceiveFrom supply. The
        /// callback always sees the byte count first. A count of 0 ends the loop without re-arming,
        /// and the manager treats it as a closed connection. A connection reset is reported in the
        /// same way, as a 0 count.
        /// </summary>
        private void ReceiveCallback(IAsyncResult ar)
        {
            WitAsyncReciveArgs args = ar.AsyncState as WitAsyncReciveArgs;
            if (IsTcp)
            {
                try
                {
                    int iRet = this.m_sSocket.EndReceive(ar);
                    if (null != m_pReceiveCB)
                    {
                        this.m_pReceiveCB(iRet, args.Buffer, args.EndPoint, args);
                    }

                    if (iRet > 0)
                    {
                        // The buffer is zeroed before reuse; the receive callback has already
                        // returned, so the bytes it was given are no longer needed here.
                        Array.Clear(args.Buffer, 0, args.Buffer.Length);
                        this.m_sSocket.BeginReceive(args.Buffer, 0, args.Buffer.Length, args.Flags, this.ReceiveCallback, args);
                    }
                }
                catch (SocketException exception)
                {
                    if (exception.SocketErrorCode == SocketError.ConnectionReset)
                    {
                        if (null != m_pReceiveCB)
                        {
                            this.m_pReceiveCB(0, args.Buffer, args.EndPoint, args);
                        }
                    }
                }
                catch (ObjectDisposedException) { }   // 会话已在本端关闭
            }
            else
            {
                try
                {
                    // EndReceiveFrom writes the datagram's sender into args.EndPoint, which the
                    // callback passes on as the reply address.
                    int iRet = this.m_sSocket.EndReceiveFrom(ar, ref args.EndPoint);
                    if (null != m_pReceiveCB)
                    {
                        this.m_pReceiveCB(iRet, args.Buffer, args.EndPoint, args);
                    }

                    if (iRet > 0)
                    {
                        //只要不出错会一直接收数据
                        this.m_sSocket.BeginReceiveFrom(args.Buffer, 0, args.Buffer.Length, args.Flags, ref args.EndPoint, this.ReceiveCallback, args);
                    }
                }
                catch (SocketException exception1)
                {
                    if (exception1.SocketErrorCode == SocketError.ConnectionReset)
                    {
                        if (null != m_pReceiveCB)
                        {
                            this.m_pReceiveCB(0, args.Buffer, args.EndPoint, args);
                        }
                    }
                }
                catch (ObjectDisposedException) { }   // 会话已在本端关闭
            }
        }

        #endregion

        #region Initiation

        /// <summary>
        /// Creates an IPv4 TCP listener with Nagle off, address reuse and keep-alive. It also sets
        /// a zero linger time, which makes Close reset connections instead of shutting them down
        /// gracefully. It then binds and listens. Any exception is logged and reported as false.
        /// </summary>
        public bool InitTcpServer(WitIpAddress sAddr, bool bNoBlocking = true)
        {
            try
            {
                this.Create(AddressFamily.InterNetwork, SocketType.Stream, System.Net.Sockets.ProtocolType.Tcp);
                if (bNoBlocking)
                {
                    this.Blocking = false;
                }

                this.NoDelay = true;
            
                this.m_sSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                this.m_sSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.KeepAlive, true);
                LingerOption lingerOption = new LingerOption(true, 0);
                this.m_sSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Linger, lingerOption);

                this.Bind(sAddr);
                this.Listen();
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
                return false;
            }

            return IsValid;
        }

        /// <summary>
        /// A non-blocking client only creates and configures the socket; WitSession.Init starts the
        /// connect later. A blocking client connects here. Exceptions from Create or Connect
        /// propagate.
        /// </summary>
        public bool InitTcpClient(WitIpAddress sAddr, bool bNoBlocking = true)
        {
            this.Create(AddressFamily.InterNetwork, SocketType.Stream, System.Net.Sockets.ProtocolType.Tcp);
            if (bNoBlocking)
            {
                this.Blocking = false;
            }

            this.NoDelay = true;
            if (!bNoBlocking)
            {
                this.Connect(sAddr);
            }

            return IsValid;
        }

        /// <summary>
        /// For sockets accepted by a listener: there is no Create, only option setting, so the
        /// wrapped socket must already exist.
        /// </summary>
        public bool InitTcpPeer(bool bNoBlocking = true)
        {
            this.NoDelay = true;
            if(bNoBlocking)
            {
                this.Blocking = false;
            }
            return IsValid;
        }

        /// <summary>
        /// Binds to the "*" address on iPort only when iPort is positive. With port 0 the socket
        /// stays unbound until a caller binds it, as WitSession.Init does for UDP clients.
        /// Broadcast sending is enabled.
        /// </summary>
        public bool InitUdpClient(int iPort = 0, bool bNoBlocking = true)
        {
            this.Create(AddressFamily.InterNetwork, SocketType.Dgram, System.Net.Sockets.ProtocolType.Udp);
            if (bNoBlocking)
            {
                this.Blocking = false;
            }

            if (iPort > 0)
            {
                WitIpAddress sAddr = new WitIpAddress("*", iPort);
                this.Bind(sAddr);
            }
            this.m_sSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Broadcast, true);

            return IsValid;
        }

        #endregion

        #endregion
    }
}
