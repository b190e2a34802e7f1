// The internet game over 127.0.0.1 against the game server stand-in (stubs/GameServer).
// One process holds one engine and one NetworkManager connection, so the other players are Peers:
// sockets of their own that speak the game's protocol classes on the server stand-in's wire.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using Assets.Scripts.Logic;
using Melvolin;
using UnityEngine;
using Xunit;

[Collection("Network")]
public class InternetTests : Play
{
	class Peer : IDisposable
	{
		readonly Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
		readonly BlockingCollection<WitProtocol> got = new BlockingCollection<WitProtocol>();
		public readonly uint Id;
		public readonly List<RoomShortInfo> Rooms;

		// connects and enters as the game's lobby does, with the profile's hero under its own name
		public Peer(string name)
		{
			socket.Connect("127.0.0.1", CsConst.INTERNET_SERVER_PORT);
			new Thread(() => GameServer.Read(socket, got.Add, () => { })) { IsBackground = true }.Start();
			PlayerInfo me = PlayerStoreData.Instance.GetGamingCharData().ToPlayerInfo();
			me.m_sName = name;
			Send(new EnterGame(name, string.Empty));
			Send(new UploadPlayerInfo(me));
			SyncAllRooms sync = Next<SyncAllRooms>();
			Id = sync.m_iUserId;
			Rooms = sync.m_sRoomInfo;
		}

		public void Send(WitProtocol p) { GameServer.Send(socket, p); }

		// the next message of that type, the game's frames running meanwhile (others on the way are dropped)
		public T Next<T>(Func<T, bool> which = null) where T : WitProtocol
		{
			for (DateTime end = DateTime.Now.AddSeconds(10); DateTime.Now < end; )
			{
				StandIn.Frame();
				if (got.TryTake(out WitProtocol p, 5) && p is T t && (which == null || which(t)))
					return t;
			}
			throw new TimeoutException(typeof(T).Name);
		}

		public uint Create(byte mode = 0)
		{
			Send(new ReqCreateRoom(Id, mode, 0, 0));
			return Next<CreateRoomRe>().m_sRoomInfo.m_iRoomId;
		}

		public byte Join(uint room)
		{
			Send(new ReqJoinRoom(Id, room));
			return Next<JoinRoomRe>().m_iRoomSeatNo;
		}

		public void Dispose() { socket.Close(); }
	}

	GameServer server;

	LobbySceneManager Scene { get { return GameObject.Find("LobbySceneController").GetComponent<LobbySceneManager>(); } }
	RoomDataController Room { get { return GameObject.Find("LobbySceneController").GetComponent<RoomDataController>(); } }

	static string Shown(string path)
	{
		GameObject g = GameObject.Find(path);
		return g == null ? null : g.GetComponent<UILabel>().text;
	}

	// the answer comes over a socket: frames run until it holds (at most 10 s of wall time)
	static bool Until(Func<bool> done)
	{
		for (DateTime end = DateTime.Now.AddSeconds(10); DateTime.Now < end; Thread.Sleep(2))
		{
			if (done())
				return true;
			StandIn.Frame();
		}
		return done();
	}

	static string Text(string key) { return StaticGameScripts.GetSceneScript("Lobby").GetScript(key); }

	// the menus' part: Internet chosen, the name given, a hero chosen, Start -> the Lobby, which enters the server
	void EnterLobby(string name)
	{
		MenusToLobby("InternetBtn", name);
		Assert.True(Until(() => NetworkManager.Instance.PlayerID != 0));
	}

	public override void Dispose()
	{
		NetworkManager.Instance.Close();   // every session, the robots' too
		NetworkManager.Instance.PlayerID = 0;
		NetworkManager.Instance.UseRemoteServer = false;
		MultiPlayerGameModule.Instance.Clear();
		if (server != null)
			server.Dispose();
		Thread.Sleep(50);   // the closed sockets' last callbacks (a listener logs its cancelled accept) land before the reset
		base.Dispose();
	}

