/*
 * Binds one WitSocket to a role (server, client or accepted peer), an optional WitSessionProxy and
 * an input buffer that collects received bytes. Init starts the first asynchronous operation for
 * the role and socket type. Received data reaches OnSessionRead, which buffers it and pulls out
 * complete protocols with WitProtocolManager. Each protocol goes to the proxy and, when a sid is
 * set, to WitSessionManager. Sending requires the activated state, which callers set after Init.
 * AcceptArgs, ConnectArgs and ReceiveArgs carry the session through the socket's async callbacks.
 */
using System;
using System.Net;
using System.Net.Sockets;
using UnityEngine;

namespace Melvolin
{
    internal class AcceptArgs : WitAsyncAcceptArgs
    {
        public WitSession Session;
    }

    internal class ConnectArgs : WitAsyncConnectArgs
    {
        public WitSession Session;
    }

    internal class ReceiveArgs : WitAsyncReciveArgs
    {
        public WitSession Session;
    }

    public class WitSession
    {
        private WitSocket m_sSocket;
        private WitIpAddress m_sAddress;
        private WitSessionType m_eType;
        private WitSessionProxy m_pProxy;
        private WitOctetsStream m_pInputBuf;
        private uint m_iSid;
        private SessionState m_eState;

        public WitSession()
        {
            m_eState = SessionState.STATE_CLOSED;
        }

        public uint Sid
        {
            get { return m_iSid; }
            set { m_iSid = value; }
        }

        public SessionState State
        {
            get { return m_eState; }
            set { m_eState = value; }
        }

        public bool IsActive
        {
            get { return m_eState == SessionState.STATE_ACTIVATED; }
        }
        public bool IsClosed
        {
            get { return m_eState == SessionState.STATE_CLOSED; }
        }

        public WitSocketType SocketType
        {
            get { return m_sSocket.WitSocketType; }
        }

        public WitSessionType SessionType
        {
            get { return m_eType; }
        }
        public WitIpAddress Address
        {
            get { return m_sAddress; }
        }

        #region Public API
        /// <summary>
        /// Can be called again on a used session; the input buffer is then reused and cleared. Init
        /// leaves the state at INITIALIZED, so callers must set ACTIVATED before sends succeed. A
        /// PEER type starts no operation here; StartPeer starts receiving itself. The proxy is
        /// initialised with the current Sid, so Sid should be set before Init. Always returns true.
        /// </summary>
        public bool Init(WitSocket sSocket, WitIpAddress sAddr, WitSessionType eType, WitSessionProxy pProxy = null)
        {
            if (m_pInputBuf != null)
                m_pInputBuf.Clear();
            else
                m_pInputBuf = new WitOctetsStream();

            m_sSocket = sSocket;
            m_sAddress = sAddr;
            m_eType = eType;

            if(m_sSocket.IsValid)
                m_eState = SessionState.STATE_INITIALIZED;
            else
                m_eState = SessionState.STATE_CLOSED;

            // init proxy
            if (pProxy != null)
            {
                // Passing the same proxy again skips SetSessionProxy, so that proxy's Init is not
                // re-run.
                if (pProxy != m_pProxy)
                    SetSessionProxy(pProxy);
            }
            else
            {
                // recursive proxy init
                if (m_pProxy != null)
                    m_pProxy.Init(m_iSid);
            }

            // init connection
            if (WitSessionType.SERVER == eType)
            {
                if(WitSocketType.TCP == this.SocketType)
                {
                    AcceptArgs param = new AcceptArgs();
                    param.Session = this;

                    m_sSocket.Accept(param);
                }
                else if(WitSocketType.UDP == this.SocketType)
                {
                    ReceiveArgs readParam = new ReceiveArgs();
                    readParam.Session = this;

                    // UDP servers read datagrams from any sender; the sender ends up in the args'
                    // EndPoint.
                    m_sSocket.ReceiveFrom(readParam.Buffer, WitConst.SOCKET_BUFFER, ref readParam.EndPoint, 
                        SocketFlags.None, readParam);
                }
            }
            else if (WitSessionType.CLIENT == eType)
            {
                if (WitSocketType.TCP == this.SocketType)
                {
                    ConnectArgs param = new ConnectArgs();
                    param.Session = this;

                    // With a non-blocking socket this only starts the connect. The outcome reaches
                    // the socket's ConnectCB together with param.
                    m_sSocket.Connect(sAddr, param);
                }
                else if (WitSocketType.UDP == this.SocketType)
                {
                    ReceiveArgs readParam = new ReceiveArgs();
                    readParam.Session = this;

                    m_sSocket.Bind(new WitIpAddress("*", 0));   // 客户端没有指定端口：绑一个空闲端口才能收
                    m_sSocket.ReceiveFrom(readParam.Buffer, WitConst.SOCKET_BUFFER, ref readParam.EndPoint,
                        SocketFlags.None, readParam);
                }
            }

            if (m_pProxy != null)
            {
                m_pProxy.OnStart();
            }

            return true;
        }

        /// <summary>
        /// Calling this on a closed session returns true and does nothing. The proxy receives
        /// OnClose before the sid is reset to 0.
        /// </summary>
        public bool Close()
        {
            if (!this.IsClosed)
            {
                if (m_pProxy != null)
                {
                    m_pProxy.OnClose();
                }

                m_iSid = 0;
                m_eState = SessionState.STATE_CLOSED;
                m_eType  = WitSessionType.NULL;

                if (m_sSocket.IsValid)
                {
                    m_sSocket.Close();
                }

                if(m_pInputBuf != null)
                    m_pInputBuf.Clear();
            }
            return true;
        }

