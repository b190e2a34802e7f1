/*
 * Drives a single-player battle from scene load to exit. Awake starts OnInitBattleScene, which
 * over several frames places the player, camera, scene items and zombie spawn manager, preloads
 * assets, plays the intro camera animation and fires OnInitializeFinished. When the camera
 * animation ends, or the pre-game guide ends, OnBeforeStartGame enables the controller for the
 * map's play mode and starts the matching spawner. Play time builds up in playTimeLength through
 * CountPlayTimeLength, which the pause, death, finish and exit paths call before reading it.
 * Finish, failure and endless-end paths freeze time, show the balance panel and save, and
 * OnExitBattleScene banks the totals and loads the next scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Battle scene manager. This will be the MAIN script in our battle scenes.
/// </summary>
public class BattleSceneManager : MonoBehaviour
{
    /// <summary>
    /// This class will read and spawn zombies, according to data retrieved from ScriptableObject.
    /// </summary>
    [HideInInspector]
    public ZombieSpawnManager spawnManager;
	
	/// <summary>
    /// Global player data. At the start of the battle scene, we will retrieve player's selection.
    /// </summary>
	[HideInInspector]
    public GlobalPlayerInfo playerData;
	
	/// <summary>
	/// Play mode of the current map, read from the map data during setup; it picks the spawner in
	/// OnBeforeStartGame, the scoring rule in OnFinishBattleScene and the HUD drawn in OnGUI.
	/// </summary>
	[HideInInspector]
	public GamePlayMode mapType;
	
	/// <summary>
	/// Font given to infoMsgStyle in Awake.
	/// </summary>
	public Font font;
	
	
	/// <summary>
	/// The on scene initialize finished.
	/// </summary>
	public OnSceneInitializeFinished OnInitializeFinished;
	
	
	/// <summary>
	/// Player object of the scene.
	/// </summary>
	private GameObject player;
	
	/// <summary>
	/// Time.time at which the current counted stretch began; CountPlayTimeLength adds the time
	/// since it to playTimeLength and moves it forward, and the resume paths reset it.
	/// </summary>
	private float startTimeStamp = 0.0f;
	
	/// <summary>
	/// Play time in seconds, reset during setup and again when the game starts; Time.time does not
	/// advance while Time.timeScale is 0, so frozen periods add nothing.
	/// </summary>
	private float playTimeLength = 0.0f;
	
	/// <summary>
	/// Set on player death so CountPlayTimeLength stops adding time until OnPlayerRebirth clears
	/// it.
	/// </summary>
	private bool pauseTimeCounting = false;
	
	/// <summary>
	/// Set once OnBeforeStartGame runs; before that, unpausing restores the time scale but leaves
	/// player input disabled.
	/// </summary>
	private bool startGame = false;
	
	/// <summary>
	/// Style for the endless-mode HUD labels, built in Awake only for local game modes.
	/// </summary>
	private GUIStyle infoMsgStyle = null;
	
	public Texture clicktextrue;
	
	/// <summary>
	/// Each spawner field is filled in by OnBeforeStartGame from the spawn manager's object, and
	/// only for the mode that is started, so the others stay unset.
	/// </summary>
	[HideInInspector]
	public ZombieWaveSpawn waveSpawner;
	
	[HideInInspector]
	public ZombieBossSpawn bossSpawner;
	
	[HideInInspector]
	public ZombieContinuousSpawn continuousSpawner;
	
	[HideInInspector]
	public ZombieEndlessWaveSpawn endlessSpawner;
	
	[HideInInspector]
	public ZombieAttackSpawn attackSpawner;
	
	/// <summary>
	/// Localized text for this scene, used for the endless HUD labels; it stays null in LAN and
	/// inter-game modes.
	/// </summary>
	private TextScript script = null;

    /// <summary>
    /// Banks the running interval before reading, so the value is current; the fraction is
    /// truncated, so 95.8 s reads as 95.
    /// </summary>
    public int PlayedTimeInSec
    {
        get
        {
            CountPlayTimeLength();
            return (int)playTimeLength;
        }
    }
	
	/// <summary>
	/// Requires an object named GlobalData. In LAN and inter-game modes nothing here is set up, and
	/// OnFinishBattleScene and OnPlayerDead return early in those modes too.
	/// </summary>
	void Awake()
	{
        playerData = GameObject.Find("GlobalData").GetComponent<GlobalPlayerInfo>();
        if (playerData.currentGameMode != GameMode.LANGame && playerData.currentGameMode != GameMode.InterGame)
		{
			script = StaticGameScripts.GetSceneScript("BattleScene");
			
			infoMsgStyle = new GUIStyle();
			infoMsgStyle.font = font;
			infoMsgStyle.fontStyle = FontStyle.Bold;
			infoMsgStyle.fontSize = (int)CsGUI.CY(20);
			infoMsgStyle.alignment = TextAnchor.MiddleCenter;
			infoMsgStyle.normal.textColor = Color.white;
			
			StartCoroutine(OnInitBattleScene());
			// Reports the mission start for the current map ID; OnExitBattleScene reports its end.
			MobclickAgent.OnBeginMission(playerData.currentMapID);
		}
	}

    /// <summary>
    /// During a local battle, when no overlay panel is showing and no guide is active, opens the
    /// pause panel, blocks UI events, freezes time, disables pad input and banks the played time so
    /// the pause is not counted.
    /// </summary>
    void OnApplicationPause()
    {
        if (playerData.currentGameMode != GameMode.LANGame && playerData.currentGameMode != GameMode.InterGame && !Camera.mainCamera.GetComponent<OverlayPanelGUI>().enabled && !GuideManager.Instance.Activated)
        {
            Camera.mainCamera.GetComponent<OverlayPanelGUI>().ShowPanel(PanelType.Pause);
            Camera.mainCamera.GetComponent<BattleSceneNGUI>().EnableEvent = false;
            Time.timeScale = 0.0f;
            player.GetComponent<PadInput>().enabled = false;
            CountPlayTimeLength();
        }
    }
	
	/// <summary>
	/// On init battle scene. Sets up the player, camera, scene items and spawner over several frames.
	/// </summary>
	/// <returns>
	/// The on init battle scene.
	/// </returns>
	public IEnumerator OnInitBattleScene()
	{
		// The scene must contain an object tagged Player. The controller and its local
		// implementation are added here at runtime and linked, and the implementation is
		// initialized with the character data chosen for play.
		player = GameObject.FindGameObjectWithTag("Player");
		SinglePlayerController playerController = player.AddComponent<SinglePlayerController>();
		LocalPlayerImp controllerImp = player.AddComponent<LocalPlayerImp>();

        controllerImp.InitPlayer(PlayerStoreData.Instance.GetGamingCharData());

        playerController.SetUse(controllerImp);
		
		// 禁用掉与玩家无关的处理
		player.GetComponent<PadInput>().ShowUI = false;
		// Input stays off until OnCameraAnimationEnd turns it back on.
		player.GetComponent<PadInput>().enabled = false;
		player.GetComponent<SpecialSkillGUI>().ShowUI = false;
		
		
		// Cleared here so a quit or a failure counts as unsuccessful; only OnFinishBattleScene
		// sets it to true.
		playerData.lastMissionSuccess = false;
		
		MapData mapData = StaticGameData.GetMapData(playerData.currentMapID);
		
		playTimeLength = 0;
		
		mapType = (GamePlayMode)mapData.MapType;
		
		
		// Each yield moves the rest of the setup to a later frame, so the work is spread out.
		yield return null;
		
		// The last two digits of the map ID set the camera yaw in 90-degree steps: index 1 gives
		// 135, and map 203 gives index 3 and a yaw of 135 + 180 = 315.
		int sceneIndex = playerData.currentMapID%100;
		Camera.mainCamera.transform.eulerAngles = new Vector3(45, 135 + 90 * (sceneIndex - 1), 0);
		
		Camera.mainCamera.GetComponent<CameraFollow>().player = player.transform;
		Camera.mainCamera.gameObject.AddComponent<SingleBattleNGUIEventHandler>();
		Counter.OnEnterScene(playerData.currentMapID);
		
		yield return null;
		
		if (this.GetComponent<FinishSceneStory>())
		{
			// The story component, if present, gets the map ID divided by 100, so map 1104 gives
			// 11.
			this.GetComponent<FinishSceneStory>().sceneID = playerData.currentMapID / 100;
		}
		
        // Optional per-map prefab of scene items, loaded from Resources by map ID; if it has a
        // child named BattleStart, the player takes that child's position and rotation.
        string sceneModelName = "SceneItem/SceneItem_" + playerData.currentMapID;
        GameObject itemsRoot = Resources.Load(sceneModelName) as GameObject;
        if (itemsRoot)
        {
            GameObject SceneRoot = Instantiate(itemsRoot) as GameObject;
            Transform playerSpawn = SceneRoot.transform.FindChild("BattleStart");
            if (playerSpawn)
            {
                player.transform.position = playerSpawn.position;
                player.transform.rotation = playerSpawn.rotation;
            }
        }
        // Player physics is turned on after positioning, whether or not the prefab was found.
        player.GetComponent<Rigidbody>().isKinematic = false;

		yield return null;
		
		// Requires an object tagged ZombieSpawner; it gets the map's level, the map ID, the wave
		// data keyed by the map data's ID, and a local zombie creator.
		spawnManager = GameObject.FindGameObjectWithTag("ZombieSpawner").GetComponent<ZombieSpawnManager>();
		spawnManager.zombieLevel = mapData.Level;	
        spawnManager.sceneID = playerData.currentMapID;
        Debug.Log("mapData.mapID=" + mapData.mapID);
		// Spawn mode...
		spawnManager.waveData = StaticGameData.MonsterWaves[mapData.mapID];
        spawnManager.createMethod = new CreateLocalZombieObj();
        spawnManager.InitialHealthBarPool();
		
		// Setup waits here until every preload copy has been created and destroyed.
		yield return StartCoroutine(PreloadSceneResources());
		
		CameraAnimationManager animationManager = Camera.mainCamera.GetComponent<CameraAnimationManager>();
		// The intro camera animation is chosen by play mode; the battle UI is enabled, but its
		// buttons and events stay off until OnCameraAnimationEnd.
		animationManager.PlayCameraAnimation((GamePlayMode)mapType);
		Camera.mainCamera.GetComponent<BattleSceneNGUI>().enabled = true;
		Camera.mainCamera.GetComponent<BattleSceneNGUI>().EnableEvent = false;
		Camera.mainCamera.GetComponent<BattleSceneNGUI>().ShowButton = false;
	
		// Handlers must be attached to OnInitializeFinished before setup reaches this point, since
		// the delegate is invoked directly.
		OnInitializeFinished();
	}
	
	/// <summary>
	/// Restores the UI and player input that were turned off during setup and tells the guide
	/// manager the battle has been entered; if a BattlePlayOperation guide exists, the game waits
	/// for OnPreGameGuideEnd, otherwise it starts right away.
	/// </summary>
	public void OnCameraAnimationEnd()
	{
		Camera.mainCamera.GetComponent<BattleSceneNGUI>().ShowButton = true;
		Camera.mainCamera.GetComponent<BattleSceneNGUI>().EnableEvent = true;
		
		// 开启玩家相关操作
		player.GetComponent<PadInput>().ShowUI = true;
		player.GetComponent<PadInput>().enabled = true;
		player.GetComponent<SpecialSkillGUI>().ShowUI = true;
		
		GuideManager.Instance.OnEnterBattleScene();
        if (GuideManager.Instance.GetGuide(GuideIdentifier.BattlePlayOperation) == null)
            StartCoroutine(OnBeforeStartGame());
    }

    /// <summary>
    /// Starts the game after the pre-game guide, the case in which OnCameraAnimationEnd does not
    /// start it.
    /// </summary>
    public void OnPreGameGuideEnd()
    {
        StartCoroutine(OnBeforeStartGame());
    }
	
	/// <summary>
	/// Restarts the play timer from the real start and marks the game as started. For each map mode
	/// it then enables that mode's controller on this object and, after one second of scaled time,
	/// fetches and starts the matching spawner component on the spawn manager's object. Endless
	/// mode has no controller and starts the repeating icon check instead, and a mode not listed
	/// starts nothing.
	/// </summary>
	private IEnumerator OnBeforeStartGame()
	{
		playTimeLength = 0.0f;
		startTimeStamp = Time.time;
		startGame = true;
		
		switch((GamePlayMode)mapType)
		{
		case GamePlayMode.KillZombie:
			this.GetComponent<KillZombieModeController>().enabled = true;
			yield return new WaitForSeconds(1);
			waveSpawner = spawnManager.GetComponent<ZombieWaveSpawn>();
            // The wave and endless spawners each receive a newly added local spawn implementation,
            // while the other spawners take no argument.
            waveSpawner.StartSpawner(spawnManager.gameObject.AddComponent<LocalSpawnZombieImp>());
			break;
		case GamePlayMode.Endless:
            Debug.Log("current mode  Endless");
			yield return new WaitForSeconds(1);
            // CheckIsZombieNearby first runs 1.5 s later and then every 2 s.
            InvokeRepeating("CheckIsZombieNearby", 1.5f, 2.0f);
			endlessSpawner = spawnManager.GetComponent<ZombieEndlessWaveSpawn>();
            endlessSpawner.StartSpawner(spawnManager.gameObject.AddComponent<LocalSpawnZombieImp>() as ISpawnZombie);
			break;
		case GamePlayMode.Escape:
			this.GetComponent<EscapeModeController>().enabled = true;
			yield return new WaitForSeconds(1);
			continuousSpawner = spawnManager.GetComponent<ZombieContinuousSpawn>();
			continuousSpawner.StartSpawner();
			break;
		case GamePlayMode.Defend:
			this.GetComponent<DefendModeController>().enabled = true;
			yield return new WaitForSeconds(1);
			attackSpawner = spawnManager.GetComponent<ZombieAttackSpawn>();
			attackSpawner.StartSpawner();				
			break;
		case GamePlayMode.Collect:
            Debug.Log("current mode  collect");
			this.GetComponent<CollectModeController>().enabled = true;
			yield return new WaitForSeconds(1);
			continuousSpawner = spawnManager.GetComponent<ZombieContinuousSpawn>();
			continuousSpawner.StartSpawner();			
			break;
		case GamePlayMode.DestroyObj:
			this.GetComponent<DestroyModeController>().enabled = true;
			yield return new WaitForSeconds(1);
			continuousSpawner = spawnManager.GetComponent<ZombieContinuousSpawn>();
			continuousSpawner.StartSpawner();
			break;
		case GamePlayMode.Survival:
			this.GetComponent<SurvivalModeController>().enabled = true;
			yield return new WaitForSeconds(1);
			continuousSpawner = spawnManager.GetComponent<ZombieContinuousSpawn>();
			continuousSpawner.StartSpawner();				
			break;
		case GamePlayMode.KillBoss:
			this.GetComponent<BossModeController>().enabled = true;
			yield return new WaitForSeconds(1);
			bossSpawner = spawnManager.GetComponent<ZombieBossSpawn>();
			bossSpawner.StartSpawn();
			break;
		}
	}
	
	/// <summary>
	/// Bumps both played-scene counters, resets the player, keeps the endless record if this run
	/// beat it, banks play time into the scene counter and the total, and restores the time scale.
	/// It then either plays the finish story or shows the loading mask and loads a menu scene.
	/// </summary>
	public void OnExitBattleScene(bool finished = false)
	{
        playerData.playedSceneCountSinceLastAlert++;
        playerData.playedSceneCountSinceLastPromote++;
		Camera.mainCamera.GetComponent<CameraFollow>().player = null;
		GameObject player  = GameObject.FindGameObjectWithTag("Player");
		player.GetComponent<PlayerControllerImp>().ResetPlayer();
        // In endless challenge the character's record is replaced only by a strictly higher point
        // total.
        if (playerData.currentGameMode == GameMode.EndlessChallenge && TaskModule.Instance.ScenePoints > PlayerStoreData.Instance.SelectedChar.endlessRecord.points)
        {
            PlayerStoreData.Instance.SelectedChar.endlessRecord.points = TaskModule.Instance.ScenePoints;
        }
		CountPlayTimeLength();
		Counter.OnExitScene(playTimeLength);
        // Total play time is stored in whole seconds, dropping the fraction.
        playerData.playTimeInSec += (int)playTimeLength;
		
        // The finish, fail and pause paths leave the time scale at 0, so it is restored before
        // leaving.
        Time.timeScale = 1.0f;

        MobclickAgent.OnEndMission();
		// For this one payment channel, its toolbar is shown again and its in-battle flag is
		// cleared.
		if (GlobalPlayerInfo.Instance.payChannel == IAPPlugin.NbPay)
		{
			GameObject.Find("I91MobileAgent").GetComponent<NbSdkPayAgent>().ShowNbToolBar();
			GameObject.Find("I91MobileAgent").GetComponent<NbSdkPayAgent>().StartBattleGame = false;
		}
		
		int lastScene = 0;
		
		// The finish story plays only on a finished run of a chapter's last map: maps in chapter
		// 11 end at index 5 and all others at 4, so 1105 and 304 qualify, and so does map 102;
		// every other case goes to the loading mask.
		if (playerData.currentMapID/100 == 11)
		{
			lastScene = 5;
		}
		else 
		{
			lastScene = 4;
		}
		if (finished && (playerData.currentMapID%100 == lastScene || playerData.currentMapID == 102))
		{
			this.GetComponent<FinishSceneStory>().enabled = true;
		}
		else
		{
			Camera.mainCamera.GetComponent<UISceneLoadingMask>().Show(null);
			
			// Story mode returns to level select, and the other modes return to hero select.
			if(playerData.currentGameMode == GameMode.Story)
				Application.LoadLevelAsync("SelectLevel");
			else
				Application.LoadLevelAsync("SelectHero");
		}
	}
	
	
	/// <summary>
	/// Raises the battle scene finish event. It will:
	/// 1. Save current campaign.
	/// 2. Show finish message (restart from story model).
	/// </summary>
	public void OnFinishBattleScene()
	{
        // Does nothing in LAN and inter-game modes.
        if (playerData.currentGameMode == GameMode.LANGame || playerData.currentGameMode == GameMode.InterGame)
            return;

		playerData.lastMissionSuccess = true;
		
		Camera.mainCamera.GetComponent<CameraFollow>().player = null;
		Camera.mainCamera.GetComponent<BattleSceneNGUI>().EnableEvent = false;

		playerData.UnlockNextMission();
		player.GetComponent<PadInput>().enabled = false;
		player.GetComponent<PlayerMovementMoter>().enabled = false;
		
		CountPlayTimeLength();
		
		Time.timeScale = 0.0f;
		
		// Previous best star count and best time for this map; a best time of 0 means none is
		// recorded.
		int prevScore = PlayerStoreData.Instance.GetMapScore(playerData.currentMapID);
		int prevBestTime = PlayerStoreData.Instance.GetMapBesttime(playerData.currentMapID);
		
		MapData mapData = StaticGameData.GetMapData(playerData.currentMapID);
		
		int score = 0;

        // Timed modes compare play time with the map's MaxTime and MinTime: at most MaxTime gives
        // 3 stars, above MinTime gives 1, and anything between gives 2. With MaxTime 60 and
        // MinTime 120, 50 s gives 3, 90 s gives 2 and 150 s gives 1. Survival and Defend compare
        // scene kills with the same fields: at least MaxTime gives 3, at least MinTime gives 2,
        // otherwise 1. Other modes score 0.
        switch ((GamePlayMode)mapType)
        {
            case GamePlayMode.KillZombie:
            case GamePlayMode.DestroyObj:
            case GamePlayMode.KillBoss:
            case GamePlayMode.Escape:
            case GamePlayMode.Collect:
                if (playTimeLength <= mapData.MaxTime)
                    score = 3;
                else if (playTimeLength > mapData.MinTime)
                    score = 1;
                else
                    score = 2;
                break;
            case GamePlayMode.Survival:
            case GamePlayMode.Defend:
                if (TaskModule.Instance.SceneKills >= mapData.MaxTime)
                    score = 3;
                else if (TaskModule.Instance.SceneKills >= mapData.MinTime)
                    score = 2;
                else
                    score = 1;
                break;
        }
		
		// Reports completion with remaining HP as a fraction of max, so 30 of 120 gives 0.25.
		Counter.OnCompleteScene(playTimeLength, playerData.SelectedCharID, 
			(float)player.GetComponent<CharacterStatus>().CurrentHp / (float)player.GetComponent<CharacterStatus>().MaxHp);

        // Three stars need every task of this map to be finished; otherwise the score is capped at
        // 2.
        if (score == 3 && !TaskModule.Instance.IsAllTaskFinished(playerData.currentMapID))
            score = 2;
		
		if (score == 3) MobclickAgent.OnMissionFullStarComplete(playerData.currentMapID);
		// The balance panel gets the previous best time, before it is updated below.
		Camera.main.GetComponent<OverlayPanelGUI>().OnNofityBalance((int)playTimeLength, prevBestTime, TaskModule.Instance.SceneKills, score, mapData, true);
		
		// The best time is replaced when this run is faster or none was recorded; the saved star
		// count only rises, so a 1-star replay of a 3-star map keeps 3.
		if (playTimeLength < prevBestTime || prevBestTime == 0)
			prevBestTime = (int)playTimeLength;
		
		
		if (score > prevScore)
		{
			prevScore = score;
			Debug.Log("update best star " + prevScore);
		}

        PlayerStoreData.Instance.SetMapScore(playerData.currentMapID, prevScore, prevBestTime);

        // Gold and experience are granted on every finish, not only the first.
        PlayerStoreData.Instance.Gold += mapData.GainMoney;
        PlayerStoreData.Instance.AddExp(mapData.GainExp);
				
        // The highest finished map ID only ever grows.
        if (playerData.currentMapID > PlayerStoreData.Instance.maxFinishedMapID)
        {
            PlayerStoreData.Instance.maxFinishedMapID = playerData.currentMapID;
        }
		
		playerData.SaveData();
	}
	
	
	/// <summary>
	/// Raises the battle scene failed event if player fails to do a mission.
	/// </summary> 
	public void OnFailedBattleScene()
	{
        // Freezes the battle as the finish path does but grants nothing and stores no score; the
        // balance panel shows 0 stars with the previous best time, and the data is still saved.
        playerData.lastMissionSuccess = false;
		Camera.mainCamera.GetComponent<CameraFollow>().player = null;
		Camera.mainCamera.GetComponent<BattleSceneNGUI>().EnableEvent = false;
		CountPlayTimeLength();		
		player.GetComponent<PadInput>().enabled = false;
		player.GetComponent<PlayerMovementMoter>().enabled = false;
		
		Time.timeScale = 0.0f;
		
		int prevBestTime = PlayerStoreData.Instance.GetMapBesttime(playerData.currentMapID);
		
		MapData mapData = StaticGameData.GetMapData(playerData.currentMapID);
		
		Camera.main.GetComponent<OverlayPanelGUI>().OnNofityBalance((int)playTimeLength, prevBestTime, TaskModule.Instance.SceneKills, 0, mapData, false);

		playerData.SaveData();
	}
	
	/// <summary>
	/// Ends an endless run and is reached from OnPlayerDead. Stars come from scene points: 30000 or
	/// more gives 3, 5000 or more gives 2, otherwise 1, so 12000 points give 2. The best time
	/// worked out here goes to the panel and is not written to the store.
	/// </summary>
	public void OnEndEndlessChallenge()
	{
		Camera.mainCamera.GetComponent<CameraFollow>().player = null;
		
		CountPlayTimeLength();
		Time.timeScale = 0.0f;
		
		int prevBestTime = PlayerStoreData.Instance.GetMapBesttime(playerData.currentMapID);
		
		MapData mapData = StaticGameData.GetMapData(playerData.currentMapID);
		
		if (playTimeLength < prevBestTime || prevBestTime == 0)
			prevBestTime = (int)playTimeLength;
		
		int stars = 1;
		
		if (TaskModule.Instance.ScenePoints >= 30000)
			stars = 3;
		else if (TaskModule.Instance.ScenePoints >= 5000)
			stars = 2;

        Camera.main.GetComponent<OverlayPanelGUI>().OnNofityBalance((int)playTimeLength, prevBestTime, TaskModule.Instance.SceneKills, stars, mapData, true);
		
		Counter.OnCompleteScene(playTimeLength, playerData.SelectedCharID, 
			(float)player.GetComponent<CharacterStatus>().CurrentHp / (float)player.GetComponent<CharacterStatus>().MaxHp);

        playerData.SaveData();
	}
	
	/// <summary>
	/// Ignored in LAN and inter-game modes.
	/// </summary>
	public void OnPlayerDead()
	{
        if (playerData.currentGameMode == GameMode.InterGame || playerData.currentGameMode == GameMode.LANGame)
            return;

		// Time is banked and then counting stops until OnPlayerRebirth, so time spent dead is left
		// out; the CountPlayTimeLength call inside OnEndEndlessChallenge therefore adds nothing.
		CountPlayTimeLength();
		
		pauseTimeCounting = true;
		
        if (playerData.currentGameMode == GameMode.EndlessChallenge)
        {
        	OnEndEndlessChallenge();   
        }
        else
        {
        	Camera.mainCamera.gameObject.GetComponent<OverlayPanelGUI>().ShowPanel( PanelType.Dead );
        }
	}
	
	
	/// <summary>
	/// Raises the player rebirth event.
	/// </summary>
	public void OnPlayerRebirth()
	{
		pauseTimeCounting = false;
		// Restarting the stamp here skips the interval the player spent dead.
		startTimeStamp = Time.time;
	}
	
	/// <summary>
	/// Pauses the game.
	/// </summary> 
	/// <param name='isPause'>
	/// Pause flag. Set to true if you want to pause game...
	/// </param>
    public void PauseGame(bool isPause, float delay = 0)
    {
        // WaitForSeconds counts scaled time, so a delayed call made while the time scale is 0 does
        // not finish until time runs again.
        if (delay > 0)
        {
            StartCoroutine(DelayPauseGame(isPause, delay));
            return;
        }
        // Pausing finds the player again, freezes time, disables input, animation and skills, and
        // banks play time. Unpausing always restores the time scale, but it re-enables the player
        // and restarts the stamp only once the game has started.
        if (isPause)
        {
            Time.timeScale = 0.0f;
            player = GameObject.FindGameObjectWithTag("Player");
            player.GetComponent<PadInput>().enabled = false;
            player.GetComponent<PlayerAnimation>().enabled = false;
            player.GetComponent<SpecialSkillsController>().enabled = false;

            CountPlayTimeLength();
        }
        else
        {
            Time.timeScale = 1.0f;
            if (startGame)
            {
                player.GetComponent<PadInput>().enabled = true;
                player.GetComponent<PlayerAnimation>().enabled = true;
                player.GetComponent<SpecialSkillsController>().enabled = true;
                startTimeStamp = Time.time;
            }
        }
    }

	IEnumerator DelayPauseGame(bool isPause, float delay)
	{
		yield return new WaitForSeconds(delay);
		PauseGame(isPause);
	}
	
	/// <summary>
	/// Finds the player again and passes its transform to AutoCollecting on each object tagged
	/// Gold; each of those objects must have a Gold component.
	/// </summary>
	public void CollectAllGold()
	{
		GameObject[] golds = GameObject.FindGameObjectsWithTag("Gold");
		player = GameObject.FindGameObjectWithTag("Player");
		Transform playerTrans = player.transform;
		foreach (GameObject gold in golds)
		{
			gold.GetComponent<Gold>().AutoCollecting(playerTrans);
		}	
	}
	
	/// <summary>
	/// Draws the HUD only in Endless mode once its spawner exists, showing wave count, points,
	/// kills and play time; it banks play time on every GUI call so the clock label stays current.
	/// </summary>
	void OnGUI()
	{
        GamePlayMode mapType = this.mapType;

        switch (mapType)
        {
            case GamePlayMode.Endless:
                if (endlessSpawner)
                {
                    CountPlayTimeLength();
                    GUI.Label(CsGUI.CRect(300, 60, 60, 30, UIRelative.AllRelative), script.GetScript("WaveNum") + " " + endlessSpawner.playedWaveCount, infoMsgStyle);
                    GUI.Label(CsGUI.CRect(350, 60, 165, 30, UIRelative.AllRelative), script.GetScript("Points") + " " + TaskModule.Instance.ScenePoints, infoMsgStyle);
                    GUI.Label(CsGUI.CRect(475, 60, 165, 30, UIRelative.AllRelative), script.GetScript("Kills") + " " + TaskModule.Instance.SceneKills, infoMsgStyle);
                    GUI.Label(CsGUI.CRect(600, 60, 165, 30, UIRelative.AllRelative), script.GetScript("Time") + " " + CsUtil.GetFullStrBySeconds((int)playTimeLength), infoMsgStyle);
                }
                break;
        }
	}

	/// <summary>
	/// Kills all zombies after 0.1 s, then runs the finish path after 2 more seconds, both in
	/// scaled time.
	/// </summary>
	IEnumerator WaitForFinishScene()
	{
		yield return new WaitForSeconds(0.1f);
		spawnManager.KillAllZombies();
		
		yield return new WaitForSeconds(2);
		OnFinishBattleScene();
	}
	
	/// <summary>
	/// Adds the time since startTimeStamp and moves the stamp to now, so a second call right after
	/// adds nothing. With the stamp at 10 and now at 25, it adds 15 and sets the stamp to 25. While
	/// counting is paused it leaves both untouched, so the resume paths must reset the stamp.
	/// </summary>
	private void CountPlayTimeLength()
	{
		if (pauseTimeCounting)
			return;
		
		playTimeLength += Time.time - startTimeStamp;
		startTimeStamp = Time.time;
	}

    /// <summary>
    /// Warms up assets by creating one copy of each, one per frame, and destroying every copy at
    /// the end. Zombie models come from the wave data keyed by the current map ID, created once per
    /// distinct model ID even when several zombie types share a model. The drop items, gold, buffs,
    /// skill effects and item effects follow.
    /// </summary>
    IEnumerator PreloadSceneResources()
    {
        List<GameObject> tempInstances = new List<GameObject>();
        Dictionary<int, GameObject> preloadPool = new Dictionary<int, GameObject>();
        MonsterWaveData waveData = StaticGameData.MonsterWaves[playerData.currentMapID];

        // 加载僵尸模型
        foreach (WaveInfo wave in waveData.zombieWaves)
        {
            foreach (WaveZombie zombie in wave.zombieList)
            {
                int modelID = StaticGameData.MonsterDatas[zombie.zombieID].ModelID;
                // The dictionary keeps duplicate model IDs from being created twice.
                if (!preloadPool.ContainsKey(modelID))
                {
                    preloadPool.Add(modelID, Instantiate(Resources.Load("zombie_" + modelID)) as GameObject);
                    yield return new WaitForEndOfFrame();
                }
            }
        }

        // 金币模型
        for (int i = 1; i <= 8; i++)
        {
            // Appending i gives the names DropItem_2101 through DropItem_2108.
            tempInstances.Add(Instantiate(Resources.Load("Item/DropItem_210" + i)) as GameObject);
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForEndOfFrame();
        tempInstances.Add(Instantiate(Resources.Load("Item/gold_1")) as GameObject);
        yield return new WaitForEndOfFrame();

        // 场景Buff图标
        tempInstances.Add(Instantiate(Resources.Load("Buff/PlayerTip")) as GameObject);
        yield return new WaitForEndOfFrame();
        tempInstances.Add(Instantiate(Resources.Load("Buff/Buff_ExtraAttack")) as GameObject);
        yield return new WaitForEndOfFrame();
        tempInstances.Add(Instantiate(Resources.Load("Buff/Buff_ExtraHP")) as GameObject);
        yield return new WaitForEndOfFrame();
        tempInstances.Add(Instantiate(Resources.Load("Buff/Buff_slow")) as GameObject);
        yield return new WaitForEndOfFrame();
        tempInstances.Add(Instantiate(Resources.Load("Buff/Buff_SpeedUp")) as GameObject);
        yield return new WaitForEndOfFrame();
        tempInstances.Add(Instantiate(Resources.Load("Buff/Buff_Stun")) as GameObject);
        yield return new WaitForEndOfFrame();
        tempInstances.Add(Instantiate(Resources.Load("Buff/Buff_vitality")) as GameObject);
        yield return new WaitForEndOfFrame();

        // 技能特效模型
        tempInstances.Add(Instantiate(Resources.Load("Skill/Rebirth")) as GameObject);
        yield return new WaitForEndOfFrame();
        tempInstances.Add(Instantiate(Resources.Load("Skill/TeddyBearDecoy")) as GameObject);
        yield return new WaitForEndOfFrame();
        tempInstances.Add(Instantiate(Resources.Load("Skill/Landmine")) as GameObject);
        yield return new WaitForEndOfFrame();
        tempInstances.Add(Instantiate(Resources.Load("Skill/SkillFX_5001")) as GameObject);
        yield return new WaitForEndOfFrame();
        tempInstances.Add(Instantiate(Resources.Load("Skill/SkillFX_5002")) as GameObject);
        yield return new WaitForEndOfFrame();
        tempInstances.Add(Instantiate(Resources.Load("Skill/SkillFX_5003")) as GameObject);
        yield return new WaitForEndOfFrame();
        tempInstances.Add(Instantiate(Resources.Load("Skill/SkillFX_5007")) as GameObject);
        yield return new WaitForEndOfFrame();
        tempInstances.Add(Instantiate(Resources.Load("Skill/SkillFX_5010")) as GameObject);
        yield return new WaitForEndOfFrame();
        tempInstances.Add(Instantiate(Resources.Load("Skill/SkillFX_5012")) as GameObject);
        yield return new WaitForEndOfFrame();
        tempInstances.Add(Instantiate(Resources.Load("Skill/SkillFX_5015")) as GameObject);
        yield return new WaitForEndOfFrame();
        tempInstances.Add(Instantiate(Resources.Load("Skill/SkillFX_5016")) as GameObject);
        yield return new WaitForEndOfFrame();
        tempInstances.Add(Instantiate(Resources.Load("Skill/SkillFX_5017")) as GameObject);
        yield return new WaitForEndOfFrame();
        tempInstances.Add(Instantiate(Resources.Load("Item/items effects_2")) as GameObject);
        yield return new WaitForEndOfFrame();

        // The copies were only needed for loading, so all of them are removed.
        foreach (GameObject g in tempInstances)
            Destroy(g);
        foreach (GameObject g in preloadPool.Values)
            Destroy(g);
    }

    /// <summary>
    /// With fewer than 6 live zombies, every one of them shows its icon. With 6 or more, all icons
    /// are hidden if any zombie is within 5 units of the player (squared distance under 25);
    /// otherwise the first 6 in the list show their icon and the rest keep their previous state.
    /// </summary>
    private void CheckIsZombieNearby()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        if (spawnManager.aliveZombies == null) return;
        int amount = spawnManager.CurrentAliveZombieNum;
        if (amount < 6)
        {
            foreach (GameObject o in spawnManager.aliveZombies)
                o.GetComponent<EnemyStatus>().ShowIcon = true;
            return;
        }
        else
        {
            bool nearby = false;
            foreach (GameObject o in spawnManager.aliveZombies)
            {
                if ((o.transform.position - player.transform.position).sqrMagnitude < 25)
                {
                    nearby = true;
                    break;
                }
            }
            if (nearby)
            {
                foreach (GameObject o in spawnManager.aliveZombies)
                    o.GetComponent<EnemyStatus>().ShowIcon = false;
            }
            else
            {
                for (int i = 0; i < 6; i++)
                {
                    spawnManager.aliveZombies[i].GetComponent<EnemyStatus>().ShowIcon = true;
                }
            }
        }
    }

    /// <summary>
    /// Signature of OnInitializeFinished, which takes and returns nothing.
    /// </summary>
    public delegate void OnSceneInitializeFinished();
}