	[Fact]
	public void LobbyEntersTheServerAndListsItsRoomsAsTheyChange()
	{
		server = new GameServer();
		using (Peer wang = new Peer("老王"))
		using (Peer li = new Peer("小李"))
		{
			uint room = wang.Create();
			EnterLobby("路人");
			Assert.Equal(3u, NetworkManager.Instance.PlayerID);
			Assert.True(Until(() => Shown("RoomList/" + room + "/RoomName") == "老王"));
			Assert.Equal("1/4", Shown("RoomList/" + room + "/Player"));
			Assert.Equal(Text("Defend"), Shown("RoomList/" + room + "/Type"));

			uint other = li.Create(1);
			Assert.True(Until(() => Shown("RoomList/" + other + "/Type") == Text("KillBoss")));
			wang.Send(new ReqUpdateRoom(room, 1, 0, 0));
			Assert.True(Until(() => Shown("RoomList/" + room + "/Type") == Text("KillBoss")));

			li.Send(new ReqExitRoom(li.Id, other));
			Assert.Equal(1, li.Join(room));
			Assert.True(Until(() => Shown("RoomList/" + room + "/Player") == "2/4"));
			Assert.Null(GameObject.Find("RoomList/" + other));

			wang.Send(new ReqStartGame(wang.Id, room));
			Assert.True(Until(() => UIEventListener.Get(GameObject.Find("RoomList/" + room)).onClick == null));
		}
		Assert.True(Until(() => GameObject.Find("RoomList/1") == null));
		Assert.False(Scene.errorPanel.activeSelf);
		Assert.Equal("", Errors());
	}

	[Fact]
	public void LobbyWithoutTheServerShowsTheErrorPanel()
	{
		Start();
		GlobalPlayerInfo.Instance.currentGameMode = GameMode.InterGame;
		Application.LoadLevel("Lobby");
		StandIn.Frame();
		Assert.True(Until(() => Scene.errorPanel.activeSelf));
		Assert.Equal(Text("InvalideNetwork"), Shown("ErrorPanel/NoWebWarn"));
		// the socket layer logs the refused connect
		Assert.Contains("Connection refused", Assert.Single(StandIn.Log.FindAll(l => l.StartsWith("Exception") || l.StartsWith("Error"))));
	}
	[Fact]
	public void HostedRoomTakesAPlayerChangesItsSettingsAndStarts()
	{
		server = new GameServer();
		EnterLobby("房主");
		Assert.True(StandIn.Click("btnCreateRoom"));
		Assert.True(Until(() => Scene.IsInRoom));
		Assert.Equal("房主", Shown("RoomPanel/RoomName"));
		using (Peer li = new Peer("小李"))
		{
			uint room = Assert.Single(li.Rooms).m_iRoomId;
			Assert.Equal(Room.RoomID, room);
			Assert.Equal(1, li.Join(room));
			Assert.Equal(NetworkManager.Instance.PlayerID, li.Next<SyncPlayerInfo>().m_sPlayerInfo.m_iId);
			Assert.True(Until(() => Shown("RoomPanel/PlayerName1") == "小李"));

			Assert.True(StandIn.Click("RoomPanel/MapInfo/Mode/btnRight"));
			Assert.True(StandIn.Click("RoomPanel/MapInfo/Modify"));
			li.Next<LobbyUpdateRoom>(u => u.m_sRoomInfo.m_iMode == 1);
			Assert.True(Until(() => Shown("RoomPanel/MapInfo/Mode/Value") == Text("KillBoss")));

			li.Send(new ReqExitRoom(li.Id, room));
			Assert.True(Until(() => Shown("RoomPanel/PlayerName1") == ""));
			Assert.Equal(1, li.Join(room));
			Assert.True(Until(() => Shown("RoomPanel/PlayerName1") == "小李"));

			Assert.True(StandIn.Click("RoomPanel/BottomBtn"));
			li.Next<StartGameRe>();
			Assert.True(Until(() => GameObject.Find("LoadingCamera") != null));
			Assert.True(NetworkManager.Instance.UseRemoteServer);
		}
		Assert.Equal("", Errors());
	}

