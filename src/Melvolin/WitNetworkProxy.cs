/*
 * Declares four session event hooks for subclasses to override: start, close, connect and received
 * message. Each default body ignores its arguments and returns false.
 */
namespace Melvolin
{
    // network event process functions
    public abstract class WitNetworkProxy
    {
        public virtual bool OnSessionStart(uint iSid, WitSessionType iSessionType, WitSocketType iSocketType, WitIpAddress pAddr) { return false; }
        public virtual bool OnSessionClose(uint iSid) { return false; }
        public virtual bool OnSessionConnect(uint iSid) { return false; }
        public virtual bool OnSessionProtocol(uint iSid, WitProtocol pProto, WitIpAddress pAddr) { return false; }
    }
}
