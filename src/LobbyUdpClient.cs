/*
 * Wraps a WitSession UDP server as a singleton and defers handling of its datagrams. UdpProxy
 * receives each protocol from the session and posts it, with its sender address, into a
 * mutex-guarded list. ProcessEvent, called repeatedly by the owner, swaps the list out and invokes
 * onUdpProtocol for each entry in arrival order. Init must run first, since SendProtocol and
 * BroadCastProtocol use the session directly.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Threading;
using System.Net.Sockets;
using System.Net;
using Melvolin;

internal class UdpEvent
{
	public WitIpAddress m_sAddr;
	public WitProtocol m_pProto;
	
	public UdpEvent(WitIpAddress sAddr, WitProtocol pProto)
	{
		m_sAddr = sAddr;
		m_pProto = pProto;
	}
}

internal class UdpProxy : WitSessionProxy
{
	public UdpProxy()
	{
	}
	
	public override bool OnStart() { return true; }
	public override bool OnClose() { return true; }
	/// <summary>
	/// Only queues the protocol; it is handled later, when ProcessEvent runs.
	/// </summary>
	public override bool OnProtocol(WitProtocol pProto, WitIpAddress sAddr) { 
		if (!LobbyUdpClient.Instance.PostProtocol(pProto, sAddr))
		{
			WitDebug.Log("Protocol Process Failed. ProtocolId: " + pProto.Type);
		}
		return true; 
	}


}

public class LobbyUdpClient
{
	public delegate void HandleUdpProtocol(WitProtocol pProto, WitIpAddress pAddr);

	//Initialization
	WitSession m_sSession;
	static LobbyUdpClient m_LobbyNetwork;

	public static LobbyUdpClient Instance
	{
		get 
		{ 
			if (m_LobbyNetwork == null)
			{
				m_LobbyNetwork = new LobbyUdpClient();
			}
			return m_LobbyNetwork;
		}
	}

	uint m_iSid;
	int m_iPort;
	public uint Sid
	{
		get { return m_iSid; }
		set { m_iSid = value; }
	}

	public bool Avaliable
	{
		get { return m_sSession != null; }
	}
	
	public bool Init(int iPort = CsConst.UDP_PORT)
	{
		eventListMutex = new Mutex();
		// A second Init while a session exists keeps that session and its port and returns true. A
		// failed start returns false and leaves m_iPort unchanged.
		if (m_sSession == null)
		{
			UdpProxy pProxy = new UdpProxy();
			m_sSession = new WitSession();

			if (m_sSession.StartUdpServer(iPort, pProxy))
			{
				Debug.Log("[UDP]Init Session: " + iPort);
			}
			else
			{
				Debug.Log("[UDP]Init Session Error: " + iPort);
				return false;
			}
			m_iPort = iPort;
		}
		else
		{
			Debug.Log("[UDP]Session Not Null. ");
		}
		
		return true;
	}

	public bool SendProtocol(WitProtocol pProto, WitIpAddress sAddr)
	{
		m_sSession.SendProtocol(pProto, sAddr);
		return true;
	}

	public bool BroadCastProtocol(WitProtocol pProto)
	{
		// The target is the GAME_SERVER_HOST environment variable when set, otherwise the IPv4
		// broadcast address, always on the port Init bound. Peers must therefore listen on the
		// same port.
		m_sSession.SendProtocol(pProto, new WitIpAddress(System.Environment.GetEnvironmentVariable("GAME_SERVER_HOST") ?? IPAddress.Broadcast.ToString(), m_iPort));
		return true;
	}
	
	//Moudule Event
	List<UdpEvent> m_vUdpEvents = new List<UdpEvent>();
	Mutex eventListMutex;
	
	public bool PostProtocol(WitProtocol pProto, WitIpAddress pAddr)
	{
		eventListMutex.WaitOne();
		m_vUdpEvents.Add(new UdpEvent(pAddr, pProto));
		eventListMutex.ReleaseMutex();
		return true;
	}

	public bool ProcessEvent()
	{
		eventListMutex.WaitOne();
		// Copies and clears under the lock, then dispatches outside it, so the lock is held only
		// briefly. Events posted during dispatch wait for the next call.
		List<UdpEvent> vUdpEvents = new List<UdpEvent>(m_vUdpEvents);
		m_vUdpEvents.Clear();
		eventListMutex.ReleaseMutex();

		foreach (UdpEvent curEvent in vUdpEvents)
		{
			if (onUdpProtocol != null)
				onUdpProtocol(curEvent.m_pProto, curEvent.m_sAddr);
		}

		return true;
	}

	public HandleUdpProtocol onUdpProtocol;

	public void Close()
	{
		// Clearing the field lets a later Init start a new session.
		if (m_sSession != null)
		{
			m_sSession.Close();
			m_sSession = null;
		}
	}
}
