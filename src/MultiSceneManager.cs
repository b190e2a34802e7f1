/*
 * Sets up and tears down a networked multiplayer battle once the loading screen has loaded the
 * level and passed in the room's player manager. InitScene starts a 15-second timeout, polls
 * network events every 0.03 s, and builds scene items, player objects, the zombie spawner and the
 * UI. On the host it also waits for the other players to finish loading, assigns view IDs to
 * damageable scene items and then sends StartBattle. StartGame stops the timeout; if it is not
 * called in time, QuiteMultiGame returns to the lobby. Whether this peer is the host decides which
 * controller and creation classes are attached.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MultiSceneManager : MonoBehaviour
{
    /// <summary>
    /// Must be set before InitScene runs; MultiSceneSyncLoader assigns it from the lobby's
    /// RoomDataController after the level finishes loading.
    /// </summary>
    public PlayerManager playerManager;

    private GlobalPlayerInfo playerInfo;
    /// <summary>
    /// Root of the instantiated item set; OnSetItemViewID finds items under it by child name.
    /// </summary>
    private GameObject sceneObjRoot;
    private GameMode mode;

    /// <summary>
    /// Average per-second send rate for each protocol type, keyed by the same ushort IDs as
    /// NetworkManager.SendedProtocolCount and filled by UpdateSendRate.
    /// </summary>
    private Dictionary<ushort, float> protoSendRate = new Dictionary<ushort, float>();

    /// <summary>
    /// The coroutines and the network polling are started before the scene objects are built.
    /// FinishLoading is sent last, so this peer's players, spawner and UI already exist when it
    /// reports that it has loaded.
    /// </summary>
    public void InitScene()
    {
        playerInfo = GameObject.Find("GlobalData").GetComponent<GlobalPlayerInfo>();
        mode = playerInfo.currentGameMode;

        if (NetworkManager.Instance.IsHost)
            StartCoroutine(StartWaitingPlayerLoading());

        // Started by string name so that StartGame can stop it with
        // StopCoroutine("WaitForGameStart"); a coroutine started from an IEnumerator cannot be
        // stopped by name.
        StartCoroutine("WaitForGameStart");
        gameObject.AddComponent<GameControlNetworkView>();
        // Calls NetworkManager.ProcessEvent every 0.03 s, with the first call 0.03 s after this
        // point.
        InvokeRepeating("InvokeNetworkProcess", 0.03f, 0.03f);

        InitSceneItems();
        InitPlayers();
        InitZombieSpawner();
        InitUI();

        // Every peer seeds UnityEngine.Random with the same value here, so Random calls made in
        // the same order on each peer produce the same values.
        Random.seed = 16116043;

        Debug.Log("Send Finish Loading Protocol " + playerManager.MyPlayer.internetUID);
        NetworkManager.Instance.SendProtocol(new FinishLoading(WNetworkViewBase.sceneLoaderViewID, 2, playerManager.MyPlayer.internetUID), 0);
    }

    void InitSceneItems()
    {
        // The prefab path comes from the map's item set ID; for example, ItemSetID 3 loads
        // "SceneItem/SceneItem_3". If no prefab is found, no item set is created.
        GameObject itemSet = Resources.Load("SceneItem/SceneItem_" + StaticGameData.GetMultiDataByMapId(playerInfo.currentMapID).ItemSetID) as GameObject;
        if (itemSet)
        {
            sceneObjRoot = Instantiate(itemSet) as GameObject;
        }
    }

    void InitPlayers()
    {
        InitMyPlayer();

        foreach (MultiPlayerData p in playerManager.OtherPlayerList)
        {
            InitPlayerObject<RemotePlayerImp>(p);
        }
    }

    void InitZombieSpawner()
    {
        GameObject spawner = GameObject.Find("ZombieSpawner");
        spawner.AddComponent<SpawnerNetworkView>();
        ZombieSpawnManager spawnMgr = spawner.GetComponent<ZombieSpawnManager>();
        MultiMapData data = StaticGameData.GetMultiDataByMapId(playerInfo.currentMapID);
        // Wave data is looked up by the map data's mapID, and the zombie level comes from the same
        // map entry.
        spawnMgr.waveData = StaticGameData.MonsterWaves[data.mapID];
        spawnMgr.zombieLevel = data.Level;
        // The host gets the server-side zombie creation object and clients get the client-side
        // one; this choice must be made before InitialHealthBarPool.
        if (NetworkManager.Instance.IsHost)
            spawnMgr.createMethod = new CreateServerZombieObj();
        else
            spawnMgr.createMethod = new CreateClientZombieObj();
        spawnMgr.InitialHealthBarPool();
    }

    void InitUI()
    {
        Camera.mainCamera.GetComponent<BattleSceneNGUI>().enabled = true;
        Camera.mainCamera.GetComponent<BattleSceneNGUI>().EnableMainPanelEvent = false;
        Camera.mainCamera.gameObject.AddComponent<MultiBattleNGUIEventHandler>();
    }

    void InitMyPlayer()
    {
        Debug.Log("Init My Player");
        // Only the local player starts transform sync and becomes the camera's follow target.
        GameObject controlModel = InitPlayerObject<LocalPlayerImp>(playerManager.MyPlayer);
        controlModel.GetComponent<PlayerNetworkView>().StartSyncTransform();
        Camera.mainCamera.GetComponent<CameraFollow>().player = controlModel.transform;
    }

    /// <summary>
    /// Builds one player on its existing model. It adds a server or client controller depending on
    /// host role, the implementation T initialised from charData, and a PlayerNetworkView whose
    /// ViewID is the player's slot. It then moves the model to the marker named by slot + 1: slot 0
    /// uses "Player Init Position 1" and is placed one unit above it with the marker's rotation.
    /// </summary>
    GameObject InitPlayerObject<T>(MultiPlayerData player) where T : PlayerControllerImp
    {
        GameObject model = player.charModel;
        PlayerController ctrl = null;
        if (NetworkManager.Instance.IsHost)
            ctrl = model.AddComponent<ServerPlayerController>();
        else
            ctrl = model.AddComponent<ClientPlayerController>();

        T imp = model.AddComponent<T>();
        imp.InitPlayer(player.charData);

        ctrl.SetUse(imp);

        PlayerNetworkView p = model.AddComponent<PlayerNetworkView>();
        p.ViewID = player.Slot;
        p.playerController = ctrl;

        GameObject pos = GameObject.Find("Player Init Position " + (player.Slot + 1));
        Debug.Log(model.name + " | " + pos.transform.position);
        model.transform.position = pos.transform.position + Vector3.up;
        model.transform.rotation = pos.transform.rotation;

        // Physics is enabled only after the model has been placed on its spawn marker.
        model.rigidbody.isKinematic = false;

        return model;
    }

    /// <summary>
    /// Called only from the host's loading coroutine. Each damageable item under the item root gets
    /// a fresh view ID, sent with the item's name, and OnSetItemViewID later matches that name to
    /// attach the network view.
    /// </summary>
    void SetDynamicSceneObjectViewID()
    {
        DamagableItem[] items = sceneObjRoot.GetComponentsInChildren<DamagableItem>();
        foreach (DamagableItem item in items)
        {
            NetworkManager.Instance.SendProtocol(
                new SetSceneItemID(
                    WNetworkViewBase.sceneManagerViewID,
                    0,
                    MultiPlayerGameModule.GetNewViewID(),
                    item.name), 0);
        }
    }

    /// <summary>
    /// Timeout: after 15 one-second waits, the multiplayer game is abandoned unless StartGame has
    /// stopped this coroutine first.
    /// </summary>
    IEnumerator WaitForGameStart()
    {
        int sec = 0;
        while (sec < 15)
        {
            yield return new WaitForSeconds(1);
            ++sec;
        }

        QuiteMultiGame();
    }

    /// <summary>
    /// Host only. The loop checks the waiting list every 0.5 s and breaks once timeCounter passes
    /// 10, so the longest wait is 10.5 s. With the later 0.5 s and 2 s pauses, StartBattle goes out
    /// after at most 13 s, which is inside the 15 s start timeout.
    /// </summary>
    IEnumerator StartWaitingPlayerLoading()
    {
        float timeCounter = 0;
        MultiSceneSyncLoader loader = GameObject.Find("LoadingCamera").GetComponent<MultiSceneSyncLoader>();
        while (loader.waitingPlayers.Count > 0)
        {
            if (timeCounter > 10f)
                break;

            yield return new WaitForSeconds(0.5f);
            timeCounter += 0.5f;
        }

        // Any player still listed as waiting is reported as disconnected; the ID is narrowed to a
        // byte for the protocol.
        foreach (uint unloadedPlayerID in loader.waitingPlayers)
            NetworkManager.Instance.SendProtocol(new PlayerDisconnected(WNetworkViewBase.sceneManagerViewID, 0, (byte)unloadedPlayerID), 0);

        yield return new WaitForSeconds(0.5f);
        SetDynamicSceneObjectViewID();
        yield return new WaitForSeconds(2f);
        NetworkManager.Instance.SendProtocol(new StartBattle(WNetworkViewBase.sceneManagerViewID, 0), 0);

    }

    void InvokeNetworkProcess()
    {
        NetworkManager.Instance.ProcessEvent();
    }

    /// <summary>
    /// The host gives the turret a server-side controller and sets this object as the DefendCar
    /// observer. Clients only get the plain controller.
    /// </summary>
    void ObserveDenfendTurret()
    {
        DamagableItem defendItem = GameObject.Find("DefendTurret").GetComponent<DamagableItem>();
        if (NetworkManager.Instance.IsHost)
        {
            (defendItem as DefendCar).observer = gameObject;
            defendItem.Controller = new ServerDamagableItemController(defendItem);
        }
        else
        {
            defendItem.Controller = new DamagableItemController(defendItem);
        }
    }

    /// <summary>
    /// Stops wave spawning at once, then sends FailedGame after a short delay.
    /// </summary>
    void OnDefendObjectDestroyed()
    {
        GameObject spawnerObj = GameObject.Find("ZombieSpawner");
        ZombieWaveSpawn spawner = spawnerObj.GetComponent<ZombieWaveSpawn>();
        spawner.spawning = false;

        StartCoroutine(WaitForFailedGame());
    }

    /// <summary>
    /// The delay is counted in frames, not seconds: 90 end-of-frame waits, which is about 1.5 s at
    /// 60 fps.
    /// </summary>
    IEnumerator WaitForFailedGame()
    {
        int frame = 0;
        while (frame < 90)
        {
            frame++;
            yield return new WaitForEndOfFrame();
        }

        NetworkManager.Instance.SendProtocol(new FailedGame(WNetworkViewBase.sceneManagerViewID, 0), 0);
    }

    public void OnPlayerDead()
    {
        GlobalPlayerInfo info = GameObject.Find("GlobalData").GetComponent<GlobalPlayerInfo>();

        // Training and EndlessChallenge modes do not show the death panel.
        if (info.currentGameMode == GameMode.Training || info.currentGameMode == GameMode.EndlessChallenge)
            return;
        Camera.mainCamera.gameObject.GetComponent<OverlayPanelGUI>().ShowPanel(PanelType.Dead);
    }

    public void OnFinishBattleScene()
    {
        // Only LANGame and InterGame send FinishGame; every other mode returns without sending
        // anything.
        if (GlobalPlayerInfo.Instance.currentGameMode != GameMode.LANGame && GlobalPlayerInfo.Instance.currentGameMode != GameMode.InterGame)
        {
            return;
        }

        NetworkManager.Instance.SendProtocol(new FinishGame(WNetworkViewBase.sceneManagerViewID, 0), 0);
    }

    //! quit multiplayer game and return to lobby | should be invoke when match over or failed
    public void QuiteMultiGame()
    {
        // Order matters: the host sends ReqEndGame before the module is removed and the connection
        // is closed, because nothing can be sent after Close.
        NetworkManager.Instance.UseRemoteServer = false;

        if (NetworkManager.Instance.IsHost)
        {
            NetworkManager.Instance.SendProtocol(new ReqEndGame(NetworkManager.Instance.PlayerID, 0), 0); 
        }

        NetworkManager.Instance.RemoveModule(MultiPlayerGameModule.Instance);
        MultiPlayerGameModule.Instance.Clear();
        NetworkManager.Instance.Close();
        Debug.Log("[Scene Manager] Close Network");

        GameObject.Find("ZombieSpawner").GetComponent<ZombieSpawnManager>().RemoveAllZombies();
        Debug.Log("[Scene Manager] Remove Zombies");

        // The local model is reset and kept, with only its network view removed. Remote players'
        // models are destroyed before the lobby loads.
        GameObject model = playerManager.MyPlayer.charModel;
        Destroy(model.GetComponent<WNetworkViewBase>());
        Debug.Log("[Scene Manager] Destroy Player Network View");
        model.GetComponent<PlayerControllerImp>().ResetPlayer();   
        Debug.Log("[Scene Manager] Reset Player");
   
        foreach (MultiPlayerData p in playerManager.OtherPlayerList)
        {
            Destroy(p.charModel);
        }
        Debug.Log("[Scene Manager] Destroy Model");
        Application.LoadLevel("Lobby");
    }

    public void OnSetItemViewID(string itemName, uint viewID)
    {
        // FindChild looks the item up by name under the item root, so item names need to be unique
        // among its children.
        GameObject item = sceneObjRoot.transform.FindChild(itemName).gameObject;
        DamagableItemNetworkView v = item.AddComponent<DamagableItemNetworkView>();
        v.ViewID = viewID;
    }

    /// <summary>
    /// Ends the loading phase: it stops the timeout, re-enables main panel input, sets up the
    /// turret, and on the host starts wave spawning. Destroying LoadingCamera removes the
    /// MultiSceneSyncLoader screen.
    /// </summary>
    public void StartGame()
    {
        StopCoroutine("WaitForGameStart");

        Camera.mainCamera.GetComponent<BattleSceneNGUI>().EnableMainPanelEvent = true;

        ObserveDenfendTurret();

        if (NetworkManager.Instance.IsHost)
        {
            GameObject spawnerObj = GameObject.Find("ZombieSpawner");
            ZombieWaveSpawn spawner = spawnerObj.GetComponent<ZombieWaveSpawn>();
            spawner.StartSpawner(spawner.gameObject.AddComponent<RemoteSpawnZombieImp>());
        }

        Destroy(GameObject.Find("LoadingCamera"));
    }

    public void OnFinishGame()
    {
        // DontRequireReceiver lets the message pass silently if no script on the camera handles
        // it.
        Camera.mainCamera.SendMessage("OnShowFinishScorePanel", "Complete", SendMessageOptions.DontRequireReceiver);
    }

    public void OnFailedGame()
    {
        Camera.mainCamera.SendMessage("OnShowFinishScorePanel", "Failed", SendMessageOptions.DontRequireReceiver);
        Debug.Log("OnFailedGame");

        // On the host, every object tagged Player gets an Invincible buff with duration 100000
        // once the game has failed.
        if (NetworkManager.Instance.IsHost)
        {
            GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
            foreach (GameObject p in players)
            {
                BuffBase buff = p.GetComponent<PlayerBuffManager>().AddBuff(PlayerBuff.Invincible);
                buff.duration = 100000;
            }
        }
    }

    public void OnPlayerDisconnected(int sid)
    {
        // The sid is cast to uint for the lookup; the model is destroyed before the slot is freed.
        MultiPlayerData player = playerManager.GetPlayerBySID((uint)sid);
        Destroy(player.charModel);
        playerManager.RemovePlayer(player.Slot);
    }

    public void OnInternetPlayerDisconnect(uint uid)
    {
        // Matches players by internetUID rather than session ID; each match has its model
        // destroyed and its slot removed.
        foreach (MultiPlayerData p in playerManager.PlayerList)
        {
            if (p.internetUID == uid)
            {
                Destroy(p.charModel);
                playerManager.RemovePlayer(p.Slot);
            }
        }
    }

    /// <summary>
    /// Every 0.5 s, for each protocol type, it takes the sends since the last sample and doubles
    /// them to get a per-second rate. It keeps the last 7 samples and stores their mean. For
    /// example, if the total goes from 10 to 16, the delta is 6 and the sample is 12/s. The first
    /// sample for a type counts the whole total, since the last count starts at 0.
    /// </summary>
    IEnumerator UpdateSendRate()
    {
        Dictionary<ushort, List<uint>> protoRateBuffer = new Dictionary<ushort, List<uint>>();
        Dictionary<ushort, uint> protoLastCount = new Dictionary<ushort, uint>();
        while (true)
        {
            foreach (ushort pType in NetworkManager.Instance.SendedProtocolCount.Keys)
            {
                if (!protoSendRate.ContainsKey(pType))
                    protoSendRate.Add(pType, 0);
                if (!protoRateBuffer.ContainsKey(pType))
                    protoRateBuffer.Add(pType, new List<uint>(8));
                if (!protoLastCount.ContainsKey(pType))
                    protoLastCount.Add(pType, 0);

                uint totalCount = NetworkManager.Instance.SendedProtocolCount[pType];
                uint newCount = totalCount - protoLastCount[pType];
                protoLastCount[pType] = totalCount;

                List<uint> buffer = protoRateBuffer[pType];
                buffer.Add(newCount << 1); // x / 0.5s interval = x * 2
                // The list holds at most 7 samples: the eighth is added first and then the oldest
                // is dropped.
                if (buffer.Count > 7)
                    buffer.RemoveAt(0);

                uint sum = 0;
                foreach (uint rate in buffer)
                    sum += rate;
                // The mean is over however many samples exist so far; for example, samples {12, 8}
                // give 10.
                protoSendRate[pType] = sum / (float)buffer.Count;
            }
            yield return new WaitForSeconds(0.5f);
        }
    }
}