	[Fact]
	public void JoinedRoomFollowsItsHostAndClosesWhenTheHostLeaves()
	{
		server = new GameServer();
		using (Peer wang = new Peer("老王"))
		{
			uint room = wang.Create();
			EnterLobby("路人");
			Assert.True(Until(() => StandIn.Click("RoomList/" + room)));
			Assert.True(Until(() => Scene.IsInRoom));
			Assert.True(Until(() => Shown("RoomPanel/PlayerName0") == "老王"));
			Assert.Null(GameObject.Find("RoomPanel/BottomBtn"));
			Assert.Equal(1, wang.Next<SyncPlayerInfo>().m_sPlayerInfo.m_iSlot);

			wang.Send(new ReqUpdateRoom(room, 1, 0, 0));
			Assert.True(Until(() => Shown("RoomPanel/MapInfo/Mode/Value") == Text("KillBoss")));

			Assert.True(StandIn.Click("btnBack"));
			Assert.Equal(NetworkManager.Instance.PlayerID, wang.Next<ExitRoomRe>().m_iUserId);
			Assert.False(Scene.IsInRoom);
			Assert.True(StandIn.Click("RoomList/" + room));
			Assert.True(Until(() => Scene.IsInRoom));
		}
		Assert.True(Until(() => !Scene.IsInRoom && GameObject.Find("RoomList/1") == null));
		Assert.Equal("", Errors());
	}

	[Fact]
	public void FullOrMissingRoomRefusesAndARoomWithoutItsHostCloses()
	{
		server = new GameServer();
		Peer[] p = new Peer[6];
		for (int i = 0; i < p.Length; i++)
			p[i] = new Peer("p" + i);
		uint room = p[0].Create();
		for (int i = 1; i < 4; i++)
			Assert.Equal(i, p[i].Join(room));
		Assert.Equal(0, p[4].Join(room));
		Assert.Equal(0, p[4].Join(room + 1));

		p[2].Send(new ReqExitRoom(p[2].Id, room));
		Assert.Equal(p[2].Id, p[1].Next<ExitRoomRe>().m_iUserId);
		Assert.Equal(3, p[5].Next<LobbyUpdateRoom>(u => u.m_sRoomInfo.m_iPlayer == 3).m_sRoomInfo.m_iPlayer);
		Assert.Equal(2, p[4].Join(room));

		p[0].Dispose();
		Assert.Equal(room, p[5].Next<LobbySubRoom>().m_iRoomId);
		Assert.Equal(0, p[2].Join(room));
		foreach (Peer x in p)
			x.Dispose();
	}
	// a battle message as the game sends it to the server: wrapped in a CommonProtocol
	static CommonProtocol Wrap(WitProtocol p)
	{
		WitOctetsStream os = new WitOctetsStream();
		p.Encode(os);
		return new CommonProtocol(new WitOctets(os.ToArray()));
	}

