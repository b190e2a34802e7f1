/*
 * Stands in for the internet game server (CsConst.INTERNET_SERVER_IP, port 8009), which can't be had:
 * a plain TCP server on 127.0.0.1 speaking the game's own Wit protocol classes. It keeps the players
 * and rooms: EnterGame/UploadPlayerInfo are answered with SyncAllRooms (and the player's id),
 * ReqCreateRoom/ReqJoinRoom/ReqUpdateRoom/ReqStartGame/ReqExitRoom/ReqEndGame change the rooms, the
 * lobby hears of added, changed and removed rooms, and in battle each CommonProtocol's message goes
 * on to the room's members named by its SendTarget. The room's creator sits in seat 0 and is its host.
 * By hand: dotnet run --project stubs/GameServer
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Melvolin;

public class GameServer : IDisposable
{
	class Player { public Socket Socket; public string Name; public PlayerInfo Info = new PlayerInfo(); public Room Room; }
	class Room { public RoomShortInfo Info; public Player[] Seats = new Player[CsConst.MAX_CONNECTION]; }

	readonly TcpListener listener = new TcpListener(IPAddress.Loopback, CsConst.INTERNET_SERVER_PORT);
	readonly List<Player> players = new List<Player>();
	readonly List<Room> rooms = new List<Room>();
	uint lastPlayer, lastRoom;

	public static void Main()
	{
		using (new GameServer())
		{
			Console.WriteLine("game server on 127.0.0.1:" + CsConst.INTERNET_SERVER_PORT);
			Thread.Sleep(Timeout.Infinite);
		}
	}

	public GameServer()
	{
		Register.RegisterProtocol();
		listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
		listener.Start();
		new Thread(() =>
		{
			try
			{
				while (true)
				{
					Player p = new Player { Socket = listener.AcceptSocket() };
					lock (players)
					{
						p.Info.m_iId = ++lastPlayer;
						players.Add(p);
					}
					new Thread(() => Read(p.Socket, proto => { lock (players) Handle(p, proto); }, () => { lock (players) { Leave(p); players.Remove(p); } })) { IsBackground = true }.Start();
				}
			}
			catch (Exception) { }   // stopped
		}) { IsBackground = true }.Start();
	}

	public void Dispose()
	{
		listener.Stop();
		lock (players)
			foreach (Player p in players)
				p.Socket.Close();
	}

	// the wire as the game's sessions frame it: each message as WitProtocol.Encode writes it
	public static void Read(Socket s, Action<WitProtocol> got, Action closed)
	{
		WitOctetsStream input = new WitOctetsStream();
		byte[] buffer = new byte[WitConst.SOCKET_BUFFER];
		try
		{
			for (int n; (n = s.Receive(buffer)) > 0; )
			{
				input.Insert(buffer, n, 0);
				for (WitProtocol proto; (proto = WitProtocolManager.Instance.Decode(input)) != null; )
					got(proto);
			}
		}
		catch (Exception) { }   // the connection is gone (or sent what no one can read)
		s.Close();
		closed();
	}

	public static void Send(Socket s, WitProtocol proto)
	{
		WitOctetsStream os = new WitOctetsStream();
		proto.Encode(os);
		Send(s, os.ToArray());
	}

	static void Send(Socket s, byte[] data)
	{
		try { s.Send(data); }
		catch (Exception) { }   // that one is leaving; its reader tidies up
	}

	// to everyone connected (the lobby's list; a room's members read their own room's changes)
	void Tell(WitProtocol proto)
	{
		foreach (Player p in players)
			Send(p.Socket, proto);
	}

	void Handle(Player p, WitProtocol proto)
	{
		Room r = p.Room;
		switch ((ProtocolId)proto.Type)
		{
			case ProtocolId.ENTER_GAME:
				p.Name = ((EnterGame)proto).m_sUserName;
				break;
			case ProtocolId.UPLOAD_PALYER_INFO:
				uint id = p.Info.m_iId;
				p.Info = ((UploadPlayerInfo)proto).m_sPlayerInfo;
				p.Info.m_iId = id;
				Send(p.Socket, new SyncAllRooms(id, rooms.ConvertAll(x => x.Info)));
				break;
			case ProtocolId.REQ_CREATE_ROOM:
				ReqCreateRoom create = (ReqCreateRoom)proto;
				r = new Room { Info = new RoomShortInfo(++lastRoom, p.Name, create.m_iMode, create.m_iMap, create.m_iLevel) };
				rooms.Add(r);
				Sit(p, r, 0);
				Send(p.Socket, new CreateRoomRe(r.Info));
				Tell(new LobbyAddRoom(r.Info));
				break;
			case ProtocolId.REQ_JOIN_ROOM:
				ReqJoinRoom join = (ReqJoinRoom)proto;
				r = rooms.Find(x => x.Info.m_iRoomId == join.m_iRoomId);
				int seat = r == null || r.Info.m_iState != 0 ? -1 : Array.IndexOf(r.Seats, null);
				if (seat < 0)
				{
					Send(p.Socket, new JoinRoomRe(0, r == null ? new RoomShortInfo(join.m_iRoomId) : r.Info));
					break;
				}
				Sit(p, r, seat);
				Send(p.Socket, new JoinRoomRe((byte)seat, r.Info));
				foreach (Player o in r.Seats)
					if (o != null && o != p)
					{
						Send(p.Socket, new SyncPlayerInfo(o.Info));
						Send(o.Socket, new SyncPlayerInfo(p.Info));
					}
				Tell(new LobbyUpdateRoom(r.Info));
				break;
			case ProtocolId.REQ_UPDATE_ROOM:
				ReqUpdateRoom update = (ReqUpdateRoom)proto;
				if (r == null)
					break;
				r.Info.m_iMode = update.m_iMode;
				r.Info.m_iMap = update.m_iMap;
				r.Info.m_iLevel = update.m_iLevel;
				Tell(new LobbyUpdateRoom(r.Info));
				break;
			case ProtocolId.REQ_START_GAME:
				if (r == null)
					break;
				r.Info.m_iState = 1;
				Tell(new LobbyUpdateRoom(r.Info));
				foreach (Player o in r.Seats)
					if (o != null)
						Send(o.Socket, new StartGameRe());
				break;
			case ProtocolId.REQ_EXIT_ROOM:
				Leave(p);
				break;
			case ProtocolId.REQ_END_GAME:
				if (r == null)
					break;
				foreach (Player o in r.Seats)
					if (o != null && o != p)
						Send(o.Socket, new EndGameRe());
				break;
			case ProtocolId.COMMON_PROTOCOL:
				// the battle message inside, as the sender encoded it; its header gives the SendTarget
				byte[] inner = ((CommonProtocol)proto).m_sProtocol.ToArray();
				WitOctetsStream os = new WitOctetsStream();
				os.Insert(inner, inner.Length, 0);
				WitProtocol battle = WitProtocolManager.Instance.Decode(os);
				if (r == null || battle == null)
					break;
				SendTarget target = (SendTarget)battle.TargetId;
				foreach (Player o in r.Seats)
					if (o != null && (target == SendTarget.All || target == SendTarget.Others && o != p || target == SendTarget.Host && o == r.Seats[0]))
						Send(o.Socket, inner);
				break;
		}
	}

	void Sit(Player p, Room r, int seat)
	{
		r.Seats[seat] = p;
		r.Info.m_iPlayer++;
		p.Room = r;
		p.Info.m_iSlot = seat;
	}

	// out of the room; the others hear who left; a room without its host or anyone closes
	void Leave(Player p)
	{
		Room r = p.Room;
		if (r == null)
			return;
		p.Room = null;
		r.Seats[p.Info.m_iSlot] = null;
		r.Info.m_iPlayer--;
		foreach (Player o in r.Seats)
			if (o != null)
				Send(o.Socket, new ExitRoomRe(p.Info.m_iId));
		if (p.Info.m_iSlot != 0 && r.Info.m_iPlayer > 0)
		{
			Tell(new LobbyUpdateRoom(r.Info));
			return;
		}
		rooms.Remove(r);
		foreach (Player o in r.Seats)
			if (o != null)
				o.Room = null;
		Tell(new LobbySubRoom(r.Info.m_iRoomId));
	}
}
