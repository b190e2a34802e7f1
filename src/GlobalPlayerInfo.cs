/*
 * Holds session-wide player state on one object that is kept across scene loads, while durable
 * values are read and written through PlayerStoreData.Instance. Instance finds that object by the
 * name "GlobalData". After each scene load it checks character unlock conditions, unlocks at most
 * one character, saves, and shows a board whose Yes handler selects that character. Escape starts
 * an exit path chosen by payChannel. Data is saved on destroy, quit and pause.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class GlobalPlayerInfo : MonoBehaviour
{
	public IAPPlugin payChannel = IAPPlugin.None;
	
	private ScriptLanguage language = 0;
	
	/// <summary>
	/// Decided on the first read while the field still equals None: Chinese for a Chinese system
	/// language, English for any other. The result is then cached.
	/// </summary>
	public ScriptLanguage Language
	{
		get
		{
			if (language == ScriptLanguage.None)
			{
				if (Application.systemLanguage == SystemLanguage.Chinese)
				{
					language = ScriptLanguage.Chinese;
				}
				else
				{
					language = ScriptLanguage.English;
				}
			}
			return language;
		}
	}
	
	public Font font;
	
	[HideInInspector]
	public string nextLevelName = null;
	[HideInInspector]
	public string lastLevelName = null;
	[HideInInspector]
	public int currentMapID = 0;
	
	[HideInInspector]
	public GameMode currentGameMode;
	
	[HideInInspector]
	public bool RemoveExperienceWeapon = false;
	
	public ShopSceneInfo shopSceneInfo = new ShopSceneInfo();
	
	public SelectCharSceneInfo selectCharSceneInfo = new SelectCharSceneInfo();
	
	public SelectLevelSceneInfo selectSceneInfo = new SelectLevelSceneInfo();
	
	public float SoundVol
	{
		get
		{
			return PlayerStoreData.Instance.settings.sound;
		}
		set
		{
			PlayerStoreData.Instance.settings.sound = value;
		}
	}
	
	public float MusicVol
	{
		get
		{
			return PlayerStoreData.Instance.settings.music;
		}
		set
		{
			// Besides saving, this applies the volume at once to this object's SoundFXController
			// and to the main camera's, if the camera has one.
			PlayerStoreData.Instance.settings.music = value;
			    this.GetComponent<SoundFXController>().Volume = value;
			    SoundFXController component = Camera.mainCamera.GetComponent<SoundFXController>();
			    if (component)
			    {
			        component.Volume = value;
			    }
		}
	}
	
	private int unlockCharID = 0;
	
	/// <summary>
	/// Returns the newly unlocked next map ID, or -1 when the current map is the last in its scene
	/// or the next map is already unlocked. mapIndex is the map's position within its scene: in
	/// scene 3, map 305 gives 5, and scene 11 subtracts 2 more, so 1104 gives 2. A mapIndex equal
	/// to the scene's map count marks the last map.
	/// </summary>
	public int UnlockNextMission()
	{
		int SceneID = MapData.GetSceneID(currentMapID);
		
		Debug.Log(" currentMapID =" + currentMapID);
		
		int mapIndex = 0;
		if(SceneID==11)
		{
			mapIndex = currentMapID - SceneID * 100-2;
		}else
		{
			 mapIndex = currentMapID - SceneID * 100;
		}
		
		Debug.Log("UnlockNextMission  mapIndex=" + mapIndex);
		
		// SceneDatas is zero-based, while scene IDs start at 1.
		if (StaticGameData.SceneDatas[SceneID - 1].maps.Count != mapIndex)
		{
			return PlayerStoreData.Instance.UnlockMap(currentMapID + 1);
		}
		else
		{
			return -1;
		}
	}
	
	public int SelectedCharID
	{
		get
		{
			return PlayerStoreData.Instance.selectedCharID;
		}
		set
		{
			PlayerStoreData.Instance.selectedCharID = value;
		}
	}
	
	[Obsolete("Using LocalStoredData.Instance Instead")]
	public CharacterStoreData SelectedCharData
	{
		get
		{
			// Character IDs start at 1 and charData starts at index 0.
			return PlayerStoreData.Instance.charData[PlayerStoreData.Instance.selectedCharID - 1];
		}
	}
	
	public int playedSceneCountSinceLastAlert = 3;
	
	public int playedSceneCountSinceLastPromote = 2;
	
	public bool lastMissionSuccess = false;
	
	private GUIStyle infoMessageStyle;
	
	public int playTimeInSec = 60*6;   
	
	private Dictionary<int, List<MapStoreData>> mapAccess = null;
	
	private Dictionary<int, List<MapStoreData>> MapAccess
	{
		get
		{
			if (mapAccess == null)
			{
				mapAccess = new Dictionary<int, List<MapStoreData>>();
				foreach (MapStoreData mapStore in PlayerStoreData.Instance.mapData)
				{
					int SceneID = MapData.GetSceneID(mapStore.mapID);
					if (!mapAccess.ContainsKey(SceneID))
					{
						mapAccess.Add(SceneID, new List<MapStoreData>());
					}
					
					mapAccess[SceneID].Add(mapStore);
				}
			}
			return mapAccess;
		}
	}
	
	private static GlobalPlayerInfo playerInfo = null;
	
	/// <summary>
	/// Caches the component found on the "GlobalData" object at first access, so that object must
	/// exist in the scene at that moment.
	/// </summary>
	public static GlobalPlayerInfo Instance
	{
		get
		{
			if (playerInfo==null)
			{
				playerInfo = GameObject.Find("GlobalData").GetComponent<GlobalPlayerInfo>();
			}
			return playerInfo;
		}
	}
	
	private static bool _reBackNeedRestorePanel = false;
	
	public static bool ReBackNeedRestorePanel{
		set{
			_reBackNeedRestorePanel = value;
		}
		get{ return _reBackNeedRestorePanel; }
	}
	
	// Use this for initialization
	void Awake()
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		// Must run before any GetSceneScript lookup, including the ones in OnGUI.
		StaticGameScripts.LoadScriptResource(
			GameObject.Find("GlobalData").GetComponent<GlobalPlayerInfo>().Language);
		
		StartCoroutine(CheckNetwork.Instance.Check());
		
		// Keeps this object, and the reference that Instance caches, alive across scene loads.
		DontDestroyOnLoad(this.gameObject);
		
		InitModule();  
		
		infoMessageStyle = new GUIStyle();
		infoMessageStyle.font = font;
		infoMessageStyle.fontSize = (int)CsGUI.CY(30);
		infoMessageStyle.normal.textColor = Color.white;
		infoMessageStyle.alignment = TextAnchor.MiddleCenter;
		infoMessageStyle.fontStyle = FontStyle.Bold;
		infoMessageStyle.richText = true;
		infoMessageStyle.wordWrap = true;
		
		// The MusicVol setter only runs on change, so the saved volume is applied here.
		this.GetComponent<SoundFXController>().Volume = MusicVol;
		
		CsConst.RefreshNotificationPush();
	}
	
	void OnGUI()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (!GetComponent<CommonInfoBroad>().enabled)
			{
				// Two channels hand the exit prompt to an agent object found by name. The rest
				// show the game's own Yes/No exit board.
				switch (payChannel)
				{
				case IAPPlugin.NbPay:
					GameObject.Find("I91MobileAgent").GetComponent<NbSdkPayAgent>().ShowExitZHGame();
					break;
				case IAPPlugin.ThreehundredAndSixty:
					GameObject.Find("IThreeSixZeroAgent").GetComponent<ThreeSixZeroAgent>().QuitSdk();
					break; 
				case IAPPlugin.None:
				case IAPPlugin.IAppPay:
				case IAPPlugin.AndriodAppPay:
				case IAPPlugin.xiaomiPay:
				case IAPPlugin.UnicomPay:
					this.GetComponent<CommonInfoBroad>().ShowInfoBroad(Board.EXIT_GAME, 
					                                                   new CommonInfoBroad.ShowInfoFunc(ShowQuitGameInfo),
					                                                   StaticGameScripts.GetSceneScript("Setting").GetScript("Yes"),
					                                                   StaticGameScripts.GetSceneScript("Setting").GetScript("No"));
					break;
				}
			}
		}
	}
	
	private void OnDestroy()
	{
		SaveData();
	}
	
	private void OnApplicationQuit()
	{
		SaveData();
		NetworkManager.Instance.Close();
		
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
	}
	
	/// <summary>
	/// Skips unlock checks in the character selection and loading scenes. Everywhere else, an
	/// unlock may fire right after loading.
	/// </summary>
	private void OnLevelWasLoaded()
	{
		Screen.autorotateToPortrait = false;
		Screen.autorotateToPortraitUpsideDown = false;
		
		GetComponent<CommonInfoBroad>().enabled = false;
		if (Application.loadedLevelName != "SelectCharacter" && Application.loadedLevelName != "loadingPage")
		{
			CheckUnlockState();
		}
	}
	
	private void OnApplicationPause(bool bPause)
	{
		// Saves on both pause and resume.
		SaveData();
		CsConst.RefreshNotificationPush();
		
		if (bPause)
		{
			Screen.sleepTimeout = SleepTimeout.SystemSetting;
			
			if (GlobalPlayerInfo.Instance.payChannel == IAPPlugin.NbPay)
			{
				GameObject.Find("I91MobileAgent").GetComponent<NbSdkPayAgent>().UIPause91UIPage();
			}
		}
		else
		{
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
			CsConst.AdaptScreenOrientation();
			
			TaskModule.Instance.Init();
			StartCoroutine(CheckNetwork.Instance.Check());
		}
	}
	
	private void InitModule()
	{
		TaskModule.Instance.Init();
	}
	
	public void SaveData()
	{
		PlayerStoreData.Instance.SaveData();
	}
	
	/// <summary>
	/// On the unlock board, Yes selects the character stored by UnlockCharacter, keeping the
	/// current selection while that value is still 0, then loads "SelectHero".
	/// </summary>
	private void OnInfoBoardYes(Board boardID)
	{
		if (boardID == Board.EXIT_GAME)
		{
			Application.Quit();
		}
		else if (boardID == Board.UNLOCK_CHARACTER)
		{
			PlayerStoreData.Instance.selectedCharID = unlockCharID == 0 ? PlayerStoreData.Instance.selectedCharID : unlockCharID;
			Application.LoadLevel("SelectHero");
		}
	}
	
	private void OnInfoBoardBack(Board boardID)
	{
		selectCharSceneInfo.defaultCharID = 0;
	}
	
	private void ShowQuitGameInfo()
	{
		GUI.Label(CsGUI.CRect(245, 250, 525, 175), 
		          StaticGameScripts.GetSceneScript("Setting").GetScript("QuitGame"),
		          infoMessageStyle);
	}
	
	private void ShowUnlockCharacterInfo()
	{
		GUI.Label(CsGUI.CRect(245, 250, 525, 175), 
		          StaticGameScripts.GetSceneScript("Global").GetScript("UnlockInfo"),
		          infoMessageStyle);
	}
	
	/// <summary>
	/// Only the first locked character in index order 1, 2, 3 is tested. Index 1 needs map 304 to
	/// be accessible. Indexes 2 and 3 count maps with exactly 3 stars against their thresholds, so
	/// star values 3, 2, 3 count as 2.
	/// </summary>
	private void CheckUnlockState()
	{
		if (PlayerStoreData.Instance.charData[1].isLocked == true)
		{
			if (PlayerStoreData.Instance.IsMapAccessable(304))
			{
				UnlockCharacter(1);
			}
		}
		else if (PlayerStoreData.Instance.charData[2].isLocked == true)
		{
			int starCount = 0;
			foreach (var x in PlayerStoreData.Instance.mapData)
			{
				if (x.star == 3)
				{
					++starCount;
				}
			}
			
			if (starCount >= CsConst.UnLockBernardStars)
			{
				UnlockCharacter(2);
			}
		}
		else if (PlayerStoreData.Instance.charData[3].isLocked == true)
		{
			int starCount = 0;
			foreach (var x in PlayerStoreData.Instance.mapData)
			{
				if (x.star == 3)
				{
					++starCount;
				}
			}
			
			if (starCount >= CsConst.UnLockRubyStars)
			{
				UnlockCharacter(3);
			}
		}
	}
	
	/// <summary>
	/// id is the charData index. The character ID that is reported and stored is id + 1.
	/// </summary>
	private void UnlockCharacter(int id)
	{
		PlayerStoreData.Instance.charData[id].isLocked = false;
		Counter.OnUnlockChar(id + 1);
		
		this.GetComponent<CommonInfoBroad>().ShowInfoBroad(Board.UNLOCK_CHARACTER,
			new CommonInfoBroad.ShowInfoFunc(ShowUnlockCharacterInfo),
			StaticGameScripts.GetSceneScript("Global").GetScript("Check"));
			
		// Character ID 4 also receives gun 51 when it isn't owned yet.
		if (id + 1 == 4 && !PlayerStoreData.Instance.HasGun(51))
		{
			PlayerStoreData.Instance.BuyGun(51);
		}
			
		unlockCharID = id + 1;
		
		MobclickAgent.OnUnlockChar(PlayerStoreData.Instance.charData[id].charName, PlayerStoreData.Instance.Level, false);
		// Saved immediately so the unlock persists.
		SaveData();
	}
}