        /// <summary>
        /// Self-contained UDP server: the socket's receive callback is this session's own
        /// OnSessionRead rather than the manager's, and no sid is assigned here.
        /// </summary>
        public bool StartUdpServer(int iPort = 0, WitSessionProxy pProxy = null)
        {
            WitSocket sSocket = new WitSocket();
            sSocket.ReceiveCB = OnSessionRead;
            if (!sSocket.InitUdpClient(iPort, true))
            {
                return false;
            }

            if (!Init(sSocket, new WitIpAddress("*", iPort), WitSessionType.SERVER, pProxy))
            {
                return false;
            }

            State = SessionState.STATE_ACTIVATED;

            return true;
        }

        /// <summary>
        /// Starts the receive loop. WitSocket's ReceiveCallback re-arms it after each non-empty
        /// read, so this is needed once per connection.
        /// </summary>
        public void StartRecieve()
        {
            // begin recieve
            ReceiveArgs readParam = new ReceiveArgs();
            readParam.Session = this;
            m_sSocket.Receive(readParam.Buffer, WitConst.SOCKET_BUFFER, SocketFlags.None, readParam);
        }

        /// <summary>
        /// A null proxy is ignored and the current one is kept.
        /// </summary>
        public void SetSessionProxy(WitSessionProxy pProxy)
        {
            if(pProxy != null)
            {
                m_pProxy = pProxy;
                m_pProxy.Init(m_iSid);
            }
        }
        #endregion

        #region Callback
        /// <summary>
        /// If the proxy's OnAccept returns false, the connection is rejected and the accepted
        /// socket is closed.
        /// </summary>
        public bool OnSessionAccept(WitSocket sSocket, WitIpAddress sAddr)
        {
            // only tcp server can call on session accept
            if (m_sSocket.IsTcp && m_eType == WitSessionType.SERVER)
            {
                if (m_pProxy != null)
                {
                    if (!m_pProxy.OnAccept(sSocket, sAddr))
                    {
                        sSocket.Close();
                        return true;
                    }
                }
                
                return true;
            }
            return false;
        }

        /// <summary>
        /// Bytes of an incomplete packet stay in the buffer until later reads complete it. If the
        /// proxy's OnDecode returns false, decoding is deferred and the data stays buffered for the
        /// next read.
        /// </summary>
        public bool OnSessionRead(int iSize, byte[] sBuffer, EndPoint sAddr, WitAsyncReciveArgs pArgs)
        {
            m_pInputBuf.Insert(sBuffer, iSize, 0);

            bool bDecode = true;

            if (m_pProxy != null)
            {
                bDecode = m_pProxy.OnDecode(m_pInputBuf);
            }

            if (bDecode)
            {
                if(!OnDecodeProtocol(new WitIpAddress(sAddr)))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Starts receiving after a successful connect and closes the session after a failed one.
        /// </summary>
        private bool OnSessionConnect(WitAsyncConnectArgs pArgs)
        {
            ConnectArgs param = pArgs as ConnectArgs;
            if (param != null && param.Session != null)
            {
                if (param.Success)
                {
                    // begin recieve
                    StartRecieve();
                }
                else
                {
                    Close();
                }

                return true;
            }
            return false;
        }
        #endregion

        #region Protocol Handler
        /// <summary>
        /// Decodes packets one by one until no complete packet is left or a decode fails. Each
        /// protocol goes first to the session proxy, then to the manager if the session has a sid
        /// above 0. Always returns true.
        /// </summary>
        public bool OnDecodeProtocol(WitIpAddress sAddr = null)
        {
            WitProtocol pProto = null;
            pProto = WitProtocolManager.Instance.Decode(m_pInputBuf);
            while (pProto != null)
            {
                if (m_pProxy != null)
                {
                    m_pProxy.OnProtocol(pProto, sAddr);
                }

                if (m_iSid > 0)
                {
                    WitSessionManager.Instance.DispatchSessionProtocol(m_iSid, pProto, sAddr);
                }

                pProto = WitProtocolManager.Instance.Decode(m_pInputBuf);
            }

            return true;
        }

        /// <summary>
        /// Sends only while ACTIVATED. TCP sends to the connected peer. UDP needs sAddr and returns
        /// false without one. A SocketException is logged and reported as false.
        /// </summary>
        public bool SendRawData(byte[] sData, int iSize, WitIpAddress sAddr = null)
        {
            if (this.IsActive)
            {
                try
                {
                    if (m_sSocket.IsTcp)
                    {
                        m_sSocket.Send(sData, iSize, SocketFlags.None);
                        return true;
                    }
                    else if (sAddr != null)
                    {
                        m_sSocket.SendTo(sData, iSize, sAddr, SocketFlags.None);
                        return true;
                    }
                }
                catch (System.Net.Sockets.SocketException e)
                {
                    UnityEngine.Debug.Log("Session " + Sid + " : " + e.StackTrace + "\nOn Send data " + iSize);
                }
            }

            return false;
        }

        /// <summary>
        /// Encodes header and body into a fresh stream and sends all of its bytes.
        /// </summary>
        public bool SendProtocol(WitProtocol pProtocol, WitIpAddress sAddr = null)
        {
            if (this.IsActive)
            {
                WitOctetsStream xOS = new WitOctetsStream();
                if (!pProtocol.Encode(xOS))
                {
                    return false;
                }
                
                bool bSent = SendRawData(xOS.ToArray(), xOS.AvailableSize, sAddr);
                xOS = null;

                return bSent;
            }
            return false;
        }
        #endregion
    }
}
