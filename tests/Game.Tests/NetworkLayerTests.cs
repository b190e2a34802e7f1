// The Melvolin socket and protocol layer over 127.0.0.1, as NetworkManager and the
// LAN lobby's WitSession use it.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Melvolin;
using UnityEngine;
using Xunit;

/// <summary>
/// xUnit runs the tests of one collection one after another, which matters because these tests
/// share the NetworkManager and WitSessionManager singletons.
/// </summary>
[Collection("Network")]
public class NetworkLayerTests
{
	/// <summary>
	/// A network module that records every event NetworkManager dispatches to it, keeping
	/// server-side and client-side events apart, and claims each event by returning true.
	/// </summary>
	class Recorder : INetworkModule
	{
		/// <summary>
		/// WaitFor removes each matching event as it returns it, so an event is consumed once and a
		/// later wait for the same type finds the next one.
		/// </summary>
		public readonly List<EventUnit> Server = new List<EventUnit>(), Client = new List<EventUnit>();
		public void Init() {}
		public bool ClientProcessEvent(EventUnit e) { Client.Add(e); return true; }
		public bool ServerProcessEvent(EventUnit e) { Server.Add(e); return true; }
	}

	/// <summary>
	/// A session proxy that puts each decoded protocol on a blocking queue, so the test thread can
	/// wait for it with a timeout instead of polling.
	/// </summary>
	class UdpCatcher : WitSessionProxy
	{
		public readonly BlockingCollection<WitProtocol> Got = new BlockingCollection<WitProtocol>();
		/// <summary>
		/// Overwritten on every datagram, so it holds the latest sender's address, which a reply
		/// can be sent back to.
		/// </summary>
		public WitIpAddress From;
		/// <summary>
		/// Exposes m_iSid so the test can address this client session through
		/// WitSessionManager.SendProtocol.
		/// </summary>
		public uint Sid { get { return m_iSid; } }
		public override bool OnProtocol(WitProtocol pProto, WitIpAddress sAddr) { From = sAddr; Got.Add(pProto); return true; }
	}

	// pumps NetworkManager's events (as the modules' Update does) until one of that type comes
	static EventUnit WaitFor(List<EventUnit> events, SessionEvent type)
	{
		// Polls every 10 ms for at most five seconds; List.Find returns the earliest match, so
		// protocols of one type come back in the order they were recorded.
		for (DateTime end = DateTime.Now.AddSeconds(5); DateTime.Now < end; Thread.Sleep(10))
		{
			// Events are only handed to the modules here, so without this call the lists would
			// never fill.
			NetworkManager.Instance.ProcessEvent();
			EventUnit e = events.Find(u => u.Type == type);
			if (e != null) { events.Remove(e); return e; }
		}
		// The message carries the awaited event type, which tells a failing test which step never
		// happened.
		throw new TimeoutException(type.ToString());
	}

	static int FreePort(SocketType type, ProtocolType protocol)
	{
		using (Socket s = new Socket(AddressFamily.InterNetwork, type, protocol))
		{
			// Port 0 makes the system choose an unused port; the socket is closed on return and
			// the port number is passed to the code under test.
			s.Bind(new IPEndPoint(IPAddress.Loopback, 0));
			return ((IPEndPoint)s.LocalEndPoint).Port;
		}
	}

