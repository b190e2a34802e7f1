/*
 * Session-layer callbacks for the server and client sides that pass events to NetworkManager.
 * Close, connect and protocol callbacks wrap their arguments in an EventUnit and append it to the
 * matching list under that list's mutex, where NetworkManager.ProcessEvent later dispatches it.
 * Session-start callbacks only record a session ID and queue nothing.
 */
using Melvolin;
public enum SessionEvent
{
	SESSION_STARTED,
	SESSION_CONNECT,
	SESSION_CLOSE,
	SESSION_PROTOCOL,
}

public class	EventUnit
{
	public SessionEvent	Type;
	public uint			Sid;
	/// <summary>
	/// Null for close and connect events, which carry no protocol.
	/// </summary>
	public WitProtocol	Protocol;
	
	public EventUnit(SessionEvent	eType, uint iSid, WitProtocol pProto = null)
	{
		Type = eType;
		Sid = iSid;
		Protocol = pProto;
	}
}


internal class ServerProxy: WitNetworkProxy
{	
	public override bool OnSessionStart(uint iSid, WitSessionType iSessionType, WitSocketType iSocketType, WitIpAddress pAddr)
	{
		// Each new server-side session overwrites HostToSelfSid, so it holds the most recent one.
		NetworkManager.Instance.HostToSelfSid = iSid;
		return true;
	}
	
	public override bool OnSessionClose(uint iSid)
	{
		NetworkManager.Instance.LockServerMutex();
		NetworkManager.Instance.ServerProtoList.Add(new EventUnit(SessionEvent.SESSION_CLOSE, iSid));
		NetworkManager.Instance.ReleaseServerMutex();
		return true;
	}
	
	public override bool OnSessionProtocol(uint iSid, WitProtocol	pProto, WitIpAddress pAddr)
	{
		NetworkManager.Instance.LockServerMutex();
		NetworkManager.Instance.ServerProtoList.Add(new EventUnit(SessionEvent.SESSION_PROTOCOL, iSid, pProto));
		NetworkManager.Instance.ReleaseServerMutex();
		return true;
	}
}


internal class ClientProxy : WitNetworkProxy
{
	public override bool OnSessionStart(uint iSid, WitSessionType iSessionType, WitSocketType iSocketType, WitIpAddress pAddr)
	{
		// Only the first session after Sid is zeroed gets recorded; later starts leave it
		// unchanged until StartClient or Close resets it.
		if (NetworkManager.Instance.Sid == 0)
		{
			NetworkManager.Instance.Sid = iSid;
		}
		
		return true;
	}
	
	public override bool OnSessionClose(uint iSid)
	{
		NetworkManager.Instance.LockClientMutex();
		NetworkManager.Instance.ClientProtoList.Add(new EventUnit(SessionEvent.SESSION_CLOSE, iSid));
		NetworkManager.Instance.ReleaseClientMutex();
		return true;
	}
	
	public override bool OnSessionConnect(uint iSid)
	{
		NetworkManager.Instance.LockClientMutex();
		NetworkManager.Instance.ClientProtoList.Add(new EventUnit(SessionEvent.SESSION_CONNECT, iSid));
		NetworkManager.Instance.ReleaseClientMutex();
		return true;
	}
	
	public override bool OnSessionProtocol(uint iSid, WitProtocol pProto, WitIpAddress pAddr)
	{
		NetworkManager.Instance.LockClientMutex();
		NetworkManager.Instance.ClientProtoList.Add(new EventUnit(SessionEvent.SESSION_PROTOCOL, iSid, pProto));
		NetworkManager.Instance.ReleaseClientMutex();
		return true;
	}
}
