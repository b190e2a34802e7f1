/*
 * Per-session hook object whose hooks all return true by default; subclasses override the ones
 * they need. WitSession calls Init with its sid, then calls the hooks: OnStart after Init,
 * OnDecode before decoding buffered input, OnProtocol for each decoded protocol, OnAccept on TCP
 * accepts and OnClose when closing.
 */
using UnityEngine;

namespace Melvolin
{
    public abstract class WitSessionProxy
    {
        protected uint m_iSid;
        protected WitSessionProxy()
        {

        }

        public bool Init(uint iSid)
        {
            m_iSid = iSid;

            return (m_iSid > 0);
        }

        public virtual bool OnAccept(WitSocket sSocket, WitIpAddress sAddr)
        {
            return true;
        }

        public virtual bool OnStart()
        {
            return true;
        }

        public virtual bool OnRead()
        {
            return true;
        }

        public virtual bool OnDecode(WitOctetsStream pOS)
        {
            return true;
        }

        public virtual bool OnProtocol(WitProtocol pProto, WitIpAddress sAddr)
        {
            return true;
        }

        public virtual bool OnClose()
        {
            return true;
        }
    }
}
