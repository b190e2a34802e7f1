// The scene table's multiplayer part (see Scenes.cs): the LAN/internet "Lobby" with its room list and
// room panel, "loadingPageMulti", the room-view and item-set prefabs, and what the multiplayer battle adds to the
// battle scenes ("scene_N", named by MultiMap as in single play).
using System;
using UnityEngine;

public static partial class Scenes
{
	static partial void RegisterLobby()
	{
		StandIn.Scenes["Lobby"] = Lobby;
		StandIn.Scenes["loadingPageMulti"] = () => Obj("LoadingCamera", null, typeof(Camera), typeof(MultiSceneSyncLoader));
		StandIn.Prefabs["Lobby/RoomView"] = view =>
		{
			Add<BoxCollider>(view);
			foreach (string l in new[] { "RoomName", "Type", "Map", "Level", "Player" })
				Label(l, view);
		};
		// the multiplayer battle loads the battle part's "scene_N" (MultiMap's maps), which hold its objects too
		var wrapped = new System.Collections.Generic.HashSet<string>();
		foreach (MultiMapData m in StaticGameData.MultiMapDataList)
			if (StandIn.Scenes.TryGetValue(m.SceneName, out Action single) && !wrapped.Contains(m.SceneName))
			{
				wrapped.Add(m.SceneName);
				StandIn.Scenes[m.SceneName] = () => { single(); MultiBattle(); };
			}
		foreach (MultiMapData m in StaticGameData.MultiMapDataList)
			StandIn.Prefabs["SceneItem/SceneItem_" + m.ItemSetID] = SceneItemSet;
	}

	// what the battle scene holds for the multiplayer game: the scene manager, the players' start
	// points, the pause/score panel on the camera (its buttons go to MultiBattleNGUIEventHandler)
	static void MultiBattle()
	{
		// the turret (a DefendCar of the item set) reports its loss to MultiSceneManager's object, where the
		// single-play DefendModeController would take it too: the multiplayer maps' scenes hold none
		GameObject manager = GameObject.Find("BattleSceneManager");
		UnityEngine.Object.DestroyImmediate(manager.GetComponent<DefendModeController>());
		Add<MultiSceneManager>(manager);
		for (int i = 1; i <= CsConst.MAX_CONNECTION; i++)
			Obj("Player Init Position " + i, null).transform.position = new Vector3(i * 2, 0, 0);
		GameObject cam = GameObject.Find("Main Camera");
		cam.GetComponent<BattleSceneNGUI>().enabled = false;	// both scene managers enable it once the player is set up
		MultiScenePauseNGUI pause = Add<MultiScenePauseNGUI>(cam);
		GameObject panel = Obj("PausePanel", cam, typeof(UIPanel));
		pause.pausePanel = panel.GetComponent<UIPanel>();
		pause.titleText = Text("title", panel);
		pause.categoryTextName = Text("Name", panel);
		pause.categoryTextKilled = Text("Killed", panel);
		pause.categoryTextDeath = Text("Death", panel);
		pause.categoryTextGold = Text("Gold", panel);
		pause.rows = new UISprite[CsConst.MAX_CONNECTION];
		for (int i = 0; i < CsConst.MAX_CONNECTION; i++)
		{
			pause.rows[i] = Obj("row" + i, panel, typeof(UISprite)).GetComponent<UISprite>();
			foreach (string c in new[] { "Name", "Killed", "Death", "Gold" })
				Text("textPlayer" + c, pause.rows[i].gameObject);
		}
		GameObject elements = Obj("PauseElements", panel);
		Button("btnContinue", elements, cam, "OnMultiBalanceContinue");
		Button("btnExit", elements, cam, "OnMultiBalanceExit");
		Button("btnEnter", panel, cam, "OnMultiBalanceEnter").SetActive(false);
		panel.SetActive(false);
	}

