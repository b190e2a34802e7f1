/*
 * Owns every registered session by sid and receives the socket callbacks for the sessions it
 * starts. StartServer, StartClient and StartPeer each create a socket and session, assign the next
 * sid, call Init, mark the session ACTIVATED and register it. Accepts, connect results and reads
 * then come back here and reach the right session through ReceiveArgs or ConnectArgs. Session
 * events and decoded protocols go to one of two WitNetworkProxy objects, chosen by the session's
 * role. Registration and closing lock this object because a failing connect can race with
 * registration.
 */
using System;
using System.Collections.Generic;
using System.Net;

namespace Melvolin
{
    public sealed class WitSessionManager
    {
        private static WitSessionManager m_pInstance;
        /// <summary>
        /// Last sid handed out. GenSessionId pre-increments, so the first sid is 1 and 0 never
        /// names a session.
        /// </summary>
        private uint m_iCurSid;
        private Dictionary<uint, WitSession> m_mSession;
        private WitNetworkProxy m_pServerNetworkProxy;
        private WitNetworkProxy m_pClientNetworkProxy;
        /// <summary>
        /// Sids whose connect failed before StartClient registered them; StartClient closes such a
        /// session right after registering it. Guarded by lock(this).
        /// </summary>
        private HashSet<uint> m_vFailedBeforeStart = new HashSet<uint>();

        private WitSessionManager()
        {
            m_iCurSid = 0;
            m_mSession = new Dictionary<uint, WitSession>();
        }

        #region public API
        public static WitSessionManager Instance
        {
            get
            {
                if (m_pInstance == null)
                {
                    m_pInstance = new WitSessionManager();
                }
                return m_pInstance;
            }
        }
        #endregion

        #region Private Function
        private uint GenSessionId()
        {
            return ++m_iCurSid;
        }
        #endregion

        #region Call By Session
        /// <summary>
        /// TCP Only
        /// Server obtain a peer
        /// </summary>
        /// <param name="sSocket"></param>
        /// <param name="pArgs"></param>
        /// <returns></returns>
        private bool OnSessionAccept(WitSocket sSocket, WitAsyncAcceptArgs pArgs)
        {
            // Runs for each connection accepted by a TCP listener set up by StartServer.
            // param.Address is the peer endpoint that WitSocket stored in the args.
            AcceptArgs param = pArgs as AcceptArgs;
            if (param != null && param.Session != null)
            {
                if (sSocket != null && sSocket.IsValid)
                {
                    StartPeer(sSocket, param.Address);
                    return true;
                }
            }

            return false;
        }

        private bool OnSessionConnect(WitAsyncConnectArgs pArgs)
        {
            ConnectArgs param = pArgs as ConnectArgs;
            if (param != null && param.Session != null)
            {
                // The client proxy is notified whether the connect succeeded or failed.
                if (UsedProxy(param.Session) != null)
                {
                    UsedProxy(param.Session).OnSessionConnect(param.Session.Sid);
                }

                if (param.Success)
                {
                    // begin recieve
                    param.Session.StartRecieve();
                }
                else
                {
                    // OnSessionClose returns false when the sid is not yet in the map. In that
                    // case the sid is recorded, and StartClient closes the session after
                    // registering it.
                    lock (this) { if (!OnSessionClose(param.Session.Sid)) m_vFailedBeforeStart.Add(param.Session.Sid); }   // 连接可能在会话登记前就失败
                }

                return true;
            }
            return false;
        }