	[Fact]
	public void TcpServerAndClientExchangeProtocolsAndReportConnectAndClose()
	{
		NetworkManager net = NetworkManager.Instance;
		Recorder rec = new Recorder();
		net.AddModule(rec);
		try
		{
			// Server and client run on the same manager, so one Recorder sees both sides of the
			// connection.
			Assert.True(net.StartServer());
			Assert.True(net.StartClient("127.0.0.1"));
			// The client-side connect event carries the client's own session id, which net.Sid
			// holds.
			Assert.Equal(net.Sid, WaitFor(rec.Client, SessionEvent.SESSION_CONNECT).Sid);

			// The arguments map in order onto the fields checked below: id 7, slot 2, name, level
			// 15, character 3, gun 1001, gun grade 4 and the innate list.
			net.SendProtocol(new UploadPlayerInfo(new PlayerInfo(7, 2, "玩家一", 15, 3, 1001, 4, new List<int> { 1, 0, 300 })));
			EventUnit up = WaitFor(rec.Server, SessionEvent.SESSION_PROTOCOL);
			PlayerInfo p = Assert.IsType<UploadPlayerInfo>(up.Protocol).m_sPlayerInfo;
			Assert.Equal((7u, 2, "玩家一", 15, 3, 1001, 4), (p.m_iId, p.m_iSlot, p.m_sName, p.m_iLevel, p.m_iCharID, p.m_iGunID, p.m_iGunGrade));
			Assert.Equal(new List<int> { 1, 0, 300 }, p.m_vInnate);

			// The server-side session of this client; replies must be addressed to it.
			uint peer = up.Sid;
			// Room id 70000 needs more than 16 bits and map 513 more than 8, so a field encoded
			// too narrow would not read back the same.
			net.SendProtocol(new SyncAllRooms(9, new List<RoomShortInfo> { new RoomShortInfo(70000, "room A", 2, 513, 3, 4, 1) }), peer);
			// The negative type id and the negative and fractional coordinates check that sign and
			// floats survive encoding.
			net.SendProtocol(new SpawnZombieProto(10, 0, 1200, -5, new WitVector3(1.25f, -3.5f, 100f)), peer);
			SyncAllRooms rooms = Assert.IsType<SyncAllRooms>(WaitFor(rec.Client, SessionEvent.SESSION_PROTOCOL).Protocol);
			RoomShortInfo r = Assert.Single(rooms.m_sRoomInfo);
			Assert.Equal((9u, 70000u, "room A", (byte)2, (ushort)513, (byte)3, (byte)4, (byte)1),
				(rooms.m_iUserId, r.m_iRoomId, r.m_sRoomName, r.m_iMode, r.m_iMap, r.m_iLevel, r.m_iPlayer, r.m_iState));
			// Sent after SyncAllRooms and expected after it, so the two protocols must arrive in
			// send order.
			SpawnZombieProto z = Assert.IsType<SpawnZombieProto>(WaitFor(rec.Client, SessionEvent.SESSION_PROTOCOL).Protocol);
			Assert.Equal((1200u, -5, 1.25f, -3.5f, 100f), (z.m_iZombieViewID, z.m_iZombieTypeID, z.m_sPosition.m_fX, z.m_sPosition.m_fY, z.m_sPosition.m_fZ));

			uint client = net.Sid;
			// Closing one end must report SESSION_CLOSE on both sides, each with its own session
			// id.
			Assert.True(WitSessionManager.Instance.CloseSession(client));
			Assert.Equal(client, WaitFor(rec.Client, SessionEvent.SESSION_CLOSE).Sid);
			Assert.Equal(peer, WaitFor(rec.Server, SessionEvent.SESSION_CLOSE).Sid);
		}
		finally
		{
			// Runs even when an assert fails, so the next test in the collection starts without
			// open sockets.
			net.Close();
		}
	}

	[Fact]
	public void UdpSessionSendsAndReceivesAProtocol()
	{
		// Protocol types must be registered before a received frame can be decoded into its class.
		Register.RegisterProtocol();
		int port = FreePort(SocketType.Dgram, ProtocolType.Udp);
		WitSession sender = new WitSession(), receiver = new WitSession();
		UdpCatcher got = new UdpCatcher();
		Assert.True(receiver.StartUdpServer(port, got));
		// The sender gets no proxy; it only sends.
		Assert.True(sender.StartUdpServer(FreePort(SocketType.Dgram, ProtocolType.Udp)));
		try
		{
			sender.SendProtocol(new CreateRoom(new RoomInfo("主机", 1, 300, 2, 1, 0)), new WitIpAddress("127.0.0.1", port));
			// Waits at most 5000 ms for the decoded protocol.
			Assert.True(got.Got.TryTake(out WitProtocol proto, 5000));
			RoomInfo room = Assert.IsType<CreateRoom>(proto).m_sRoom;
			Assert.Equal(("主机", (byte)1, (ushort)300, (byte)2, (byte)1, (byte)0), (room.m_sRoomName, room.m_iMode, room.m_iMap, room.m_iLevel, room.m_iPlayer, room.m_iState));
		}
		finally
		{
			sender.Close();
			receiver.Close();
		}
	}

	// a UDP client session (WitSessionManager.StartClient) sends to a UDP server session and reads its reply
	[Fact]
	public void UdpClientSessionReadsTheServersReply()
	{
		Register.RegisterProtocol();
		int port = FreePort(SocketType.Dgram, ProtocolType.Udp);
		WitSession server = new WitSession();
		UdpCatcher atServer = new UdpCatcher(), atClient = new UdpCatcher();
		Assert.True(server.StartUdpServer(port, atServer));
		WitIpAddress to = new WitIpAddress("127.0.0.1", port);
		try
		{
			Assert.True(WitSessionManager.Instance.StartClient(to, WitSocketType.UDP, atClient));
			Assert.True(WitSessionManager.Instance.SendProtocol(atClient.Sid, new RespondIpRequest("10.0.0.1"), to));
			Assert.True(atServer.Got.TryTake(out WitProtocol proto, 5000));
			// Replies to the address the client's datagram came from, so the answer reaches the
			// client session's own socket.
			server.SendProtocol(new RespondIpRequest("10.0.0.2"), atServer.From);
			Assert.True(atClient.Got.TryTake(out proto, 5000));
			Assert.Equal("10.0.0.2", Assert.IsType<RespondIpRequest>(proto).m_strIP);
		}
		finally
		{
			server.Close();
			NetworkManager.Instance.Close();
		}
	}

