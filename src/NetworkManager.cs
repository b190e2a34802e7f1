/*
 * Holds the process-wide networking state between the session layer and the game modules. Proxy
 * callbacks append EventUnits to a server list or a client list, each under its own mutex.
 * ProcessEvent drains both lists and offers each event to the registered modules in order until
 * one of them accepts it. Outgoing protocols go through SendProtocol, which either sends them
 * directly or, when useRemoteServer is set, encodes them and wraps them in a CommonProtocol. Close
 * resets the sessions, modules, queues and counters.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Threading;
using System;
using Melvolin;

public class NetworkManager
{
	/// <summary>
	/// ProcessEvent follows insertion order, so modules added earlier get first claim on each
	/// event.
	/// </summary>
	private List<INetworkModule>	m_vModule;
	
	private bool	m_bServer;
	private uint	m_iSid;
	private uint	m_iHostSid;
	private	string	serverIp;
	
	private uint	playerID;
	private bool	isHost;
	private bool	useRemoteServer;
	
	
	private Mutex	serverMutex;
	private List<EventUnit>	m_vServerProtoList;
	
	private Mutex	clientMutex;
	private List<EventUnit> m_vClientProtoList;

	
	/// <summary>
	/// Counts, per protocol type, the protocols sent through the wrapped remote-server path of
	/// SendProtocol; direct sends are not counted.
	/// </summary>
	public Dictionary<ushort, uint>			SendedProtocolCount;
	
	#region Constructor & Instance
	private NetworkManager()
	{
		Register.RegisterProtocol();
		m_vModule = new List<INetworkModule>();
		m_vClientProtoList = new List<EventUnit>();
		m_vServerProtoList = new List<EventUnit>();

		serverMutex = new Mutex();
		clientMutex = new Mutex();
		
		SendedProtocolCount = new Dictionary<ushort, uint>();
	}
	
	private static NetworkManager	m_pNetManager = null;
	public static NetworkManager Instance
	{
		get
		{
			// Created on first access; later calls return the same object.
			if (m_pNetManager == null)
				m_pNetManager = new NetworkManager();
			return m_pNetManager;
		}
	}
	#endregion
	
	#region Interface
	public bool	IsServer
	{
		get { return m_bServer; }
	}
	
	public uint	Sid
	{
		get { return m_iSid;}
		set{ m_iSid = value;}
	}
	
	public uint	HostToSelfSid
	{
		get{ return m_iHostSid;}
		set{m_iHostSid = value;}
	}
	public string ServerIP
    {
		get{ return serverIp;}
    }

	public uint PlayerID
	{
		get{ return playerID;}
		set{playerID = value;}
	}

	public bool IsHost
	{
		get{ return isHost;}
		set{isHost = value;}
	}


	public bool UseRemoteServer
	{
		get{ return useRemoteServer;}
		set{useRemoteServer = value;}
	}

	public List<EventUnit> ServerProtoList{get {return m_vServerProtoList;}}
	public List<EventUnit> ClientProtoList{get {return m_vClientProtoList;}}
	#endregion
	
	#region module management
	public void	AddModule(INetworkModule module)
	{
		foreach (INetworkModule m in m_vModule)
		{
			// Compared by reference, since == cannot be overloaded for an interface type; adding
			// the same instance twice does nothing.
			if (module == m)		// module already exist
				return;
		}
		
		
		m_vModule.Add(module);
	}
	
	public void	RemoveModule(INetworkModule module)
	{
		m_vModule.Remove(module);
	}
	#endregion
	
	#region Service method
	public bool	StartServer()
	{
		ServerProxy proxy = new ServerProxy();
		WitSessionManager.Instance.SetServerNetworkProxy(proxy);

		// Marked as server before the start result is known, so the flag stays true even if
		// StartServer returns false.
		m_bServer = true;
		return WitSessionManager.Instance.StartServer(new WitIpAddress("*", CsConst.HOST_PORT), 
															WitSocketType.TCP);
	}
	
	public bool	StartClient(string ip, int port = CsConst.HOST_PORT)
	{
		// Closing the previous session and zeroing Sid lets ClientProxy.OnSessionStart record the
		// new session, because it only writes Sid while Sid is 0.
		if (m_iSid != 0)
		{
			WitSessionManager.Instance.CloseSession(m_iSid);
			m_iSid = 0;
		}
		
		ClientProxy proxy = new ClientProxy();
		WitSessionManager.Instance.SetClientNetworkProxy(proxy);
		WitIpAddress	addr = new WitIpAddress(ip, port);
		serverIp = ip;
		
		return WitSessionManager.Instance.StartClient(addr, WitSocketType.TCP);
	}
	
	public bool	Close()
	{
		WitSessionManager.Instance.CloseAllSession();
		Debug.Log("[NetworkManager] Finish Close All Session");
		// Modules are dropped as well, so they must be added again before a later ProcessEvent can
		// dispatch anything.
		m_vModule.Clear();
		LockClientMutex();
		m_vClientProtoList.Clear();
		ReleaseClientMutex();
		LockServerMutex();
		m_vServerProtoList.Clear();
		ReleaseServerMutex();
		SendedProtocolCount.Clear();
		m_bServer = false;
		m_iSid = 0;
		return false;
	}
	
	public void	ProcessEvent()
	{
		LockServerMutex();
		// The list is copied and cleared while locked, then dispatched unlocked. Proxy callbacks
		// can therefore keep queueing while modules run, and anything they queue waits for the
		// next call.
		List<EventUnit> vServerProtoList = new List<EventUnit>(m_vServerProtoList);
		m_vServerProtoList.Clear();
		ReleaseServerMutex();
		
		LockClientMutex();
		List<EventUnit> vClientProtoList = new List<EventUnit>(m_vClientProtoList);
		m_vClientProtoList.Clear();
		ReleaseClientMutex();
		
		// Within one call, server events are dispatched before client events; an event that no
		// module accepts is only logged.
		foreach (EventUnit e in vServerProtoList)
		{
			bool bProcessed = false;
			foreach (INetworkModule m in m_vModule)
			{
				if (m.ServerProcessEvent(e))
				{
					bProcessed = true;
					break;
				}
			}
			
			if (!bProcessed)
			{
				// print the not processed protocol
				if (e.Protocol != null)
					Debug.LogWarning ("*** Not Processed Event:" + e.Type + "" 
						              + " ProtocolId: " + (ProtocolId)(e.Protocol.Type));
				else
					Debug.LogWarning ("*** Not Processed Event:" + e.Type);
			}
		}
		
		foreach (EventUnit e in vClientProtoList)
		{
			bool bProcessed = false;
			foreach (INetworkModule m in m_vModule)
			{
				if (m.ClientProcessEvent(e))
				{
					bProcessed = true;
					break;
				}
			}
			
			if (!bProcessed)
			{
				// print the not processed protocol
				if (e.Protocol != null)
				Debug.LogWarning ("*** Not Processed Event:" + e.Type + "" 
					              + " ProtocolId: " + (ProtocolId)(e.Protocol.Type));
				else
				Debug.LogWarning ("*** Not Processed Event:" + e.Type);
			}
		}
	}
	
	/// <summary>
	/// Sends the protocol.
	/// </summary>
	public bool	SendProtocol(WitProtocol pProto, uint iSid = 0)
	{
		// A zero sid means the session stored in m_iSid.
		if (iSid == 0)
			iSid = m_iSid;
	
		if(!useRemoteServer)
			return WitSessionManager.Instance.SendProtocol(iSid, pProto);
		
		// Remote path: the protocol is counted, encoded into a byte stream, and its bytes are
		// inserted into a CommonProtocol, which is sent on m_iSid.
		if(SendedProtocolCount.ContainsKey(pProto.Type))
			SendedProtocolCount[pProto.Type]++;
		else
			SendedProtocolCount.Add(pProto.Type, 1);
			
		WitOctetsStream  os = new WitOctetsStream();
		pProto.Encode(os);
			
		int iSize = (int)(os.Size);
			
		
		CommonProtocol cp = new CommonProtocol();
		cp.m_sProtocol.Insert(os.Pop(iSize), iSize, 0);
		
		return WitSessionManager.Instance.SendProtocol(m_iSid, cp);
	}
	
	/// <summary>
	/// Sends the protocol wrapped in a common protocol.
	/// </summary>
	public bool SendStdProtocol(WitProtocol pProto)
	{
			// Unlike SendProtocol, this method always wraps the protocol and does not update
			// SendedProtocolCount.
			Debug.Log("Send Common Protocol : " + (ProtocolId)(pProto.Type));
			WitOctetsStream  os = new WitOctetsStream();
			pProto.Encode(os);
			
			 CommonProtocol cp = new CommonProtocol();
			cp.m_sProtocol.Insert(os.Pop((int)(os.Size)), (int)(os.Size), 0);
			Debug.Log(cp.m_sProtocol.ToArray());
			return WitSessionManager.Instance.SendProtocol(m_iSid, cp);
	}
	
	public bool	BroadcastProtocol(WitProtocol pProto, List<uint>	vSid)
	{
		foreach (uint	iSid in vSid)
		{
			// Skips this side's own session; send results are ignored and the method returns true.
			if (iSid != m_iSid)
				WitSessionManager.Instance.SendProtocol(iSid, pProto);
		}
		
		return true;
	}
	#endregion
	
	#region Mutex
	public void	LockServerMutex()
	{
		// A System.Threading.Mutex is owned by the thread that acquires it, so each Lock must be
		// released on that same thread.
		serverMutex.WaitOne();
	}
	
	public void	ReleaseServerMutex()
	{
		serverMutex.ReleaseMutex();
	}
	
	public void	LockClientMutex()
	{
		clientMutex.WaitOne();
	}
	
	public void	ReleaseClientMutex()
	{
		clientMutex.ReleaseMutex();
	}
	#endregion		// mutex
	
	private static string DebugByteArray(byte[] data)
	{
		string buffer = string.Empty;
		foreach (byte b in data) 
		{
			// Each byte is written in lowercase hex without padding, followed by a space, so {10,
			// 255} gives "a ff ".
			buffer += b.ToString("x") + " ";
		}
		return buffer;
	}
	
}
