// The LAN game over 127.0.0.1. One process holds one engine and one UDP port 9696 (the
// socket allows no second bind), so the other devices are the game's own network classes driven by
// the test: a WitSession on another UDP port for a lobby elsewhere, a WitSession TCP client for a
// player joining, and the session manager's server side for a host elsewhere.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Assets.Scripts.Logic;
using Melvolin;
using UnityEngine;
using Xunit;

[Collection("Network")]
public class LanTests : Play
{
	// another device's socket: records what it gets, sends as that device would
	class Device : WitSessionProxy
	{
		public readonly BlockingCollection<WitProtocol> Got = new BlockingCollection<WitProtocol>();
		public WitSession Session = new WitSession();
		public volatile bool Closed;
		public override bool OnProtocol(WitProtocol pProto, WitIpAddress sAddr) { Got.Add(pProto); return true; }

		// the next message of that type (others on the way are dropped)
		public T Next<T>() where T : WitProtocol
		{
			for (DateTime end = DateTime.Now.AddSeconds(5); DateTime.Now < end; )
			{
				StandIn.Frame();
				if (Got.TryTake(out WitProtocol p, 10) && p is T t)
					return t;
			}
			throw new TimeoutException(typeof(T).Name + "\n" + string.Join("\n", StandIn.Log));
		}
	}