	[Fact]
	public void FramesWithWrongChecksumOrUnknownTypeAreRefused()
	{
		Register.RegisterProtocol();
		bool crcLogged = false;
		// The |= keeps the flag true once the checksum message has been logged.
		Action<string> onLog = line => crcLogged |= line == "Protocol Crc Inconformity.";
		StandIn.Logged += onLog;
		int port = FreePort(SocketType.Dgram, ProtocolType.Udp);
		WitSession sender = new WitSession(), receiver = new WitSession();
		UdpCatcher got = new UdpCatcher();
		receiver.StartUdpServer(port, got);
		sender.StartUdpServer(FreePort(SocketType.Dgram, ProtocolType.Udp));
		try
		{
			WitOctetsStream os = new WitOctetsStream();
			new RespondIpRequest("10.0.0.7").Encode(os);
			byte[] frame = os.ToArray();
			// The frame stays well formed and only its checksum no longer matches, so any refusal
			// must come from the checksum check.
			frame[frame.Length - 1] ^= 0x01;	// "10.0.0.6": still readable, but not what the crc covers
			WitIpAddress to = new WitIpAddress("127.0.0.1", port);
			sender.SendRawData(frame, frame.Length, to);
			// Gives the bad frame time to be handled first; only then does the empty queue at the
			// check below prove it was dropped.
			Thread.Sleep(200);
			sender.SendProtocol(new RespondIpRequest("10.0.0.8"), to);

			Assert.True(got.Got.TryTake(out WitProtocol proto, 5000));
			Assert.Equal("10.0.0.8", Assert.IsType<RespondIpRequest>(proto).m_strIP);
			Assert.Equal(0, got.Got.Count);
			Assert.True(crcLogged);

			// a frame of a type nobody registered, then a known one in the same datagram: the first is skipped
			frame[0] = 0xFF; frame[1] = 0xFF;
			os = new WitOctetsStream();
			new RespondIpRequest("10.0.0.9").Encode(os);
			// AvailableSize is the encoded length of the second frame, so the buffer holds both
			// frames back to back in one datagram.
			byte[] two = new byte[frame.Length + os.AvailableSize];
			frame.CopyTo(two, 0);
			os.ToArray().CopyTo(two, frame.Length);
			sender.SendRawData(two, two.Length, to);
			Assert.True(got.Got.TryTake(out proto, 5000));
			Assert.Equal("10.0.0.9", Assert.IsType<RespondIpRequest>(proto).m_strIP);
		}
		finally
		{
			StandIn.Logged -= onLog;
			sender.Close();
			receiver.Close();
		}
	}

	// the non-blocking WitSocket on its own, called without state args: it accepts and connects, and a send
	// of part of a buffer delivers only that part to a receive
	[Fact]
	public void SocketAcceptsConnectsSendsAndReceivesWithoutStateArgs()
	{
		WitIpAddress addr = new WitIpAddress("127.0.0.1", FreePort(SocketType.Stream, ProtocolType.Tcp));
		BlockingCollection<WitSocket> accepted = new BlockingCollection<WitSocket>();
		BlockingCollection<bool> connected = new BlockingCollection<bool>();
		BlockingCollection<byte[]> received = new BlockingCollection<byte[]>();
		WitSocket listener = new WitSocket(), client = new WitSocket();
		listener.AcceptCB = (s, a) => { accepted.Add(s); return true; };
		client.ConnectCB = a => { connected.Add(a.Success); return true; };
		try
		{
			Assert.True(listener.InitTcpServer(addr));
			// Accepting is started before the client connects, so the incoming connection is
			// picked up.
			listener.Accept();
			client.InitTcpClient(addr);
			client.Connect(addr);
			Assert.True(connected.TryTake(out bool success, 5000) && success);
			Assert.True(accepted.TryTake(out WitSocket peer, 5000));
			// The accepted socket has to be set up as a peer before it can receive.
			peer.InitTcpPeer();
			peer.ReceiveCB = (n, buffer, ep, a) => { received.Add(new ArraySegment<byte>(buffer, 0, n).ToArray()); return true; };
			peer.Receive(new byte[64], 64);
			// Only the first 3 of the 5 bytes are sent, so the receive callback gets exactly {1,
			// 2, 3}.
			client.Send(new byte[] { 1, 2, 3, 4, 5 }, 3);
			Assert.True(received.TryTake(out byte[] got, 5000));
			Assert.Equal(new byte[] { 1, 2, 3 }, got);
			peer.Close();
		}
		finally
		{
			client.Close();
			listener.Close();
		}
	}

	[Fact]
	public void ConnectWhereNothingListensReportsTheClose()
	{
		NetworkManager net = NetworkManager.Instance;
		Recorder rec = new Recorder();
		net.AddModule(rec);
		try
		{
			// The port was just freed and nothing listens on it, so the connect fails and is
			// reported as SESSION_CLOSE for the client's id.
			Assert.True(net.StartClient("127.0.0.1", FreePort(SocketType.Stream, ProtocolType.Tcp)));
			Assert.Equal(net.Sid, WaitFor(rec.Client, SessionEvent.SESSION_CLOSE).Sid);
			// Once the session is closed, sending returns false.
			Assert.False(net.SendProtocol(new ReqStartGame(1, 2)));
		}
		finally
		{
			net.Close();
		}
	}
}