	[Fact]
	public void BattleGoesThroughTheServerAndItsEndLeadsBackToTheLobby()
	{
		server = new GameServer();
		EnterLobby("房主");
		Assert.True(StandIn.Click("btnCreateRoom"));
		Assert.True(Until(() => Scene.IsInRoom));
		using (Peer li = new Peer("小李"))
		{
			Assert.Equal(1, li.Join(Room.RoomID));
			Assert.True(Until(() => Shown("RoomPanel/PlayerName1") == "小李"));
			Assert.True(StandIn.Click("RoomPanel/BottomBtn"));
			li.Next<StartGameRe>();
			// the host's loader waits for both; the joiner's word that it has loaded goes to the host alone
			Assert.True(Until(() => GameObject.Find("LoadingCamera") != null && GameObject.Find("LoadingCamera").GetComponent<LoaderNetworkView>() != null));
			List<uint> waiting = GameObject.Find("LoadingCamera").GetComponent<MultiSceneSyncLoader>().waitingPlayers;
			li.Send(Wrap(new FinishLoading(WNetworkViewBase.sceneLoaderViewID, (byte)SendTarget.Host, li.Id)));
			Assert.True(Until(() => !waiting.Contains(li.Id)));
			// the host's words to all and to the others come on; its own StartBattle comes back to it
			li.Next<StartBattle>();
			li.Next<PlayerTransformSync>();
			Assert.True(Until(() => GameObject.Find("LoadingCamera") == null));
			Assert.True(NetworkManager.Instance.UseRemoteServer);

			// the host leaves the battle: the server tells the others it ended, the host is back in the lobby
			GameObject.Find("Main Camera").SendMessage("OnMultiBalanceExit");
			li.Next<EndGameRe>();
			Assert.True(Until(() => GameObject.Find("LobbySceneController") != null && NetworkManager.Instance.PlayerID == 3));
		}
		Assert.Equal("", Errors());
	}
	// the test clients' immediate-mode GUI: tap the middle of the control drawn with that text
	static void Press(string text)
	{
		TapDrawn("\"" + text + "\"");
	}

	// the number drawn after that text
	static float Drawn(string text, int nth = 0)
	{
		List<string> lines = StandIn.Drawn.FindAll(l => l.Contains(text));
		return nth < lines.Count ? float.Parse(Regex.Match(lines[nth].Substring(lines[nth].IndexOf(text) + text.Length), @"[\d.]+").Value) : -1;
	}

	[Fact]
	public void StressTestRobotsCreateAndJoinARoomAndGetTheirMessagesEchoed()
	{
		server = new GameServer();
		new GameObject("StressTest").AddComponent<InternetStressTest>();
		StandIn.Frame();
		Press("Add Robot");
		Assert.True(Until(() => StandIn.Drawn.Exists(l => l.Contains("[Robot 1] [Room 1]")) && Drawn("Total Send : ") >= 2));
		Press("Stop");
		Assert.True(Until(() => Drawn("Total Receive : ") == Drawn("Total Send : ")));

		Press("Create Room");
		Press("Stimulate");
		Press("Add Robot");
		Assert.True(Until(() => StandIn.Drawn.Exists(l => l.Contains("[Robot 2] [Room 1]")) && Drawn("Total Send : ", 1) >= 2));
		Press("Stop");
		// everything the joiner sent reached the creator too
		Assert.True(Until(() => Drawn("Total Receive : ") == Drawn("Total Send : ") + Drawn("Total Send : ", 1)));
		Assert.True(Drawn("Total Receive : ", 1) >= Drawn("Total Send : ", 1));
		Assert.Equal(2, Drawn("Total Robot : "));
		Assert.Equal("", Errors());
	}

	[Fact]
	public void TestInternetSendsThroughItsRoomAndCountsTheRates()
	{
		server = new GameServer();
		new GameObject("TestInternet").AddComponent<TestInternet>();
		StandIn.Frame();
		Press("Connect");
		Assert.True(Until(() => StandIn.Drawn.Exists(l => l.Contains("\"Send One\"") && !l.EndsWith("disabled"))));
		// one to the others (there are none) and one to all (itself)
		Press("Send One");
		Assert.True(Until(() => Drawn("Receive Protocols : ") == 1));
		Assert.Equal(2, Drawn("Send Protocols : "));

		Press("Auto Send");
		Assert.True(Until(() => Drawn("Receive Protocols : ") >= 500));
		Press("Auto Send");
		Assert.True(Until(() => Drawn("Receive Protocols : ") == Drawn("Send Protocols : ") - 1));
		Assert.True(Drawn("Send Rate : ") > 0 && Drawn("Receive Rate : ") > 0);
		Assert.Equal("", Errors());
	}
}