	// MultiMap's item set: the turret every multiplayer map's manager watches, and a barrel
	static void SceneItemSet(GameObject g)
	{
		DefendCar turret = Add<DefendCar>(Obj("DefendTurret", g, typeof(MeshRenderer), typeof(Animation)));
		turret.mainRender = turret.GetComponent<MeshRenderer>();
		turret.baseLife = 100;
		DamagableItem barrel = Add<DamagableItem>(Obj("Barrel", g, typeof(MeshRenderer)));
		barrel.baseLife = 10;
		foreach (DamagableItem item in new[] { turret, barrel })
		{
			item.mainRender = item.GetComponent<MeshRenderer>();
			item.healthBarPrefab = Template("Item/HealthBar");
			item.healthBarAnchor = Obj("HealthBarAnchor", item.gameObject).transform;
		}
	}

	static void Lobby()
	{
		Obj("Main Camera", null, typeof(Camera)).tag = "MainCamera";
		GameObject ctrl = Obj("LobbySceneController", null, typeof(LobbySceneManager), typeof(LobbyDataController), typeof(RoomDataController));
		LobbySceneManager scene = ctrl.GetComponent<LobbySceneManager>();
		LobbyDataController lobby = ctrl.GetComponent<LobbyDataController>();
		RoomDataController room = ctrl.GetComponent<RoomDataController>();
		GameObject ui = Obj("UI Root", null, typeof(UIPanel));
		Label("Label", Button("btnBack", ui, ctrl, "OnBack"));

		GameObject list = scene.lobbyUIPanel = Obj("LobbyPanel", ui);
		foreach (string b in new[] { "btnAllGameMode", "btnDefendMode", "btnKillBoss" })
			Label("Label", Obj(b, list, typeof(BoxCollider)));
		foreach (string l in new[] { "Lab_RoomName", "Lab_Level", "Lab_Map", "Lab_Player", "Lab_Type" })
			Label(l, list);
		Label("Label", Button("btnCreateRoom", list, ctrl, "OnCreateRoom"));

		scene.roomListUIPanel = Obj("RoomList", ui, typeof(UIDraggablePanel));
		LobbyUIController rooms = Add<LobbyUIController>(scene.roomListUIPanel);
		rooms.roomViewPrefab = Resources.Load("Lobby/RoomView") as GameObject;

		GameObject panel = scene.roomUIPanel = Obj("RoomPanel", ui);
		RoomUIManager roomUI = Add<RoomUIManager>(panel);
		roomUI.roomNameLabel = Label("RoomName", panel);
		GameObject info = Obj("MapInfo", panel);
		GameObject[] host = new GameObject[8];
		int n = 0;
		foreach (string what in new[] { "Mode", "Map", "Level" })
		{
			GameObject row = Obj(what, info);
			Label("Title", row);
			UILabel value = Label("Value", row);
			if (what == "Mode") roomUI.modeLabel = value; else if (what == "Map") roomUI.mapLabel = value; else roomUI.levelLabel = value;
			host[n++] = Button("btnLeft", row, ctrl, "On" + what + "BtnLeft");
			host[n++] = Button("btnRight", row, ctrl, "On" + what + "BtnRight");
		}
		host[n++] = Button("Modify", info, ctrl, "OnApplyGameSetting");
		Label("Label", host[6]);
		host[n++] = Button("BottomBtn", panel, ctrl, "OnHostTryStartGame");
		Label("Label", host[7]);
		roomUI.hostButtons = host;
		roomUI.playerNames = new UILabel[CsConst.MAX_CONNECTION];
		roomUI.playerPositions = new Transform[CsConst.MAX_CONNECTION];
		for (int i = 0; i < CsConst.MAX_CONNECTION; i++)
		{
			roomUI.playerPositions[i] = Obj("PlayerPosition" + i, panel).transform;
			roomUI.playerNames[i] = Label("PlayerName" + i, panel);
		}

		GameObject error = scene.errorPanel = Obj("ErrorPanel", ui);
		Label("NoWebWarn", error);
		Label("Label", Button("btnDone", error, ctrl, "OnClickNoInternet"));

		scene.lobbyUIScript = lobby.lobbyUIScript = rooms;
		scene.roomUIScript = room.inRoomUIScript = roomUI;
		scene.roomController = lobby.roomController = room;
		scene.lobbyController = room.lobbyController = lobby;
		lobby.sceneManager = room.sceneManager = scene;
	}
}
