/*
 * Runs the level-select screen. Start is a coroutine: it prepares GUI styles scaled to the screen,
 * builds a panel of 14 scene rows and scrolls to the current scene. After one fixed update it
 * shows at most one alert board, and later a possible new-shop-item alert. Only then does it
 * enable the shop button. Map IDs encode the scene as mapID / 100 (304 is scene 3), and SceneDatas
 * is indexed by that scene minus 1. Whenever a board or panel opens, CanSlide(false) stops the
 * scene panel from scrolling. The board callbacks turn sliding back on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SelectLevelGUI : MonoBehaviour
{
#region Member variables.
	public GUISkin mySkin;
	public Texture2D texBackground;
	public Texture2D texLowerScreenFrame;
	
	// Scene move.
	public Texture2D[] texScenePreviews;
	public Texture2D texSceneViewBg;
	
	// Map Grade
	public Texture2D[] texMapGrade;
	public Texture2D texTarget;
	
	// Lock.
	public Texture2D texSceneMask;
	public Texture2D texSceneLock;
	public Texture2D texMapLock;
	
	// Common.
	public Texture texTaskPanelBg;
	public Texture texTaskItemBg;
	public Texture2D texPayDiamond;
	public Texture2D texStarIcon;
	
	/// <summary>
	/// Cache of task icons loaded on demand by GetTaskIcon.
	/// </summary>
	Dictionary<int, Texture> taskIconMap = new Dictionary<int, Texture>();
	
	[HideInInspector]
	public GUIStyle sceneViewNameStyle;
	[HideInInspector]
	public GUIStyle mapViewNameStyle;
	[HideInInspector]
	public GUIStyle unlockBtnStyle;
	[HideInInspector]
	public GUIStyle shopButtonStyle;
	
	[HideInInspector]
	public TextScript scripts;
	[HideInInspector]
	public VerticalTouchSlidePanel selectLevelPanel;
	[HideInInspector]
	public GlobalPlayerInfo playerData;
	
	/// <summary>
	/// Scene ID the player last tried to unlock, set by SceneView.
	/// </summary>
	[HideInInspector]
	public int tryUnlockID;
	/// <summary>
	/// Pulsing offset recomputed every OnGUI for views that animate.
	/// </summary>
	[HideInInspector]
	public float zoom;
	[HideInInspector]
	public int currentTotalStar;
	
	/// <summary>
	/// Stays false until Start finishes, so Shop presses are ignored while alerts are still being
	/// set up.
	/// </summary>
	private bool enableButton;
#endregion
#region Unity functions.
	void Awake()
	{
		enableButton = false;
	}
	
	IEnumerator Start ()
	{
		GameObject playerObject = GameObject.FindGameObjectWithTag("Player");
		playerObject.transform.position += new Vector3(0, 0, 10f);
		Time.timeScale = 1;
		playerData = GameObject.Find("GlobalData").GetComponent<GlobalPlayerInfo>();
		if (!playerData.GetComponent<SoundFXController>().AdSource.isPlaying)
		{
			playerData.GetComponent<SoundFXController>().AdSource.Play();
		}
		scripts = StaticGameScripts.GetSceneScript("SelectLevel");
		
		shopButtonStyle = new GUIStyle(mySkin.GetStyle("btnSelectGame"));
		// Font size and padding from the skin are scaled by CsGUI.CY to match the screen height.
		shopButtonStyle.fontSize = (int) CsGUI.CY(shopButtonStyle.fontSize);
		shopButtonStyle.padding.top = (int) CsGUI.CY(shopButtonStyle.padding.top);
		
		sceneViewNameStyle = new GUIStyle();
		sceneViewNameStyle.font = mySkin.font;
		sceneViewNameStyle.fontSize = (int) CsGUI.CY(30);
		sceneViewNameStyle.normal.textColor = Color.white;
		sceneViewNameStyle.alignment = TextAnchor.MiddleCenter;
		sceneViewNameStyle.fontStyle = FontStyle.Bold;
		sceneViewNameStyle.wordWrap = true;
		
		mapViewNameStyle = new GUIStyle(mySkin.GetStyle("labMapName"));
		mapViewNameStyle.fontSize = (int)CsGUI.CY(mapViewNameStyle.fontSize);
		
		unlockBtnStyle = new GUIStyle(mySkin.GetStyle("btnBuyItem"));
		unlockBtnStyle.alignment = TextAnchor.MiddleCenter;
		unlockBtnStyle.padding.top = 0;
		unlockBtnStyle.fontSize = (int) CsGUI.CY(30);
		
		// Read once here; the scene rows compare it with each scene's unlock requirement.
		currentTotalStar = PlayerStoreData.Instance.GetTotalStar();
		
		InitWorldMapPanel();
		int lastSelectMapID = playerData.selectSceneInfo.defaultMapID;
		// A stored map ID above 100 means a map was selected before, so its task panel opens
		// again.
		if (lastSelectMapID > 100)
		{
			OnSelectedMap(lastSelectMapID);
		}
		// Alerts wait one fixed update, so they come after the panel has been built and possibly
		// after the task panel has opened.
		yield return new WaitForFixedUpdate();
		
		CheckAlertBoard();
		
		// Shop alerts run only once scene 4 is accessible and more than one scene has been played
		// since the last alert.
		if (PlayerStoreData.Instance.IsSceneAccessable(4)
		    && playerData.playedSceneCountSinceLastAlert > 1)
		{
			yield return new WaitForSeconds(0.5f);
			CheckNewShopItem();
		}
		
		yield return new WaitForSeconds(0.2f);
		enableButton = true;
	}
	
	/// <summary>
	/// Only the first matching branch runs, so each check shows at most one board. The endless-mode
	/// unlock comes first and fires once, because its flag is saved.
	/// </summary>
	void CheckAlertBoard()
	{
		if (!PlayerStoreData.Instance.endlessModeUnlocked && PlayerStoreData.Instance.GetMapScore(304) > 0)
		{
			PlayerStoreData.Instance.endlessModeUnlocked = true;
			TaskModule.Instance.RandomTaskByMapId(CsConst.ENDLESS_MAPID);
			playerData.SaveData();
			CanSlide(false);
			GetComponent<CommonInfoBroad>().ShowInfoBroad(Board.UNLOCK_ENDLESS_GAME_MODE, ShowEndlessGameModeUnlocked, scripts.GetScript("Yes"), null);
		}
		else if (GlobalPlayerInfo.Instance.currentMapID / 100 >= PlayerStoreData.Instance.latestShowUnlockAlertSceneID
			&& GlobalPlayerInfo.Instance.lastLevelName != "Shop" && GlobalPlayerInfo.Instance.lastLevelName != "SelectHero"
			&& (GlobalPlayerInfo.Instance.currentMapID == 102
			|| GlobalPlayerInfo.Instance.currentMapID % 100 == 4)
			&& PlayerStoreData.Instance.GetMapScore(GlobalPlayerInfo.Instance.currentMapID) > 0
			&& !PlayerStoreData.Instance.IsSceneAccessable(GlobalPlayerInfo.Instance.currentMapID/100 + 1))
		{
			CanSlide(false);
			GetComponent<CommonInfoBroad>().ShowInfoBroad(Board.UNLOCK_SCENE, ShowUnlockSceneAlert, scripts.GetScript("Yes"), null);
			// Recording the next scene stops a repeat: after map 204 this stores 3, and 204 / 100
			// = 2 is below 3 on the next visit.
			PlayerStoreData.Instance.latestShowUnlockAlertSceneID = GlobalPlayerInfo.Instance.currentMapID/100 + 1;
		}
		else if (PlayerStoreData.Instance.IsMapAccessable(204)
		    && !playerData.lastMissionSuccess && playerData.lastLevelName == "BattleScene")
		{
			CanSlide(false);
			GetComponent<SalePromotion>().FailedBattleSell();
		}
		else if (PlayerStoreData.Instance.IsMapAccessable(203)
			&& playerData.playTimeInSec >= 360
			&& playerData.lastLevelName == "BattleScene")
		{
			CanSlide(false);
			GetComponent<ItemDiscount>().Show();
		}
		else
		{
			GuideManager.Instance.OnEnterSelectLevelScene();
		}
	}
	
	void InitWorldMapPanel()
	{
		List<ITouchSlidePanelView> panels = new List<ITouchSlidePanelView>();
		// One row per scene, from SceneDatas[0] to SceneDatas[13].
		for (int i = 0; i < 14; ++i)
		{
			SceneView sceneView = new SceneView(StaticGameData.SceneDatas[i], this);
			panels.Add(sceneView);
		}
		
		// Found the current map.
		selectLevelPanel =
			new VerticalTouchSlidePanel(CsGUI.CRect(40, 90, 900, 690, UIRelative.AllRelative), panels, 35, 200);
		int currentMapId = playerData.currentMapID;
		// With no current map, the highest stored map ID is used, never below 101.
		if (currentMapId == 0)
		{
			currentMapId = 101;
			foreach (MapStoreData map in PlayerStoreData.Instance.mapData)
			{
				if (map.mapID > currentMapId)
				{
					currentMapId = map.mapID;
				}
			}
		}
		else if (currentMapId == 102 && PlayerStoreData.Instance.IsMapAccessable(201))
		{
			currentMapId = 201;
		}
		else if (currentMapId % 100 == 4 && PlayerStoreData.Instance.IsMapAccessable(currentMapId + 97))
		{
			currentMapId += 100;
		}
		
		// IDs above 1000 always scroll to index 8; other IDs scroll to their scene minus 1, so 305
		// gives 2.
		if (currentMapId > 1000)
		{
			selectLevelPanel.CurrentIndex = 8;
		}
		else
		{
			selectLevelPanel.CurrentIndex = currentMapId / 100 - 1;
		}
	}
	
	void OnGUI()
	{
		// Swings between -15 and 15, at 5 radians per second of game time.
		zoom = Mathf.Sin(Time.time * 5) * 15;
		GUI.skin = mySkin;
		GUI.DrawTexture(new Rect(0.0f, 0.0f, Screen.width, Screen.height), texBackground);
		// Draw maps.
		ShowMap();
		// Draw slider.
		GUI.Label(CsGUI.CRect(877, 131, 13, 477, UIRelative.AllRelative), string.Empty, "verticleSliderBg");
		// The thumb is 123 tall on a 477 track, so it travels 354 as SlidePosPercentage goes from
		// 0 to 1.
		GUI.Label(CsGUI.CRect(877, 131 + selectLevelPanel.SlidePosPercentage * 354, 12, 123, UIRelative.AllRelative), string.Empty,
			"verticleSliderThumbBg");
		
		// Draw lower scene frame;
		GUI.DrawTexture(CsGUI.CRect(0, 651, 1024, 116, UIRelative.AllRelative), texLowerScreenFrame);
		
		// The button is drawn and processed every frame, but acts only once enableButton is true.
		if (GUI.Button(CsGUI.CRect(390, 680, 206, 89, UIRelative.AllRelative), scripts.GetScript("Shop"), shopButtonStyle) && enableButton)
		{
			GuideProcessBase guide = GuideManager.Instance.GetGuide(GuideIdentifier.EnterShopOperation);
			// Completes the shop-entry guide step only while that guide is in its first phase.
			if (guide != null && guide.Phase == 0)
			{
				guide.OnOperationComplete(true);
			}	
			LoadShopSceneAsync();
		}
	}
#endregion
#region Local functions.
	
	void ShowMap()
	{
		GUILayout.BeginArea(CsGUI.CRect(40, 90, 900, 550, UIRelative.AllRelative));
		selectLevelPanel.OnDraw();
		GUILayout.EndArea();
	}
	
	#region About Buy Gold & Diamond
	/// <summary>
	/// For the unlock boards, Yes turns sliding back on and runs the alert chain again, so the next
	/// pending board can appear.
	/// </summary>
	void OnInfoBoardYes(Board boardID)
	{
		if (boardID == Board.NEED_DIAMOND_TO_BUY_GOLD || boardID == Board.NEED_DIAMOND)
		{
			GetComponent<MoneyPurchasePanel>().ShowBuyDiamond();
			GetComponent<MoneyPurchasePanel>().SetActive(true);
		}
		else if (boardID == Board.NEED_GOLD)
		{
			GetComponent<MoneyPurchasePanel>().ShowBuyGold();
			GetComponent<MoneyPurchasePanel>().SetActive(true);
		}
		else if (boardID == Board.UNLOCK_MAP)
		{
			CanSlide(true);
			CheckAlertBoard();
		}
		else if (boardID == Board.UNLOCK_SCENE)
		{
			CanSlide(true);
			CheckAlertBoard();
		}
		else if (boardID == Board.UNLOCK_ENDLESS_GAME_MODE)
		{
			CanSlide(true);
			CheckAlertBoard();
		}
	}
	
	void OnInfoBoardBack(Board id)
	{
		if (id == Board.NEED_DIAMOND_TO_BUY_GOLD)
		{
			GetComponent<MoneyPurchasePanel>().SetActive(true);
		}
		// Sliding comes back only when no purchase, menu or discount panel is still open.
		if (!GetComponent<MoneyPurchasePanel>().enabled
			&& !GetComponent<MenuLayoutPanel>().enabled && !GetComponent<ItemDiscount>().enabled)
		{
			CanSlide(true);
		}
	}
	
	void ShowNeedDiamond()
	{
		GUI.Label(CsGUI.CRect(245, 250, 525, 175, UIRelative.AllRelative),
			StaticGameScripts.GetSceneScript("Shop").GetScript("NoDiamond"), sceneViewNameStyle);
	}

	void ShowNeedGold()
	{
		GUI.Label(CsGUI.CRect(245, 250, 525, 175, UIRelative.AllRelative),
			StaticGameScripts.GetSceneScript("Shop").GetScript("NoGold"), sceneViewNameStyle);
	}
	
	void ShowEndlessGameModeUnlocked()
	{
		GUI.Label(CsGUI.CRect(245, 250, 525, 175, UIRelative.AllRelative),
			scripts.GetScript("UnlockEndlessGameMode"), sceneViewNameStyle);
	}
	
	void ShowNotEnoughMoneyBroad(bool isGold)
	{
		CanSlide(false);
		// Money not enough
		if (isGold)
		{
			GetComponent<CommonInfoBroad>().ShowInfoBroad(Board.NEED_GOLD, ShowNeedGold, scripts.GetScript("Buy"),
				scripts.GetScript("Back"));
		}
		else
		{
			GetComponent<CommonInfoBroad>().ShowInfoBroad(Board.NEED_DIAMOND, ShowNeedDiamond, scripts.GetScript("Buy"),
				scripts.GetScript("Back"));
		}
	}
	
	void ShowUnlockSceneAlert()
	{
		GUI.Label(CsGUI.CRect(245, 250, 525, 175, UIRelative.AllRelative),
			scripts.GetScript("StarUnlockAlert"), sceneViewNameStyle);
	}
	
	#endregion
	
	#region Buy functions.
	void OnBuyGold()
	{
		GetComponent<MoneyPurchasePanel>().ShowBuyGold();
		CanSlide(false);
	}
	
	void OnBuyDiamond()
	{
		GetComponent<MoneyPurchasePanel>().ShowBuyDiamond();
		CanSlide(false);
	}
	#endregion
	
	void Back()
	{
		// The Player object is destroyed before leaving, and Start finds it again by tag.
		Destroy(GameObject.FindGameObjectWithTag("Player"));
		Application.LoadLevel("SelectHero");
	}
	
	void OnNotEnoughDiamond()
	{
		GetComponent<CommonInfoBroad>().ShowInfoBroad(Board.NEED_DIAMOND_TO_BUY_GOLD, ShowNeedDiamond, scripts.GetScript("Buy"),
			scripts.GetScript("Back"));
		// Hides the purchase panel while the board is up; the board's Back handler shows it again.
		GetComponent<MoneyPurchasePanel>().SetActive(false);
		CanSlide(false);
	}
	
	void OnPurchasePanelClose()
	{
		if (!GetComponent<MenuLayoutPanel>().enabled)
		{
			CanSlide(true);
		}
	}
	
	void OnShowPanel()
	{
		CanSlide(false);
	}
	
	void OnPanelClose()
	{
		CanSlide(true);
	}
	
	/// <summary>
	/// A successful load is cached; a failed load is not cached, so it is tried again on the next
	/// call and returns null.
	/// </summary>
	public Texture GetTaskIcon(int id)
	{
		if (!taskIconMap.ContainsKey(id))
		{
			Texture tex = Resources.Load("Task/bg_mission_" + id) as Texture;
			if (tex != null)
			{
				taskIconMap.Add(id, tex);
			}
			else
			{
				return null;
			}
		}
		return taskIconMap[id];
	}
	#endregion
	public void CanSlide(bool value)
	{
		selectLevelPanel.Active = value;
	}
	
	#region Map function

	public void OnSelectedMap(int mapID)
	{
		// The scene index comes from the map ID: 203 reads SceneDatas[1].
		playerData.nextLevelName = StaticGameData.SceneDatas[mapID/100 - 1].sceneName;
		playerData.currentMapID = mapID;
		MenuLayoutPanel menuPanel = GetComponent<MenuLayoutPanel>();
		// TaskModule fills the menu panel's task fields, and the Task panel opens only when it
		// reports success.
		if (TaskModule.Instance.GetDataByScene(mapID, out menuPanel.maptaskData,
			out menuPanel.playertaskData, out menuPanel.missionData))
		{
			menuPanel.ShowPanel(MenuPanelID.Task);
		}
	}
	
	/// <summary>
	/// Shows at most one alert, checking in this order: a new skill, a new innate, a skill upgrade,
	/// then an innate upgrade. The first hit resets the played-scene counter, which gates the next
	/// call in Start.
	/// </summary>
	void CheckNewShopItem()
	{
		foreach (SkillData skillData in StaticGameData.CharSkillData[playerData.SelectedCharID])
		{
			if (!PlayerStoreData.Instance.SelectedChar.HasSkill(skillData.SkillID)
				&& PlayerStoreData.Instance.Level >= skillData.GetUpgradeLv(1))
			{
				GetComponent<NewShopItemAlert>().Show(skillData.SkillID, AlertType.NewSkill);
				playerData.playedSceneCountSinceLastAlert = 0;
				return;
			}
		}
		
		for (int iti = CsConst.INNATE_BASEID + 1; iti < CsConst.INNATE_MAXID; ++iti)
		{
			if (PlayerStoreData.Instance.GetInnateLvl(iti) == 0
				&& StaticGameData.GetInnate(iti, 1).NeedCharLV <= PlayerStoreData.Instance.Level)
			{
				GetComponent<NewShopItemAlert>().Show(iti, AlertType.NewInnate);
				playerData.playedSceneCountSinceLastAlert = 0;
				return;
			}
		}
		
		foreach (CharacterSkillData data in PlayerStoreData.Instance.SelectedChar.obtainedSkillList)
		{
			if (!data.IsMaxLvl()
			    && PlayerStoreData.Instance.Level >= StaticGameData.GetSkillData(data.skillID).GetUpgradeLv(data.skillLevel + 1)
				&& PlayerStoreData.Instance.Gold >= StaticGameData.GetSkillData(data.skillID).GetUpgradePrice(data.skillLevel + 1))
			{
				GetComponent<NewShopItemAlert>().Show(data.skillID, AlertType.UpgradeSkill);
				playerData.playedSceneCountSinceLastAlert = 0;
				return;
			}
		}
		
		// While an innate cooldown is running, no innate-upgrade alert is offered.
		if (InnateManager.GetLeftCDTime() > 0)
		{
			return;
		}
		
		for (int iti = 6001; iti < 6008; ++iti)
		{
			CharacterInnateData innate = PlayerStoreData.Instance.GetInnate(iti);
			if (innate != null && !innate.IsMaxLevel()
				    && StaticGameData.GetInnate(iti, innate.level + 1).NeedCharLV <= PlayerStoreData.Instance.Level)
			{
				GetComponent<NewShopItemAlert>().Show(iti, AlertType.UpgradeInnate);
				playerData.playedSceneCountSinceLastAlert = 0;
				return;
			}
		}
	}
	
	#endregion
	
	public void LoadShopSceneAsync()
	{
		// Recording "SelectLevel" as the last level lets later scenes tell where the player came
		// from; CheckAlertBoard here skips the scene-unlock alert when lastLevelName is "Shop".
		GameObject.Find("GlobalData").GetComponent<GlobalPlayerInfo>().lastLevelName = "SelectLevel";
		GetComponent<UISceneLoadingMask>().Show(null);
		Application.LoadLevelAsync("Shop");
	}
}