        private bool OnSessionRead(int iSize, byte[] sBuffer, EndPoint sAddr, WitAsyncReciveArgs pArgs)
        {
            ReceiveArgs param = pArgs as ReceiveArgs;
            if (param != null && param.Session != null)
            {
                // A zero count means the peer closed the TCP connection or WitSocket saw a
                // connection reset; either way the session is closed.
                if (iSize == 0)
                {
                    // connection closed
                    OnSessionClose(param.Session.Sid);
                }
                else
                {
                    param.Session.OnSessionRead(iSize, sBuffer, sAddr, pArgs);
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// A duplicate sid returns false and the proxy is not notified.
        /// </summary>
        private bool OnSessionStart(uint iSid, WitSession pSession)
        {
            if (!m_mSession.ContainsKey(iSid))
            {
                m_mSession.Add(iSid, pSession);
                if (UsedProxy(pSession) != null)
                {
                    UsedProxy(pSession).OnSessionStart(iSid, pSession.SessionType, pSession.SocketType, pSession.Address);
                }

                return true;
            }
            return false;
        }

        /// <summary>
        /// The proxy is told first because UsedProxy(iSid) looks the session up in the map, which
        /// fails once it is removed. The second ContainsKey under the lock covers a concurrent
        /// close that removed it in between. Sid 0 or an unknown sid returns false.
        /// </summary>
        private bool OnSessionClose(uint iSid)
        {
            if (iSid > 0 && m_mSession.ContainsKey(iSid))
            {
                if (UsedProxy(iSid) != null)
                {
                    UsedProxy(iSid).OnSessionClose(iSid);
                }

                lock (this)
                {
                    // Close the session
                    if (m_mSession.ContainsKey(iSid))
                    {
                        m_mSession[iSid].Close();
                        m_mSession.Remove(iSid);
                    }
                }

                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true for any positive sid and non-null protocol, whether or not a proxy accepted
        /// it.
        /// </summary>
        public bool DispatchSessionProtocol(uint iSid, WitProtocol pProto, WitIpAddress pAddr)
        {
            if (iSid > 0 && pProto != null)
            {
                if (UsedProxy(iSid) == null || !UsedProxy(iSid).OnSessionProtocol(iSid, pProto, pAddr))
                {
                    pProto = null;
                }
                return true;
            }
            return false;
        }
        #endregion

        #region Session API
        public bool SetServerNetworkProxy(WitNetworkProxy pProxy)
        {
            if (pProxy != null)
            {
                m_pServerNetworkProxy = pProxy;
                return true;
            }
            return false;
        }

        public bool SetClientNetworkProxy(WitNetworkProxy pProxy)
        {
            if (pProxy != null)
            {
                m_pClientNetworkProxy = pProxy;
                return true;
            }
            return false;
        }

        /// <summary>
        /// A sid is spent only after the socket has initialised; a failed TCP or UDP init returns
        /// false with nothing registered. Init starts accepting or receiving before the session is
        /// registered.
        /// </summary>
        public bool StartServer(WitIpAddress sAddr, WitSocketType eSocketType, WitSessionProxy pProxy = null)
        {
            WitSocket sSocket = new WitSocket();
            sSocket.AcceptCB = OnSessionAccept;
            sSocket.ReceiveCB = OnSessionRead;

            try
            {
                if (WitSocketType.TCP == eSocketType)
                {
                    if (!sSocket.InitTcpServer(sAddr, true))
                    {
                        return false;
                    }
                }
                else if (WitSocketType.UDP == eSocketType)
                {
                    if (!sSocket.InitUdpClient(sAddr.Port, true))
                    {
                        return false;
                    }
                }

                WitSession pSession = new WitSession();
                uint iSid = GenSessionId();
                pSession.Sid = iSid;

                pSession.Init(sSocket, sAddr, WitSessionType.SERVER, pProxy);
                pSession.State = SessionState.STATE_ACTIVATED;

                OnSessionStart(iSid, pSession);
            }
            catch (Exception e)
            {
                throw e;
            }

            return true;
        }

        /// <summary>
        /// Returns true once the session is registered. Whether a TCP connect succeeds is reported
        /// later through OnSessionConnect.
        /// </summary>
        public bool StartClient(WitIpAddress sAddr, WitSocketType eSocketType, WitSessionProxy pProxy = null)
        {
            WitSocket sSocket = new WitSocket();
            sSocket.ConnectCB = OnSessionConnect;
            sSocket.ReceiveCB = OnSessionRead;

            if (WitSocketType.TCP == eSocketType)
            {
                sSocket.InitTcpClient(sAddr, true);
            }
            else if (WitSocketType.UDP == eSocketType)
            {
                sSocket.InitUdpClient(0, true);
            }

            WitSession pSession = new WitSession();
            uint iSid = GenSessionId();
            pSession.Sid = iSid;

            pSession.Init(sSocket, sAddr, WitSessionType.CLIENT, pProxy);
            pSession.State = SessionState.STATE_ACTIVATED;

            // Registration and the check for an early connect failure share the lock with
            // OnSessionConnect. A failure is therefore handled once: either there, or here right
            // after registering.
            lock (this) { OnSessionStart(iSid, pSession); if (m_vFailedBeforeStart.Remove(iSid)) OnSessionClose(iSid); }

            return true;
        }

        /// <summary>
        /// enforce socket to start as a peer
        /// </summary>
        /// <param name="sSocket"></param>
        /// <param name="sAddr"></param>
        /// <returns></returns>
        public bool StartPeer(WitSocket sSocket, WitIpAddress sAddr)
        {
            // 启动连接
            sSocket.InitTcpPeer(true);

            WitSession pSession = new WitSession();
            // 生成sid并加入管理器
            uint iSid = GenSessionId();
            pSession.Sid = iSid;

            // 注册内部回调，并传递Callback
            sSocket.ReceiveCB = OnSessionRead;

            // PEER sessions get no proxy, and Init starts no operation for them. Their events go
            // to the server network proxy through UsedProxy.
            pSession.Init(sSocket, sAddr, WitSessionType.PEER, null);

            pSession.State = SessionState.STATE_ACTIVATED;

            OnSessionStart(iSid, pSession);
            pSession.StartRecieve();   // 登记后再收：先到的协议要能找到会话

            return false;
        }

        /// <summary>
        /// Returns false for sid 0, null or empty data, or an unknown sid; otherwise it returns the
        /// session's result.
        /// </summary>
        public bool SendRawData(uint iSid, byte[] pData, int iSize, WitIpAddress pAddr = null)
        {
            if (iSid > 0 && pData != null && iSize > 0 && m_mSession.ContainsKey(iSid))
            {
                return m_mSession[iSid].SendRawData(pData, iSize, pAddr);
            }
            return false;
        }

        public bool SendProtocol(uint iSid, WitProtocol pProto, WitIpAddress pAddr = null)
        {
            if (iSid > 0 && pProto != null && m_mSession.ContainsKey(iSid))
            {
                return m_mSession[iSid].SendProtocol(pProto, pAddr);
            }
            return false;
        }

        public bool CloseSession(uint iSid)
        {
            return OnSessionClose(iSid);
        }

        /// <summary>
        /// Copies the keys on each pass because OnSessionClose removes the session from the
        /// dictionary being read.
        /// </summary>
        public bool CloseAllSession()
        {
            while (m_mSession.Count > 0)
            {
                List<uint> lSids = new List<uint>(m_mSession.Keys);
                WitDebug.Log("[SessionManager] Close Session " + lSids[0]);
                OnSessionClose(lSids[0]);
            }

            return true;
        }
        #endregion

        #region Private Function
        /// <summary>
        /// SERVER and PEER sessions use the server proxy and CLIENT sessions the client proxy. Any
        /// other type, such as NULL after Close, falls back to the server proxy.
        /// </summary>
        private WitNetworkProxy UsedProxy(WitSession session)
        {
            switch (session.SessionType)
            {
                case WitSessionType.SERVER:
                case WitSessionType.PEER:
                    return m_pServerNetworkProxy;
                case WitSessionType.CLIENT:
                    return m_pClientNetworkProxy;
            }

            return m_pServerNetworkProxy;
        }

        /// <summary>
        /// Null for a sid that is not registered.
        /// </summary>
        private WitNetworkProxy UsedProxy(uint sid)
        {
            if (!m_mSession.ContainsKey(sid))
                return null;

            return UsedProxy(m_mSession[sid]);
        }
        #endregion
    }
}
