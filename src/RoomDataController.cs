/*
 * Holds the state of the room the local player is in and keeps the room UI and character models in
 * step with it. Awake adds RoomLANAgent or RoomInternetAgent depending on the global game mode.
 * The agents call CreateRoom or EnterRoom, then AddPlayer, RemovePlayer and SyncRoomData as
 * network messages arrive. gameSettingInstance is the applied setting read by the index properties
 * and StartGame. serverTempGameSetting is the draft the host's arrow buttons edit until
 * ApplyGameSetting copies it over.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoomDataController : MonoBehaviour
{
    public RoomUIManager inRoomUIScript;
    public LobbyDataController lobbyController;
    public LobbySceneManager sceneManager;

    private string roomName;
    private uint roomID;
    /// <summary>
    /// Host-side draft edited by the On...Btn handlers; it is assigned only in CreateRoom.
    /// </summary>
    private LANGameSetting serverTempGameSetting;
	/// <summary>
	/// Applied setting; SyncRoomData also overwrites it with values from the server.
	/// </summary>
	private LANGameSetting gameSettingInstance;
	private PlayerManager roomPlayerManager;

    private GameMode gameMode;

    public string RoomName
    {
        get { return roomName; }
        set { roomName = value; }
    }

    public uint RoomID
    {
        get { return roomID; }
    }

    public byte GameModeIndex
    {
        get { return (byte)gameSettingInstance.ModeIndex; }
    }

    public ushort GameMapIndex
    {
        get { return (ushort)gameSettingInstance.MapIndex; }
    }

    public byte GameLevelIndex
    {
        get { return (byte)gameSettingInstance.LevelIndex; }
    }

    public PlayerManager RoomPlayerManager
    {
        get { return roomPlayerManager; }
    }

    /// <summary>
    /// Ids of the other players, taken from PlayerManager.OtherPlayerIDList.
    /// </summary>
    public List<uint> clientPlayersSid
    {
        get { return roomPlayerManager.OtherPlayerIDList; }
    }

    public bool IsFull
    {
        get { return roomPlayerManager.IsFull; }
    }

    public int NextAvaliableSlot
    {
        get { return roomPlayerManager.NextAvaliableSlot(); }
    }

    public List<MultiPlayerData> RoomPlayerList
    {
        get { return roomPlayerManager.PlayerList; }
    }

    /// <summary>
    /// Builds a new RoomSync from the current player count and the applied mode, map and level,
    /// with 0 as the second argument.
    /// </summary>
    public RoomSync RoomProtoData
    {
        get
        {
            return new RoomSync((byte)RoomPlayerManager.CurrentPlayerNum, 0, (byte)gameSettingInstance.ModeIndex, (ushort)gameSettingInstance.MapIndex, (byte)gameSettingInstance.LevelIndex);
        }
    }

    void Awake()
    {
        // Requires a GameObject named GlobalData with a GlobalPlayerInfo component. The agent
        // added here finds this controller with GetComponent on the same object.
        gameMode = GameObject.Find("GlobalData").GetComponent<GlobalPlayerInfo>().currentGameMode;

        if (gameMode == GameMode.LANGame)
        {
            this.gameObject.AddComponent<RoomLANAgent>();
        }
        else
        {
            this.gameObject.AddComponent<RoomInternetAgent>();
        }
    }

    #region Methods used by both
    public void CreateRoom(LANGameRoomData roomInfo)
    {
		// Both settings start equal, and the UI is given the draft, so the host sees edits before
		// applying them.
		gameSettingInstance = new LANGameSetting (roomInfo.ModeIndex, roomInfo.MapIndex, roomInfo.LevelIndex);
        serverTempGameSetting = new LANGameSetting(roomInfo.ModeIndex, roomInfo.MapIndex, roomInfo.LevelIndex);
		roomPlayerManager = new PlayerManager (CsConst.MAX_CONNECTION);

        PlayerInfo myPlayerInfo = PlayerStoreData.Instance.GetGamingCharData().ToPlayerInfo();
        // The creator always takes slot 0 and the current PlayerID.
        myPlayerInfo.m_iSlot = 0;
        myPlayerInfo.m_iId = NetworkManager.Instance.PlayerID;
        AddPlayer(myPlayerInfo, true);

		roomName = roomInfo.RoomName;
		roomID = roomInfo.RoomID;
		inRoomUIScript.InitialUI (roomName, serverTempGameSetting, roomPlayerManager);
        inRoomUIScript.ButtonEnabled = true;

        sceneManager.SetUIPanel(true);
    }

    public void EnterRoom(LANGameRoomData roomInfo, int slot, uint sid)
    {
        // Unlike CreateRoom, no draft is made: the UI shows the applied setting and the buttons
        // stay disabled. Slot and sid come from the join reply.
        gameSettingInstance = new LANGameSetting(roomInfo.ModeIndex, roomInfo.MapIndex, roomInfo.LevelIndex);
        roomPlayerManager = new PlayerManager(CsConst.MAX_CONNECTION);

        PlayerInfo myPlayerInfo = PlayerStoreData.Instance.GetGamingCharData().ToPlayerInfo();
        myPlayerInfo.m_iSlot = slot;
        myPlayerInfo.m_iId = sid;
        AddPlayer(myPlayerInfo, true);

        roomName = roomInfo.RoomName;
        roomID = roomInfo.RoomID;
        inRoomUIScript.InitialUI(roomName, gameSettingInstance, roomPlayerManager);
        inRoomUIScript.ButtonEnabled = false;

        sceneManager.SetUIPanel(true);
    }

    public void QuitRoom()
    {
        // The own model is detached and its slot freed first; then every model still listed is
        // destroyed and the room panel is hidden.
        IsolateCharacterObject(RoomPlayerManager.MyPlayer.charModel);

        roomPlayerManager.RemovePlayer(roomPlayerManager.MyPlayer.Slot);

        List<MultiPlayerData> playerList = roomPlayerManager.PlayerList;
        foreach (MultiPlayerData data in playerList)
        {
            Destroy(data.charModel);
        }

        sceneManager.SetUIPanel(false);
    }
    
	public void StartGame()
	{
        Debug.Log("Start Game ");
		MultiMapData curMapData = gameSettingInstance.MapData;

		//Set Next Level Name
        GlobalPlayerInfo.Instance.nextLevelName = curMapData.SceneName;
        // Subtracts 10000 from the map id, so mapID 10003 gives currentMapID 3.
        GlobalPlayerInfo.Instance.currentMapID = curMapData.mapID - 10000;

        foreach (MultiPlayerData playerData in RoomPlayerManager.PlayerList)
        {
            Debug.Log(playerData.charModel);
            // Models are detached first because DontDestroyOnLoad only keeps root objects. This
            // controller's object is kept as well, so it survives the scene change.
            IsolateCharacterObject(playerData.charModel);
            DontDestroyOnLoad(playerData.charModel);
        }

		DontDestroyOnLoad (this.gameObject);


        Application.LoadLevel("loadingPageMulti");
	}
    
	public void ApplyGameSetting()
	{
		gameSettingInstance.SetIndex (serverTempGameSetting.ModeIndex, serverTempGameSetting.MapIndex, serverTempGameSetting.LevelIndex);
	}

    private void IsolateCharacterObject(GameObject charObj)
	{
		// Takes the model off its slot anchor and resets rotation and scale, with a position of z
		// = -10.
		charObj.transform.parent = null;
		charObj.transform.localRotation = Quaternion.identity;
		charObj.transform.localPosition = new Vector3 (0.0f, 0.0f, -10.0f);
		charObj.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
	}



    #endregion





	public void AddPlayer(PlayerInfo playerInfo, bool isMyPlayer)
	{
		MultiPlayerData roomData = new MultiPlayerData (playerInfo);
        GameObject characterObj = roomData.GenerateModel(isMyPlayer);
        // Slot indexes inRoomUIScript.playerPositions, so it must lie within that array. The model
        // is then reset to sit exactly on its anchor.
        characterObj.transform.parent = inRoomUIScript.playerPositions[roomData.Slot];
	    characterObj.transform.localPosition = Vector3.zero;
		characterObj.transform.localRotation = Quaternion.identity;
        characterObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);


        if (isMyPlayer)
        {
            roomPlayerManager.AddMyPlayer(roomData.Slot, roomData);
        }
        else
        {
            roomPlayerManager.AddPlayer(roomData.Slot, roomData);
        }

        inRoomUIScript.SetPlayerName(roomData.Slot, roomData.Name);
	}

    public void RemovePlayer(uint  playerID)
	{
        Debug.Log("Remove Player " + playerID);
        // Unknown ids are ignored, so a repeated exit message for the same player does nothing.
        MultiPlayerData vanishedPlayer = RoomPlayerManager.GetPlayerByUID(playerID);
		if (vanishedPlayer != null) 
		{
			inRoomUIScript.SetPlayerName(vanishedPlayer.Slot, string.Empty);
			Destroy (vanishedPlayer.charModel);
			roomPlayerManager.RemovePlayer (vanishedPlayer.Slot);
		}
	}


	public void SyncRoomData(byte mode, ushort map, byte level)
	{
		// Only the applied setting changes; the host's draft stays as it was.
		gameSettingInstance.SetIndex (mode, map, level);
	}

//NetworkEvent
		
	private void OnModeBtnLeft()
	{
		serverTempGameSetting.DecreaseModeIndex ();
	}
		
	private void OnModeBtnRight()
	{
		serverTempGameSetting.IncreaseModeIndex ();
	}
		
	private void OnMapBtnLeft()
	{
		serverTempGameSetting.DecreaseMapIndex ();
	}
		
	private void OnMapBtnRight()
	{
		serverTempGameSetting.IncreaseMapIndex ();
	}
		
	private void OnLevelBtnLeft()
	{
		serverTempGameSetting.DecreaseLevelIndex ();
	}
		
	private void OnLevelBtnRight()
	{
		serverTempGameSetting.IncreaseLevelIndex ();
	}
}
