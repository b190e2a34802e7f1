/*
 * Wraps one network connection. It holds the session id, passes incoming protocols and connect or
 * disconnect changes to the two callbacks given at construction, and sends through the shared
 * session manager, either directly or wrapped in a common envelope.
 */
using Melvolin;
using System;
public class NetworkSession
{
    public uint Sid
    {
        get
        {
            return sid;
        }
    }

    public NetworkSession(HandleTcpProtocol onProtoDelegate, RobotClientHandleConnection onConnectionDelegate)
    {
        onProtocol += onProtoDelegate;
        handleConnectionDelegate += onConnectionDelegate;
    }

    public void SendProtocol(WitProtocol proto)
    {
        WitSessionManager.Instance.SendProtocol(Sid, proto, null);
    }

    public void SendStdProtocol(WitProtocol proto)
    {
        // Encodes proto into a fresh stream, then moves all Size bytes into the envelope's
        // m_sProtocol, so only the envelope goes on the wire.
        WitOctetsStream ostream = new WitOctetsStream();
        proto.Encode(ostream);
        uint len = ostream.Size;

        CommonProtocol sendPro = new CommonProtocol(null);
        sendPro.m_sProtocol.Insert(ostream.Pop((Int32)len), (int)len, 0);

        WitSessionManager.Instance.SendProtocol(Sid, sendPro, null);
    }

    public void HandleProtocol(WitProtocol proto)
    {
        onProtocol(Sid, proto);
    }

    /// <summary>
    /// Stores the id assigned on connect; until this runs, Sid is 0.
    /// </summary>
    public void HandleConnection(uint sid)
    {
        this.sid = sid;
        handleConnectionDelegate(true);
    }

    public void HandleDisconnection()
    {
        handleConnectionDelegate(false);
    }

    private uint sid;
    private HandleTcpProtocol onProtocol;
    private RobotClientHandleConnection handleConnectionDelegate;
}