	// a lobby on another UDP port of this machine
	static Device Udp()
	{
		Device d = new Device();
		int port;
		using (Socket s = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp))
		{
			s.Bind(new IPEndPoint(IPAddress.Loopback, 0));
			port = ((IPEndPoint)s.LocalEndPoint).Port;
		}
		d.Session.StartUdpServer(port, d);
		return d;
	}

	// a player on another device: connects to the host's port 9697 and asks to enter
	static Device Join(string name, int charID = 2, int gunID = 11)
	{
		Device d = new Device();
		WitIpAddress host = new WitIpAddress("127.0.0.1", CsConst.HOST_PORT);
		WitSocket sock = new WitSocket();
		sock.ReceiveCB = (n, data, from, args) => { d.Closed |= n == 0; return d.Session.OnSessionRead(n, data, from, args); };
		bool connected = false;
		sock.ConnectCB = a => { d.Session.StartRecieve(); return connected = true; };
		sock.InitTcpClient(host);
		d.Session.Init(sock, host, WitSessionType.CLIENT, d);
		d.Session.State = SessionState.STATE_ACTIVATED;
		Until(() => connected);
		d.Session.SendProtocol(new EnterRoomRequire(new PlayerInfo(0, 0, name, 5, charID, gunID, 1, new List<int> { 1, 1, 1, 1, 1, 1 })));
		return d;
	}

	// a host on another device: the session manager's server side on 9697, with its own proxy
	class Host : WitNetworkProxy
	{
		public readonly BlockingCollection<(uint, WitProtocol)> Got = new BlockingCollection<(uint, WitProtocol)>();
		public override bool OnSessionProtocol(uint iSid, WitProtocol pProto, WitIpAddress pAddr) { Got.Add((iSid, pProto)); return true; }

		public Host()
		{
			WitSessionManager.Instance.SetServerNetworkProxy(this);
			WitSessionManager.Instance.StartServer(new WitIpAddress("*", CsConst.HOST_PORT), WitSocketType.TCP);
		}

		public (uint, T) Next<T>() where T : WitProtocol
		{
			for (DateTime end = DateTime.Now.AddSeconds(5); DateTime.Now < end; )
			{
				StandIn.Frame();
				if (Got.TryTake(out (uint sid, WitProtocol p) e, 10) && e.p is T t)
					return (e.sid, t);
			}
			throw new TimeoutException(typeof(T).Name + "\n" + string.Join("\n", StandIn.Log));
		}

		public void Send(uint sid, params WitProtocol[] all)
		{
			foreach (WitProtocol p in all)
				WitSessionManager.Instance.SendProtocol(sid, p);
		}
	}

	static PlayerInfo Player(uint id, int slot, string name) { return new PlayerInfo(id, slot, name, 5, 1, 1, 1, new List<int> { 1, 1, 1, 1, 1, 1 }); }

	static readonly WitIpAddress Lan = new WitIpAddress("127.0.0.1", CsConst.UDP_PORT);

	static GameObject Ctrl { get { return GameObject.Find("LobbySceneController"); } }
	static LobbyDataController LobbyData { get { return Ctrl == null ? null : Ctrl.GetComponent<LobbyDataController>(); } }
	static RoomDataController Room { get { return Ctrl.GetComponent<RoomDataController>(); } }

	static string Lobby(string key) { return StaticGameScripts.GetSceneScript("Lobby").GetScript(key); }

	static string Shown(string path)
	{
		GameObject g = GameObject.Find(path);
		return g == null ? null : g.GetComponent<UILabel>().text;
	}

	// frames in real time (the sockets answer on their own threads); the log on a timeout
	static void Until(Func<bool> done, float seconds = 5)
	{
		for (DateTime end = DateTime.Now.AddSeconds(seconds); !done(); System.Threading.Thread.Sleep(5))
		{
			if (DateTime.Now > end)
				throw new TimeoutException(string.Join("\n", StandIn.Log));
			StandIn.Frame();
		}
	}

	// the menus' part: WLAN chosen, the name given, a hero chosen, Start -> the Lobby
	void EnterLobby(string name)
	{
		MenusToLobby("WlanBtn", name);
		Until(() => LobbyData != null && LobbyData.LocalIP != null);
	}

	// the engine log's exceptions, but for the one the socket layer logs when the host stops listening
	// (its pending accept is cancelled; see the report)
	static string Faults()
	{
		return string.Join("\n", Array.FindAll(Errors().Split("\nException"), e => !e.Contains("WitSocket.AcceptCallback")));
	}

	public override void Dispose()
	{
		base.Dispose();
		NetworkManager.Instance.Close();
		LobbyUdpClient.Instance.Close();
		MultiPlayerGameModule.Instance.Clear();
	}

	[Fact]
	public void LobbyListsTheRoomsHostsAnnounceAndKeepsThemCurrent()
	{
		EnterLobby("路人");
		Assert.Equal("127.0.0.1", LobbyData.LocalIP);
		Device host = Udp();
		try
		{
			host.Session.SendProtocol(new RequestRoomRe(new RoomInfo("老王", 0, 0, 1, 2, 0)), Lan);
			Until(() => Shown("RoomList/127.0.0.1/RoomName") == "老王");
			Assert.Equal("2/4", Shown("RoomList/127.0.0.1/Player"));
			Assert.Equal(Lobby("Defend"), Shown("RoomList/127.0.0.1/Type"));

			host.Session.SendProtocol(new RoomSync(3, 0, 1, 0, 0), Lan);
			Until(() => Shown("RoomList/127.0.0.1/Player") == "3/4");
			Assert.Equal(Lobby("KillBoss"), Shown("RoomList/127.0.0.1/Type"));

			host.Session.SendProtocol(new CloseRoom(), Lan);
			Until(() => GameObject.Find("RoomList/127.0.0.1") == null);
			Assert.Null(LobbyData.GetRoomData("127.0.0.1"));
		}
		finally
		{
			host.Session.Close();
		}
		Assert.True(Faults() == "", Faults());
	}

	[Fact]
	public void HostedRoomTakesPlayersUntilFullSyncsSettingsAndCloses()
	{
		EnterLobby("房主");
		Assert.True(StandIn.Click("btnCreateRoom"));
		Until(() => GameObject.Find("RoomPanel") != null);
		Assert.Null(GameObject.Find("LobbyPanel"));
		Assert.Equal("房主", Shown("RoomPanel/RoomName"));
		Assert.Equal("房主", Shown("PlayerName0"));
		Assert.True(NetworkManager.Instance.IsHost);

		Device lobby = Udp();
		List<Device> players = new List<Device>();
		try
		{
			// its own broadcast makes the room its own: it answers who asks for rooms
			Until(() => LobbyData.MyRoom != null);
			lobby.Session.SendProtocol(new RequestRoom(), Lan);
			Assert.Equal("房主", lobby.Next<RequestRoomRe>().m_sRoom.m_sRoomName);

			Device a = Join("甲");
			players.Add(a);
			EnterRoomRespond inA = a.Next<EnterRoomRespond>();
			Assert.Equal(1, inA.m_iSlot);
			PlayerEnterRoom hostSeen = a.Next<PlayerEnterRoom>();
			Assert.Equal(("房主", 0), (hostSeen.m_sPlayer.m_sName, hostSeen.m_sPlayer.m_iSlot));
			Assert.Equal(2, a.Next<RoomSync>().m_iPlayerCount);
			Until(() => Shown("PlayerName1") == "甲");

			Device b = Join("乙");
			players.Add(b);
			EnterRoomRespond inB = b.Next<EnterRoomRespond>();
			players.Add(Join("丙"));
			Until(() => Room.IsFull);
			Assert.Equal("乙", a.Next<PlayerEnterRoom>().m_sPlayer.m_sName);
			Assert.Equal("丙", a.Next<PlayerEnterRoom>().m_sPlayer.m_sName);
			Device late = Join("丁");
			players.Add(late);
			Assert.Equal(-1, late.Next<EnterRoomRespond>().m_iSlot);
			Assert.Equal(4, Room.RoomPlayerManager.CurrentPlayerNum);

			// one leaves: the others are told, the seat is free again
			b.Session.Close();
			Assert.Equal(inB.m_iId, a.Next<PlayerLeaveRoom>().m_iId);
			Assert.Equal(3, a.Next<RoomSync>().m_iPlayerCount);
			Until(() => !Room.IsFull);
			Assert.Equal("", Shown("PlayerName" + inB.m_iSlot));

			// the host changes the mode and applies it
			Assert.True(StandIn.Click("MapInfo/Mode/btnRight"));
			Assert.True(StandIn.Click("Modify"));
			RoomSync sync = a.Next<RoomSync>();
			Assert.Equal(1, sync.m_iMode);
			Assert.Equal(Lobby("KillBoss"), Shown("MapInfo/Mode/Value"));

			// closing the room drops the players
			Assert.True(StandIn.Click("btnBack"));
			Until(() => GameObject.Find("LobbyPanel") != null && a.Closed);
			Assert.Equal("Lobby", Application.loadedLevelName);
		}
		finally
		{
			lobby.Session.Close();
			players.ForEach(p => p.Session.Close());
		}
		Assert.True(Faults() == "", Faults());
	}

	[Fact]
	public void JoiningARoomShowsTheOthersFollowsTheHostAndLeavesWhenItCloses()
	{
		EnterLobby("客人");
		Device lobby = Udp();
		Host host = new Host();
		try
		{
			lobby.Session.SendProtocol(new CreateRoom(new RoomInfo("老王", 0, 0, 0, 2, 0)), Lan);
			Until(() => GameObject.Find("RoomList/127.0.0.1") != null);

			// a full room refuses: the player stays in the lobby
			Assert.True(StandIn.Click("127.0.0.1"));
			(uint sid, EnterRoomRequire ask) = host.Next<EnterRoomRequire>();
			Assert.Equal("客人", ask.m_sPlayer.m_sName);
			host.Send(sid, new EnterRoomRespond(sid, -1));
			Until(() => NetworkManager.Instance.Sid == 0);
			Assert.NotNull(GameObject.Find("LobbyPanel"));

			host = new Host();	// one session manager in this process: the player's Close closed the host's too
			Assert.True(StandIn.Click("127.0.0.1"));
			sid = host.Next<EnterRoomRequire>().Item1;
			host.Send(sid, new EnterRoomRespond(sid, 2), new PlayerEnterRoom(Player(0, 0, "老王")), new PlayerEnterRoom(Player(sid - 1, 1, "小李")), new RoomSync(3, 0, 1, 0, 0));
			Until(() => Shown("PlayerName1") == "小李" && Shown("MapInfo/Mode/Value") == Lobby("KillBoss"));
			Assert.Equal(("老王", "老王", "客人"), (Shown("RoomPanel/RoomName"), Shown("PlayerName0"), Shown("PlayerName2")));
			Assert.Null(GameObject.Find("Modify"));	// only the host changes the settings
			Assert.Equal(sid, Room.RoomPlayerManager.MyPlayer.internetUID);

			host.Send(sid, new PlayerLeaveRoom(sid - 1));
			Until(() => Shown("PlayerName1") == "");

			// the host closes the room
			WitSessionManager.Instance.CloseSession(sid);
			Until(() => GameObject.Find("LobbyPanel") != null);
			Assert.Null(GameObject.Find("RoomPanel"));
		}
		finally
		{
			lobby.Session.Close();
			NetworkManager.Instance.Close();
		}
		Assert.True(Faults() == "", Faults());
	}

	static string Mesh(string path) { return GameObject.Find(path).GetComponent<TextMesh>().text; }

	// the host plays the battle with a player to its end: every wave killed (won), or the turret lost
	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void HostPlaysTheBattleWithAPlayerToItsEndAndBothComeBackToTheLobby(bool won)
	{
		EnterLobby("房主");
		Assert.True(StandIn.Click("btnCreateRoom"));
		Device a = Join("甲");
		try
		{
			uint sidA = a.Next<EnterRoomRespond>().m_iId;
			Until(() => Shown("PlayerName1") == "甲");
			Assert.True(StandIn.Click("BottomBtn"));
			a.Next<EnterGameScene>();

			// loadingPageMulti loads the map's battle scene; the host waits for every player's FinishLoading
			MultiSceneManager battle = null;
			Until(() => (battle = GameObject.Find("BattleSceneManager")?.GetComponent<MultiSceneManager>()) != null && battle.playerManager != null);
			Assert.Equal("scene_1", GlobalPlayerInfo.Instance.nextLevelName);
			MultiPlayerData me = battle.playerManager.MyPlayer, other = battle.playerManager.GetPlayerBySID(sidA);
			Assert.NotNull(me.charModel.GetComponent<ServerPlayerController>());
			Assert.NotNull(me.charModel.GetComponent<LocalPlayerImp>());
			Assert.NotNull(other.charModel.GetComponent<ServerPlayerController>());
			Assert.NotNull(other.charModel.GetComponent<RemotePlayerImp>());
			a.Session.SendProtocol(new FinishLoading(WNetworkViewBase.sceneLoaderViewID, (byte)SendTarget.Host, sidA));
			Assert.Equal("DefendTurret", a.Next<SetSceneItemID>().m_sItemName);
			a.Next<StartBattle>();

			// the host spawns the zombies and tells the others
			SpawnZombieProto spawn = a.Next<SpawnZombieProto>();
			Until(() => MultiPlayerGameModule.Instance.FindNetViewObject(spawn.m_iZombieViewID) != null);
			GameObject zombie = MultiPlayerGameModule.Instance.FindNetViewObject(spawn.m_iZombieViewID);
			Assert.NotNull(zombie.GetComponent<ServerEnemyController>());
			Assert.Null(GameObject.Find("LoadingCamera"));
			if (won)
			{
				// the host's shots (the physics that would carry them does nothing here) kill each wave's zombies
				ZombieSpawnManager zombies = GameObject.Find("ZombieSpawner").GetComponent<ZombieSpawnManager>();
				Until(() =>
				{
					foreach (GameObject z in zombies.aliveZombies.ToArray())
						if (z.GetComponent<EnemyStatus>().alive)
							z.GetComponent<EnemyController>().ApplyDamage(new BulletInfo { dmg = 100000, shooter = me.charModel, direction = Vector3.forward });
					return a.Got.ToArray().Any(p => p is FinishGame);
				}, 30);
				Assert.Empty(zombies.aliveZombies);
				Until(() => GameObject.Find("btnEnter") != null);
				Assert.Equal((StaticGameScripts.GetSceneScript("Balance").GetScript("Complete"), "15"), (Mesh("PausePanel/title"), Mesh("row0/textPlayerKilled")));	// map 10101: three waves of five
			}
			else
			{
				// a zombie's blow destroys the turret: the host tells everyone, and the game is lost
				GameObject.Find("DefendTurret").SendMessage("ApplyDamage", new BuffDmgInfo(100000, 0, zombie));
				Assert.True(a.Next<ItemOnDamaged>().m_iDmg >= 100000);
				a.Next<FailedGame>();
				Until(() => GameObject.Find("btnEnter") != null);
				Assert.Equal(StaticGameScripts.GetSceneScript("Balance").GetScript("Failed"), Mesh("PausePanel/title"));
			}
			Assert.True(StandIn.Click("btnEnter"));
			Until(() => GameObject.Find("LobbyPanel") != null);
			Assert.Null(GameObject.Find("BattleSceneManager"));
		}
		finally
		{
			a.Session.Close();
		}
		Assert.True(Faults() == "", Faults());
	}

	// the game as a player in a host's battle: it loads, reports, and follows what the host sends (the
	// start, a zombie, moves, drops, the turret's damage, the end)
	[Fact]
	public void PlayerPlaysTheHostsBattleToItsEndAndComesBackToTheLobby()
	{
		EnterLobby("客人");
		Device lobby = Udp();
		Host host = new Host();
		try
		{
			lobby.Session.SendProtocol(new CreateRoom(new RoomInfo("老王", 0, 0, 0, 1, 0)), Lan);
			Until(() => GameObject.Find("RoomList/127.0.0.1") != null);
			Assert.True(StandIn.Click("127.0.0.1"));
			uint sid = host.Next<EnterRoomRequire>().Item1;
			host.Send(sid, new EnterRoomRespond(sid, 1), new PlayerEnterRoom(Player(0, 0, "老王")), new RoomSync(2, 0, 0, 0, 0));
			Until(() => Shown("PlayerName0") == "老王");
			host.Send(sid, new EnterGameScene());

			Assert.Equal(sid, host.Next<FinishLoading>().Item2.m_iPlayerViewId);
			MultiSceneManager battle = GameObject.Find("BattleSceneManager").GetComponent<MultiSceneManager>();
			MultiPlayerData me = battle.playerManager.MyPlayer, other = battle.playerManager.GetPlayerBySID(0);
			Assert.NotNull(me.charModel.GetComponent<ClientPlayerController>());
			Assert.NotNull(me.charModel.GetComponent<LocalPlayerImp>());
			Assert.NotNull(other.charModel.GetComponent<ClientPlayerController>());
			Assert.NotNull(other.charModel.GetComponent<RemotePlayerImp>());

			uint turret = WNetworkViewBase.reservedMaxViewID, zombie = turret + 1;
			host.Send(sid, new SetSceneItemID(WNetworkViewBase.sceneManagerViewID, 0, turret, "DefendTurret"), new StartBattle(WNetworkViewBase.sceneManagerViewID, 0),
				new SpawnZombieProto(WNetworkViewBase.spawnerViewID, 0, zombie, 1, new WitVector3(3, 0, 3)));
			Until(() => MultiPlayerGameModule.Instance.FindNetViewObject(zombie) != null);
			Assert.Null(GameObject.Find("LoadingCamera"));
			GameObject z = MultiPlayerGameModule.Instance.FindNetViewObject(zombie);
			Assert.NotNull(z.GetComponent<ClientEnemyController>());

			// the others move as the host says; this player's stick goes to the host
			host.Send(sid, new PlayerTransformSync(0, 0, new WitVector3(5, 0, 6), 90), new ZombieTransformSync(zombie, 1, new WitVector3(7, 0, 8), 0));
			Until(() => other.charModel.transform.position == new Vector3(5, 0, 6) && z.transform.position == new Vector3(7, 0, 8));
			me.charModel.GetComponent<PlayerController>().SetMoveDir(new Vector2(1, 0));
			(uint from, PlayerMoveSync move) = host.Next<PlayerMoveSync>();
			Assert.Equal((sid, me.Slot, 1f), (from, move.ViewId, move.m_sMoveDir.m_fX));

			// the host's drops come out of the zombie; a zombie's blow wears the turret
			DamagableItem item = GameObject.Find("DefendTurret").GetComponent<DamagableItem>();
			float life = item.Life;
			host.Send(sid, new DropGoldProto(zombie, 0, 60), new DropItemProto(zombie, 0, 2007), new ItemOnDamaged(turret, 0, zombie, 10));
			Until(() => GameObject.Find("gold_2(Clone)") != null && GameObject.Find("DropItem_2007(Clone)") != null && item.Life < life);
			Assert.Equal(60, GameObject.Find("gold_2(Clone)").GetComponentInChildren<Gold>().gold);
			Assert.Equal(life - 10, item.Life);

			host.Send(sid, new FinishGame(WNetworkViewBase.sceneManagerViewID, 0));
			Until(() => GameObject.Find("btnEnter") != null);
			Assert.Equal(StaticGameScripts.GetSceneScript("Balance").GetScript("Complete"), Mesh("PausePanel/title"));
			Assert.True(StandIn.Click("btnEnter"));
			Until(() => GameObject.Find("LobbyPanel") != null);
			Assert.Equal(0u, NetworkManager.Instance.Sid);
		}
		finally
		{
			lobby.Session.Close();
			NetworkManager.Instance.Close();
		}
		Assert.True(Faults() == "", Faults());
	}
}
