/*
 * Draws a full-screen IMGUI overlay for the battle scene and, on each OnGUI call, picks one of
 * five panels by currentPanel: pause/task list, settings, death, shop or the end-of-battle balance
 * screen. ShowPanel and OnNofityBalance enable the component and choose the panel, and turning it
 * off sends OnOverlayPanelGUIClose. The balance screen has two pages. Coroutines write row offsets
 * and stamp rectangles into shared fields, the draw methods read those fields every frame, and
 * playAwardItemUIAnim keeps the buttons disabled while an animation chain runs. Awake must run
 * first: it copies and scales the GUI styles, loads the text scripts and task data, and builds the
 * shop showcase whose views hold this component as commonData.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;


public class OverlayPanelGUI : MonoBehaviour 
{
	/// <summary>
	/// Supplies PlayerBattleStatistics to the death panel and the SpecialSkillGUI that buying,
	/// equipping and unloading items refresh.
	/// </summary>
	public PlayerController characterController;
	public SpecialSkillGUI 	characterSkillGUI;
	
	/// <summary>
	/// Backing field for the SceneManager property; read it through that property so the lookup
	/// happens.
	/// </summary>
	private BattleSceneManager sceneManager;
	
	/// <summary>
	/// Read for the current map id, the game mode and the two volume settings.
	/// </summary>
	private GlobalPlayerInfo playerInfo;
		
	public GUISkin panelSkin;
	
	//settingPanel
	public Texture2D settingPanelBg;
	/// <summary>
	/// Scaled copy of the skin's labSettingItem style, used for the Music and Sound labels.
	/// </summary>
	private GUIStyle settingStyle;
	public HorizontalSlider	musicSlider;
	public HorizontalSlider	soundSlider;

	//shopPanel
	[HideInInspector]
	public HorizontalTouchSlidePanel shopShowCase;
	public Texture2D texShopBg;
	public Texture2D texShopItemBg;
	public Texture2D texShopNextBtn;
	
	/// <summary>
	/// These public styles are created in Awake and can be reached by the showcase views, which
	/// hold this component as commonData.
	/// </summary>
	[HideInInspector]
	public GUIStyle labItemNumStyle;
	[HideInInspector]
	public GUIStyle buyItemBtnStyle;
	[HideInInspector]
	public GUIStyle equipItemBtnStyle;
	[HideInInspector]
	public GUIStyle unequipItemBtnStyle;
	
	[HideInInspector]
	public TextScript uiText;
	
	public Texture texTaskPanelBg;
	public Texture texTaskItemBg;
	/// <summary>
	/// Button style shared by the pause panel and both balance pages; its font size and top padding
	/// are scaled in Awake.
	/// </summary>
	private GUIStyle taskBtnStyle;
	
	private GUIStyle waveStyle;
	/// <summary>
	/// Heading strings loaded once from the "Task" text script in Awake.
	/// </summary>
	private string passCondition;
	private string todayTask;
	
	/// <summary>
	/// Filled by TaskModule in Awake for map ids below 10000. Every draw loop indexes missionData
	/// with the same i as playertaskData, so the two lists are read in step.
	/// </summary>
	public MapTaskData maptaskData;
	public List<TaskData> playertaskData;
	public List<MissionData> missionData;
	
	//deathPanel
	public Texture texDiamond;
	public GUISkin mainMenuSkin;
	/// <summary>
	/// A single style shared by most labels. Each drawing step sets its size, alignment and colour
	/// before use, because the previous step leaves them changed.
	/// </summary>
	private GUIStyle textStyle;
	private GUIStyle giveupStyle;
	private GUIStyle againStyle;	
	/// <summary>
	/// Text script for the "Balance" scene, used for every string on the death panel and both
	/// balance pages.
	/// </summary>
	private TextScript deathScripts;
	
	//awardCountingPanel
	public Texture texBalanceBg;
	public Texture2D texAwardCountingBg;
	public Texture2D texTaskCountingBg;
	public Texture2D texStarCountingBg;

	public Texture2D texTimeIcon;
	public Texture2D texRecordIcon;
	public Texture2D texKillIcon;
	public Texture2D texHurtIcon;
	public Texture2D texAwardExpIcon;
	public Texture2D texAwardGoldIcon;
	public Texture2D texAwardDiamondIcon;	
	public Texture2D texPointIcon;
	public Texture2D texBestPointIcon;
	public Texture2D texTaskIcon;
	public Texture2D texSinaShareIcon;
	public Texture2D texTencentShareIcon;
	
	public Texture2D texFinishedMark;
	
	public Texture texStar1,texStar2,texStar3;
	public Texture texGold,texExp;
	
	/// <summary>
	/// Play time in seconds, formatted by CsUtil.GetStrBySeconds on the award rows.
	/// </summary>
	private int finishTime;
	private int finishDisplayTime;
	/// <summary>
	/// Star count from 1 to 3 selects texStar1, texStar2 or texStar3; any other value draws no
	/// star.
	/// </summary>
	private int displayStar;
	private int monsterKills;
	private MapData mapData;			
	private bool sharing;
	/// <summary>
	/// True while a balance slide-in or stamp chain runs; it greys out the balance buttons.
	/// </summary>
	private bool playAwardItemUIAnim;
	/// <summary>
	/// Select which balance page DrawBalancePanel shows; the award page wins when both are true.
	/// </summary>
	private bool showAwardCountPanel;
	private bool showTaskCountPanel;
	/// <summary>
	/// Set when OK is pressed on the task page, so that button stays disabled and the scene exit is
	/// requested once.
	/// </summary>
	private bool endMission;
	
	/// <summary>
	/// Star rectangle driven by StarSmash. On a failed battle StarSmash doesn't run and the
	/// rectangle keeps its earlier value, which is zero-size if it never ran.
	/// </summary>
	private Rect starRect;
	/// <summary>
	/// Area the award rows are laid out in; each row's rectangle is relative to this area.
	/// </summary>
	private Rect allAwardCountingArea = CsGUI.CRect(173, 170, 408, 425);
	/// <summary>
	/// Vertical offsets of the five award rows. Each starts at -104, one row height above the area,
	/// and slides to 5 + 83 * index.
	/// </summary>
	private float[] awardCountingItemY;
	/// <summary>
	/// Offsets for up to three task rows on the task page, each starting at -140, one row height
	/// above the area.
	/// </summary>
	private float[] taskCountingItemY;
	/// <summary>
	/// One stamp rectangle per player task, allocated in Awake and animated by
	/// SingleFinishMarkSmash.
	/// </summary>
	private Rect[] finishMarkRect;
	
	//others
	private Dictionary<int, Texture> taskIconMap = new Dictionary<int, Texture>();
	/// <summary>
	/// Vertical spacing between task rows on the pause panel: 97 units for a 93-unit row
	/// background.
	/// </summary>
	private int taskInterval = 97;
	
	public PanelType currentPanel;
	
	public PanelType CurrentPanel {
		get { return currentPanel; }
		
		set { currentPanel = value; }
	}
	
	/// <summary>
	/// Enables the overlay, so OnGUI starts running. For Balance it selects the award page, but
	/// unlike OnNofityBalance it resets no stats and starts no animation.
	/// </summary>
	public void ShowPanel(PanelType type) {
		enabled = true;
		currentPanel = type;
		if (type == PanelType.Balance) {
			this.showAwardCountPanel = true;
		}
	}
	
	/// <summary>
	/// Defaults to true and is set by OnNofityBalance. It picks the title text and colour, zeroes
	/// the gold and exp rows when false, gates StarSmash and is passed to OnExitBattleScene.
	/// </summary>
	private bool success = true;
	
	/// <summary>
	/// Finds the object named BattleSceneManager on first use and caches its component. Unity's
	/// overloaded bool test also treats a destroyed component as missing, which triggers a new
	/// lookup.
	/// </summary>
	private BattleSceneManager SceneManager
	{
		get {
			if (!sceneManager) {
				sceneManager = GameObject.Find("BattleSceneManager").GetComponent<BattleSceneManager>();
			}
			return sceneManager;
		}
	}
	
	/// <summary>
	/// Each style is copied with new GUIStyle before being changed, so scaling never changes the
	/// shared skin's own styles.
	/// </summary>
	void Awake()
	{
		waveStyle  = new GUIStyle(panelSkin.GetStyle("labZombieWave"));
		settingStyle 		 = new GUIStyle(panelSkin.GetStyle("labSettingItem"));
		textStyle = new GUIStyle(panelSkin.GetStyle("label"));
		taskBtnStyle 		= new GUIStyle(mainMenuSkin.GetStyle("btnSelectGame"));
		buyItemBtnStyle 	 = new GUIStyle(panelSkin.GetStyle("btnBuyItem"));
		equipItemBtnStyle 	 = new GUIStyle(panelSkin.GetStyle("btnEquipItem"));
		unequipItemBtnStyle  = new GUIStyle(panelSkin.GetStyle("btnUnequip"));
		
		// Font sizes are multiplied by CsGUI.YRate and truncated, e.g. 40 * 1.5 = 60 and 25 * 1.3
		// = 32.5, which becomes 32.
		waveStyle.fontSize 	   = (int)(waveStyle.fontSize * CsGUI.YRate);
		settingStyle.fontSize 	   = (int)(settingStyle.fontSize * CsGUI.YRate);
		taskBtnStyle.padding.top   = (int)CsGUI.CY(taskBtnStyle.padding.top);
		taskBtnStyle.fontSize 	   = (int)(taskBtnStyle.fontSize * CsGUI.YRate);
		buyItemBtnStyle.fontSize   = (int)(buyItemBtnStyle.fontSize * CsGUI.YRate);
		equipItemBtnStyle.fontSize = (int)(equipItemBtnStyle.fontSize * CsGUI.YRate);
		unequipItemBtnStyle.fontSize = (int)(unequipItemBtnStyle.fontSize *CsGUI.YRate);

		// Built from scratch with a fixed, unscaled 30-point bold white font taken from the panel
		// skin.
		labItemNumStyle = new GUIStyle();
		labItemNumStyle.font = panelSkin.font;
		labItemNumStyle.alignment = TextAnchor.UpperLeft;
		labItemNumStyle.fontSize = 30;
		labItemNumStyle.fontStyle = FontStyle.Bold;
		labItemNumStyle.normal.textColor = Color.white;
		
		uiText = StaticGameScripts.GetSceneScript("BattleScene");
		
		TextScript taskTextScript = StaticGameScripts.GetSceneScript("Task");
		passCondition = taskTextScript.GetScript("PassCondition");
		todayTask = taskTextScript.GetScript("TodayTask");
		
		deathScripts = StaticGameScripts.GetSceneScript("Balance");
		
		
		giveupStyle = new GUIStyle(mainMenuSkin.GetStyle("btnBuyItem"));
		againStyle =  new GUIStyle(mainMenuSkin.GetStyle("btnOperateItem"));
		
		giveupStyle.fontSize = (int)CsGUI.CY(giveupStyle.fontSize);
		giveupStyle.padding.top = (int)CsGUI.CY(giveupStyle.padding.top);
		againStyle.fontSize = (int)CsGUI.CY(againStyle.fontSize);
		againStyle.padding.top = (int)CsGUI.CY(againStyle.padding.top);
		
		if(GameObject.Find("GlobalData"))
		{
			playerInfo = GameObject.Find("GlobalData").GetComponent<GlobalPlayerInfo>();
		}

		// For map ids of 10000 and above the three task fields keep their serialized values.
		if( playerInfo.currentMapID < 10000 ){
			TaskModule.Instance.GetDataByScene( playerInfo.currentMapID, out maptaskData, out playertaskData, out missionData);
		}
		
		// One view per entry in StaticGameData.ItemList, each given this component and its texture
		// before it joins the panel. The panel's rectangle matches the area that DrawShopGUI opens
		// around OnDraw.
		List<ITouchSlidePanelView> showCaseItems = new List<ITouchSlidePanelView>();		
		List<ItemData> items = StaticGameData.ItemList;
		foreach( ItemData item in items ) {
			BattleShopShowcaseView showCaseItem = new BattleShopShowcaseView(item);
			showCaseItem.commonData = this;
			showCaseItem.LoadTexture();
			showCaseItems.Add(showCaseItem);
		}
		shopShowCase = new HorizontalTouchSlidePanel(CsGUI.CRect(60, 400, 900, 240), showCaseItems, 10);

		playerInfo = GameObject.Find("GlobalData").GetComponent<GlobalPlayerInfo>();
		
		// Park all five award rows above the area so the first slide-in starts off-screen.
		awardCountingItemY = new float[5];
		for(int i = 0; i< 5; i++) {
			awardCountingItemY[i] = -104;
		}
		
		// Sized only after playertaskData has been loaded, so it has one stamp per task.
		finishMarkRect = new Rect[playertaskData.Count];
		
		// Park the task rows one row height above their area.
		taskCountingItemY = new float[3];
		for (int i = 0; i< 3; i++) {
			taskCountingItemY[i] = -140;
		}

	}
	
	/// <summary>
	/// Every path that closes the overlay sets enabled = false, so this message tells other
	/// components on the same GameObject. DontRequireReceiver keeps it silent when nothing handles
	/// it.
	/// </summary>
	void OnDisable()
	{
		SendMessage("OnOverlayPanelGUIClose", SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// Draws the mask, then the chosen panel, then an invisible screen-sized button. IMGUI gives a
	/// click to the first control that handles it, so panel buttons still work and clicks elsewhere
	/// stop here. Depth -5 draws this above scripts with higher GUI.depth.
	/// </summary>
	private void OnGUI()
	{
		GUI.skin = panelSkin;
		GUI.depth = -5;
		GUI.Label(new Rect(0,0,Screen.width,Screen.height),string.Empty,"btnMask");
		#region draw panel page
		// A panel type with no case draws only the mask and the click blocker.
		switch(currentPanel)
		{
		case PanelType.Balance:
			DrawBalancePanel();
			break;
		
		case PanelType.Dead:
			DrawDeathPanel();
			break;
		
		case PanelType.Pause:
			DrawTaskPanel();
			break;
		
		case PanelType.Setting:
			DrawSettingPanel();
			break;
		
		case PanelType.Shop:
			DrawShopGUI();
			break;
		}

		GUI.Button(new Rect(0,0,Screen.width,Screen.height),string.Empty,"Label");
		#endregion
	}
		
	/// <summary>
	/// Pause panel: pass condition, mission description and today's tasks, with Exit, Settings and
	/// Continue buttons.
	/// </summary>
	private void DrawTaskPanel()
	{
		GUI.DrawTexture(CsGUI.CRect(96,58,849,640), texTaskPanelBg);
		
		textStyle.fontSize = (int)CsGUI.CY(35);
		textStyle.fontStyle = FontStyle.Bold;
		textStyle.alignment = TextAnchor.MiddleCenter;
		textStyle.normal.textColor = Color.green;
		GUI.Label(CsGUI.CRect(358, 70,307,50), passCondition, textStyle);
		textStyle.fontSize = (int)CsGUI.CY(25);
		textStyle.alignment = TextAnchor.UpperLeft;
		textStyle.normal.textColor = Color.white;
		GUI.Label(CsGUI.CRect(137, 134, 752, 90), maptaskData.MissionDescribe, textStyle);			
		
		// Task rows appear only when the player has tasks; row i starts at 281 + i * 97, so the
		// third row is at 475.
		if( playertaskData.Count != 0 )
		{
			textStyle.fontSize = (int)CsGUI.CY(35);
			textStyle.alignment = TextAnchor.MiddleCenter;
			textStyle.normal.textColor = Color.green;
			GUI.Label(CsGUI.CRect(359, 215, 307, 43), todayTask, textStyle);
			textStyle.fontSize = (int)CsGUI.CY(25);
			textStyle.alignment = TextAnchor.MiddleLeft;
			textStyle.normal.textColor = Color.white;
						
			for (int i= 0; i < playertaskData.Count; i++) {				 			
				GUI.DrawTexture(CsGUI.CRect(143, 281 + i * taskInterval, 748, 93),texTaskItemBg);
				// GetTaskIcon returns null when the icon can't be loaded.
				GUI.DrawTexture(CsGUI.CRect(153, 286 + i * taskInterval, 82, 84), GetTaskIcon(missionData[i].Image));
				GUI.Label(CsGUI.CRect(257, 294 + i * taskInterval, 284, 64), missionData[i].Des, textStyle);
				
				// Finished tasks show the finished stamp; others show progress as Arg / ObjValue2,
				// e.g. "3/10".
				if(playertaskData[i].State == TaskState.Finished) {
					GUI.Label(CsGUI.CRect(602, 275 + i * taskInterval, 168, 89), string.Empty, mainMenuSkin.GetStyle("labTaskFinished"));
				} else {
					textStyle.alignment = TextAnchor.MiddleCenter;
					GUI.Label(CsGUI.CRect(624, 301 + i * taskInterval, 131, 51), playertaskData[i].Arg + "/" + missionData[i].ObjValue2, textStyle);
				}
				GUI.Label(CsGUI.CRect(759, 296 + i * taskInterval, 60, 65), string.Empty, mainMenuSkin.GetStyle("labGoldIcon"));
				textStyle.alignment = TextAnchor.MiddleLeft;				
				GUI.Label(CsGUI.CRect(820, 296 + i * taskInterval, 136, 54), missionData[i].GainGold + string.Empty, textStyle);
			}
		}
		
		// Exit puts Time.timeScale back to 1 before leaving. Scene games exit without success and
		// load SelectLevel. Endless mode ends the challenge and switches to the award page,
		// without running OnNofityBalance's resets or animation.
		if(GUI.Button(CsGUI.CRect(225, 575, 206, 89), StaticGameScripts.GetSceneScript("Task").GetScript("Exit"), taskBtnStyle)) {
			Time.timeScale = 1;
			
			if( playerInfo.currentGameMode == GameMode.SceneGame)
			{
				SceneManager.OnExitBattleScene( false );
				Application.LoadLevel("SelectLevel");
			}
			else
			{
				SceneManager.OnEndEndlessChallenge();
				showAwardCountPanel = true;
				CurrentPanel = PanelType.Balance;
			}
		}
		
		// The Settings button draws the btnSetIcon background as its image and switches the panel
		// without closing the overlay.
		if(GUI.Button(CsGUI.CRect(475, 580, 76, 76), mainMenuSkin.GetStyle("btnSetIcon").normal.background, mainMenuSkin.GetStyle("btnOptions"))) {
			CurrentPanel = PanelType.Setting;
		}
		
		// Closing the overlay raises OnOverlayPanelGUIClose before the game is unpaused.
		if(GUI.Button(CsGUI.CRect(605, 575, 206, 89), StaticGameScripts.GetSceneScript("Task").GetScript("Continue"), taskBtnStyle)) {
			enabled = false;
			SceneManager.PauseGame(false);	
		}
		
		GUI.Button(new Rect(0,0,Screen.width,Screen.height),string.Empty,"Label");
	}
	
	/// <summary>
	/// Caches loaded icons by id under Resources path "Task/bg_mission_&lt;id&gt;". A failed load
	/// is not cached, so it is tried again on every call and returns null each time.
	/// </summary>
	public Texture GetTaskIcon(int id) {
		if(!taskIconMap.ContainsKey(id)) {
			Texture texture = Resources.Load("Task/bg_mission_" + id) as Texture;
			if(texture != null ) {
				taskIconMap.Add(id, texture);
			}
			else {
				return null;
			}
		}
		return taskIconMap[id];
	}
	
	/// <summary>
	/// Labels inside GUILayout.BeginArea are placed relative to the area, so (152, 80) lies inside
	/// the 495 x 394 background.
	/// </summary>
	private void DrawSettingPanel()
	{
		GUI.DrawTexture(CsGUI.CRect(263, 130, 495, 394),settingPanelBg);
		GUILayout.BeginArea(CsGUI.CRect(263, 130, 495, 394));
			GUI.Label(CsGUI.CRect(152, 80, 190, 60), StaticGameScripts.GetSceneScript("Setting").GetScript("Setting"), waveStyle);
			// contentColor tints the following labels and is set back to white so the sliders draw
			// untinted.
			GUI.contentColor = Color.blue;
				GUI.Label(CsGUI.CRect(115, 160, 120, 60), StaticGameScripts.GetSceneScript("Setting").GetScript("Music"), settingStyle);
			GUI.contentColor = Color.red;
				GUI.Label(CsGUI.CRect(115, 215, 120, 60), StaticGameScripts.GetSceneScript("Setting").GetScript("Sound"), settingStyle);
			GUI.contentColor = Color.white;
			// Each slider's value, kept between 0 and 1, is written straight into playerInfo on
			// every OnGUI call, with a thumb of 37 units scaled by CsGUI.CX.
			playerInfo.MusicVol = musicSlider.Draw( CsGUI.CRect(215, 180, 181, 13), 0f, 1f, playerInfo.MusicVol, 
                                  new Vector2( CsGUI.CX(37), CsGUI.CX(37) ));
			playerInfo.SoundVol = soundSlider.Draw( CsGUI.CRect(215, 240, 181, 13), 0f, 1f, playerInfo.SoundVol, 
                                  new Vector2( CsGUI.CX(37), CsGUI.CX(37) ));	
		GUILayout.EndArea();
		
		// Continue closes the overlay and unpauses directly rather than going back to the pause
		// panel.
		if(GUI.Button(CsGUI.CRect(450, 510, 131, 140), string.Empty, "btnContinue" )) {
			enabled = false;			
			SceneManager.PauseGame(false);
		}
	}
	
#region DrawBalancePanel
	
	/// <summary>
	/// Death panel: shows the revive price in diamonds, with a revive button and a give-up button.
	/// </summary>
	private void DrawDeathPanel()
	{
		textStyle.fontSize = (int)(50 * CsGUI.YRate);
		textStyle.alignment = TextAnchor.MiddleCenter;
		textStyle.normal.textColor = Color.red;
		GUI.Label(CsGUI.CRect(392, 419, 300, 90), deathScripts.GetScript("Text1"), textStyle);
		
		textStyle.fontSize = (int)(40 * CsGUI.YRate);
		textStyle.normal.textColor = Color.green;
		GUI.Label(CsGUI.CRect(240, 480, 535, 60), deathScripts.GetScript("Text2"), textStyle);
		
		GUI.DrawTexture(CsGUI.CRect(608, 550, 60, 60), texDiamond);
		textStyle.fontSize = (int)(45 * CsGUI.YRate);
		textStyle.normal.textColor = Color.white;
		// Looked up on every draw call; ResurrectionDiamond is both the shown price and the
		// affordability check.
		PlayerBattleStatistics playerStatistic = characterController.GetComponent<PlayerBattleStatistics>();
		GUI.Label(CsGUI.CRect(630, 555, 120, 55), "X" + playerStatistic.ResurrectionDiamond, textStyle);
		
		// If the price is above the player's diamonds, OnNotEnoughDiamond is sent and the panel
		// stays open. Otherwise the overlay closes, the larger of CsConst.BASE_RESURRECTION_COST
		// and the price is deducted, and the event handler is notified before the controller tries
		// resurrection.
		if(GUI.Button(CsGUI.CRect(608, 612, 120, 57), deathScripts.GetScript("Again"), giveupStyle)) {
			if(playerStatistic.ResurrectionDiamond > PlayerStoreData.Instance.Diamond) {
				SendMessage("OnNotEnoughDiamond", SendMessageOptions.DontRequireReceiver);
			} else {		
				enabled = false;
				PlayerStoreData.Instance.Diamond -= Mathf.Max( CsConst.BASE_RESURRECTION_COST, playerStatistic.ResurrectionDiamond);
				this.GetComponent<BattleGUIEventHandler>().OnManualResurrectionAfterDeath();
				characterController.OnTryResurrection();	
			}
		}
		// Give up closes the overlay and hands control to BattleGUIEventHandler.
		if(GUI.Button(CsGUI.CRect(300, 612, 120, 57), deathScripts.GetScript("Giveup"), againStyle)) {
			enabled = false;	
			this.GetComponent<BattleGUIEventHandler>().OnGiveupAfterDeath();
		}
		
		GUI.Button(new Rect(0,0,Screen.width,Screen.height),string.Empty,"Label");
	}
	
	/// <summary>
	/// Called at the end of a battle. It stores the results, resets the page and animation flags,
	/// and starts the award slide-in. The buttons stay disabled until AwardItemSlideIn clears
	/// playAwardItemUIAnim.
	/// </summary>
	public void OnNofityBalance(int playTime, int playTimeRecord, int kills, int starNum, MapData mapdata, bool success = true)
	{
		enabled = true;		
		this.success = success;
		CurrentPanel = PanelType.Balance;
		finishTime = playTime;
		mapData = mapdata;
		monsterKills = kills;
		displayStar = starNum;
		showAwardCountPanel = true;
		sharing = false;
		playAwardItemUIAnim = true;
		showTaskCountPanel = false;
		StartCoroutine(AwardItemSlideIn());
	}
	
	/// <summary>
	/// The award page comes first; its button switches to the task page when the player has tasks.
	/// </summary>
	private void DrawBalancePanel()
	{
		if (showAwardCountPanel) {			
			DrawAwardCountingPanel();
		} else if (showTaskCountPanel) {
			DrawTaskCountingPanel();
		}
	}
	
	/// <summary>
	/// Starts all five row slides together, waits 20 frames, then on success starts the star stamp
	/// and re-enables the buttons. The slowest row, index 4, goes from -104 to 337, which takes 18
	/// steps of 25, so every row has arrived within the wait.
	/// </summary>
	IEnumerator AwardItemSlideIn()
	{
		StartCoroutine(SingeAwardItemSlideIn(0));
		StartCoroutine(SingeAwardItemSlideIn(1));
		StartCoroutine(SingeAwardItemSlideIn(2));
		StartCoroutine(SingeAwardItemSlideIn(3));
		StartCoroutine(SingeAwardItemSlideIn(4));
		
		int frameCount = 0;
		while(frameCount < 20) {
			frameCount ++;
			yield return new WaitForEndOfFrame();
		}
		
		if (success) {
			StartCoroutine(StarSmash());
		}
		playAwardItemUIAnim = false;
	}
	
	/// <summary>
	/// Moves a row down 25 units per frame and snaps it to its target, e.g. index 1: -104 + 8 * 25
	/// = 96 passes 88, so it stops at 88. A row already at its target, as after an earlier run,
	/// just snaps.
	/// </summary>
	IEnumerator SingeAwardItemSlideIn(int index)
	{
		int targetY = 5 + 83 * index;
		while(awardCountingItemY[index] < targetY)
		{ 			
			awardCountingItemY[index] += 25;
			if(awardCountingItemY[index] >= targetY) {
				break;
			}
			yield return new WaitForEndOfFrame();
		}
		
		awardCountingItemY[index] = targetY;
	}
	
	/// <summary>
	/// Shrinks the star from 358 x 378 to 158 x 178 over five frames with t = 0.2, 0.4 ... 1.0, so
	/// it ends exactly on the smaller rectangle.
	/// </summary>
	IEnumerator StarSmash()
	{
		int frameCounter = 0;
		while(frameCounter < 5) {
			frameCounter ++;
			starRect = CsGUI.LerpRect(CsGUI.CRect(530,120,358,378), CsGUI.CRect(630,220,158,178),frameCounter*0.2f);
			yield return new WaitForEndOfFrame();
		}
		
	}
	
	/// <summary>
	/// Stamps finished tasks one after another, starting them 30 frames apart, and stops waiting
	/// once the last index has been started. With states Finished, Unfinished, Finished, stamp 0
	/// starts at once, stamp 2 after 30 frames, and then the buttons are re-enabled; with none
	/// finished they are re-enabled at once.
	/// </summary>
	IEnumerator FinishMarkSmash()
	{
		int frameCount = 0;
		int smashCount = 0;
		for(int i = 0; i < playertaskData.Count; i++) {
			if(playertaskData[i].State == TaskState.Finished) {
				StartCoroutine(SingleFinishMarkSmash(i));
				if(i + 1== playertaskData.Count) {
					break;
				}
				while(frameCount < (smashCount + 1) * 30) {
					frameCount ++;
					yield return new WaitForEndOfFrame();
				}
				smashCount ++;
			}
		}
		playAwardItemUIAnim = false;
	}
	
	/// <summary>
	/// Shrinks a stamp from 411 x 311 at (110, -90) to 211 x 111 at (210, 10) over five frames.
	/// </summary>
	IEnumerator SingleFinishMarkSmash(int index)
	{
		int frameCount = 0;
		while(frameCount < 5) {
			frameCount ++;
			finishMarkRect[index] = CsGUI.LerpRect(CsGUI.CRect(110, -90, 411, 311), CsGUI.CRect(210, 10, 211, 111), frameCount*0.2f);
			yield return new WaitForEndOfFrame();
		}		
	}
	
	/// <summary>
	/// Slides every task row in together, waits 5 frames per task, then starts the stamp chain. The
	/// wait counts frames only: with three tasks it is 15 frames, while row 2 needs 17 steps to go
	/// from -140 to 280.
	/// </summary>
	IEnumerator TaskItemSlideIn()
	{
		int frameCount = 0;
		for (int i = 0; i < playertaskData.Count; i++) {
			StartCoroutine(SingleTaskItemSlideIn(i));
		}
				
		while(frameCount < 5 * playertaskData.Count)
		{
			frameCount++;
			yield return new WaitForEndOfFrame();
		}
		
		StartCoroutine(FinishMarkSmash());
		
	}
	
	/// <summary>
	/// Row i targets 140 * i; e.g. index 1 goes from -140 to 160 after 12 steps of 25, then snaps
	/// to 140.
	/// </summary>
	IEnumerator SingleTaskItemSlideIn(int index)
	{
		int targetY = 140 * index;
		while(taskCountingItemY[index] < targetY)
		{ 			
			taskCountingItemY[index] += 25;
			if(taskCountingItemY[index] >= targetY) {
				break;
			}
			yield return new WaitForEndOfFrame();
		}		
		taskCountingItemY[index] = targetY;
	}
	
	/// <summary>
	/// Award page: success or failure title, rows for the mode, the star and a button that stays
	/// greyed out while sharing or animating.
	/// </summary>
	private void DrawAwardCountingPanel()
	{
		GUI.DrawTexture(CsGUI.CRect(137,  85, 738, 643), texBalanceBg);
		
		textStyle.fontSize = (int)CsGUI.CY(40);
		textStyle.fontStyle = FontStyle.Bold;		
		textStyle.normal.textColor = success ? Color.green : Color.red;
		textStyle.alignment = TextAnchor.MiddleCenter;
		GUI.Label(CsGUI.CRect(400, 95, 195, 60), success ? deathScripts.GetScript("Complete") : deathScripts.GetScript("Failed"), textStyle);
		
		textStyle.fontSize = (int)CsGUI.CY(30);
		textStyle.fontStyle = FontStyle.Bold;
		textStyle.normal.textColor = Color.white;
		
		GUILayout.BeginArea( allAwardCountingArea );
		{
			// Scene games on Survival or Defend maps use the kill layout and other maps the common
			// layout; every other game mode uses the endless layout.
			if (playerInfo.currentGameMode == GameMode.SceneGame) {
				if (SceneManager.mapType == GamePlayMode.Survival || SceneManager.mapType == GamePlayMode.Defend) {
					DrawKillAwardPanel();
				} else {
			    	DrawCommonAwardPanel();
				}
			} else {
				DrawEndlessAwardPanel();
			}
		}
		GUILayout.EndArea();
		
		GUI.DrawTexture(CsGUI.CRect(580, 175, 259, 439),texStarCountingBg);
		
		if (displayStar == 1) {
			GUI.DrawTexture(starRect, texStar1);
		}
		if (displayStar == 2) {
			GUI.DrawTexture(starRect, texStar2);
		}
		if (displayStar == 3) {
			GUI.DrawTexture(starRect, texStar3);
		}
		
		// GUI.enabled false draws the button greyed and makes it ignore clicks; it is set back to
		// true right after.
		GUI.enabled = !(sharing || playAwardItemUIAnim);
		if(GUI.Button(CsGUI.CRect(400, 610, 206, 89), playertaskData.Count == 0 ? deathScripts.GetScript("OK") : deathScripts.GetScript("Continue"), taskBtnStyle)) {	
			// In endless mode the daily diamond award is granted when CheckFirstTimeToday is true;
			// then the award is reset and the endless counters are saved.
			if (CommonFunction.CheckFirstTimeToday() && GlobalPlayerInfo.Instance.currentGameMode == GameMode.EndlessChallenge) {
				PlayerStoreData.Instance.Diamond += EndlessModeAward.AwardDiamond;
				EndlessModeAward.OnReset();
			}
			
			if (GlobalPlayerInfo.Instance.currentGameMode == GameMode.EndlessChallenge) {
				PlayerStoreData.Instance.EndlessTimesToday ++;
				PlayerStoreData.Instance.ChallengeEndlessTimes ++;
				PlayerStoreData.Instance.SaveData();
			}
			
			// With no tasks, the button unpauses and exits the scene. Otherwise it opens the task
			// page and starts the task slide-in, which disables the buttons again.
			if (playertaskData.Count == 0) {
				Time.timeScale = 1;
				SceneManager.OnExitBattleScene( success );
			} else {
				showAwardCountPanel = false;
				showTaskCountPanel = true;
				playAwardItemUIAnim = true;
				StartCoroutine(TaskItemSlideIn());
			}
		}
		GUI.enabled = true;
		
	}
	
	/// <summary>
	/// Each row sits in its own area at its animated offset. Index 0 is the top row at 5 and index
	/// 4 the bottom row at 337, so score is shown at the top.
	/// </summary>
	private void DrawEndlessAwardPanel()
	{		
		GUILayout.BeginArea(CsGUI.CRect(0, awardCountingItemY[4], 416, 104));
		if (CommonFunction.CheckFirstTimeToday() && GlobalPlayerInfo.Instance.currentGameMode == GameMode.EndlessChallenge) {
			DrawAwardCountingItem(texAwardDiamondIcon,deathScripts.GetScript("DiamondCollect"), EndlessModeAward.AwardDiamond.ToString());
		} else {
			// The diamond row replaces the gold row only when today's endless award applies.
			DrawAwardCountingItem(texAwardGoldIcon, deathScripts.GetScript("GoldCollect"), TaskModule.Instance.SceneGolds.ToString());
		}
		GUILayout.EndArea();
		
		GUILayout.BeginArea(CsGUI.CRect(0, awardCountingItemY[3], 416, 104));
		DrawAwardCountingItem(texKillIcon,deathScripts.GetScript("Kill"), monsterKills.ToString());
		GUILayout.EndArea();
		
		GUILayout.BeginArea(CsGUI.CRect(0, awardCountingItemY[2], 416, 104));
		DrawAwardCountingItem(texTimeIcon,deathScripts.GetScript("CostTime"),CsUtil.GetStrBySeconds(finishTime));
		GUILayout.EndArea();
		
		GUILayout.BeginArea(CsGUI.CRect(0, awardCountingItemY[1], 416, 104));
		DrawAwardCountingItem(texBestPointIcon,deathScripts.GetScript("BestScore"), PlayerStoreData.Instance.SelectedChar.endlessRecord.points.ToString());
		GUILayout.EndArea();
		
		GUILayout.BeginArea(CsGUI.CRect(0, awardCountingItemY[0], 416, 104));
		DrawAwardCountingItem(texPointIcon,deathScripts.GetScript("Score"), TaskModule.Instance.ScenePoints.ToString());
		GUILayout.EndArea();
		
	}
	
	
	/// <summary>
	/// Gold and exp show "0" on failure. The task row is green only when every scene task is
	/// finished, and the time row is green when finishTime is at most mapData.MaxTime.
	/// </summary>
	private void DrawCommonAwardPanel()
	{
		GUILayout.BeginArea(CsGUI.CRect(0, awardCountingItemY[4], 416, 104));
		DrawAwardCountingItem(texAwardGoldIcon,deathScripts.GetScript("GoldBonus"),success ? mapData.GainMoney.ToString() : "0");
		GUILayout.EndArea();
		
		GUILayout.BeginArea(CsGUI.CRect(0, awardCountingItemY[3], 416, 104));
		DrawAwardCountingItem(texAwardExpIcon,deathScripts.GetScript("ExpBonus"), success ? mapData.GainExp.ToString() : "0");
		GUILayout.EndArea();
		
		GUILayout.BeginArea(CsGUI.CRect(0, awardCountingItemY[2], 416, 104));
		DrawAwardCountingItem(texKillIcon,deathScripts.GetScript("Kill"),monsterKills.ToString());
		GUILayout.EndArea();
		
		GUILayout.BeginArea(CsGUI.CRect(0, awardCountingItemY[1], 416, 104));
		int finishedTaskNum = TaskModule.Instance.GetFinishedTaskNum(playerInfo.currentMapID);
		int sceneTaskNum = TaskModule.Instance.GetSceneTaskNum(playerInfo.currentMapID);
		
		DrawAwardCountingItem(texTaskIcon, deathScripts.GetScript("TaskGoal"), finishedTaskNum.ToString() + " / " + sceneTaskNum.ToString(), finishedTaskNum == sceneTaskNum);
		GUILayout.EndArea();
		
		
		GUILayout.BeginArea(CsGUI.CRect(0, awardCountingItemY[0], 416, 104));
		DrawAwardCountingItem(texTimeIcon,deathScripts.GetScript("CostTime"),CsUtil.GetStrBySeconds(finishTime), (finishTime <= mapData.MaxTime));
		GUILayout.EndArea();		
	}
	
	
	/// <summary>
	/// Same as the common layout, but the third row shows damage taken, formatted with thousands
	/// separators by "N0", and the top row shows kills.
	/// </summary>
	private void DrawKillAwardPanel()
	{
		GUILayout.BeginArea(CsGUI.CRect(0, awardCountingItemY[4], 416, 104));
		DrawAwardCountingItem(texAwardGoldIcon,deathScripts.GetScript("GoldBonus"),success ? mapData.GainMoney.ToString() : "0");
		GUILayout.EndArea();
		
		GUILayout.BeginArea(CsGUI.CRect(0, awardCountingItemY[3], 416, 104));
		DrawAwardCountingItem(texAwardExpIcon,deathScripts.GetScript("ExpBonus"), success ? mapData.GainExp.ToString() : "0");
		GUILayout.EndArea();
		
		GUILayout.BeginArea(CsGUI.CRect(0, awardCountingItemY[2], 416, 104));
		DrawAwardCountingItem(texHurtIcon,deathScripts.GetScript("Hurt"), TaskModule.Instance.SceneHurtDmg.ToString("N0"));
		GUILayout.EndArea();
		
		GUILayout.BeginArea(CsGUI.CRect(0, awardCountingItemY[1], 416, 104));
		int finishedTaskNum = TaskModule.Instance.GetFinishedTaskNum(playerInfo.currentMapID);
		int sceneTaskNum = TaskModule.Instance.GetSceneTaskNum(playerInfo.currentMapID);
		
		DrawAwardCountingItem(texTaskIcon, deathScripts.GetScript("TaskGoal"), finishedTaskNum.ToString() + " / " + sceneTaskNum.ToString(), finishedTaskNum == sceneTaskNum);
		GUILayout.EndArea();
		
		GUILayout.BeginArea(CsGUI.CRect(0, awardCountingItemY[0], 416, 104));
		DrawAwardCountingItem(texKillIcon,deathScripts.GetScript("Kill"), monsterKills.ToString(), (monsterKills >= mapData.MaxTime));
		GUILayout.EndArea();	
		
	}
	
	/// <summary>
	/// Layout of gold, exp, time, damage and kills, drawn without goal colours.
	/// </summary>
	private void DrawSurvivalAwardPanel()
	{
		GUILayout.BeginArea(CsGUI.CRect(0, awardCountingItemY[4], 416, 104));
		DrawAwardCountingItem(texAwardGoldIcon,deathScripts.GetScript("GoldBonus"),success ? mapData.GainMoney.ToString() : "0");
		GUILayout.EndArea();
		
		GUILayout.BeginArea(CsGUI.CRect(0, awardCountingItemY[3], 416, 104));
		DrawAwardCountingItem(texAwardExpIcon,deathScripts.GetScript("ExpBonus"), success ? mapData.GainExp.ToString() : "0");
		GUILayout.EndArea();
		
		GUILayout.BeginArea(CsGUI.CRect(0, awardCountingItemY[2], 416, 104));
		DrawAwardCountingItem(texTimeIcon,deathScripts.GetScript("CostTime"),CsUtil.GetStrBySeconds(finishTime));
		GUILayout.EndArea();
		
		GUILayout.BeginArea(CsGUI.CRect(0, awardCountingItemY[1], 416, 104));
		DrawAwardCountingItem(texHurtIcon,deathScripts.GetScript("Hurt"), TaskModule.Instance.SceneHurtDmg.ToString("N0"));
		GUILayout.EndArea();
		
		GUILayout.BeginArea(CsGUI.CRect(0, awardCountingItemY[0], 416, 104));
		DrawAwardCountingItem(texKillIcon,deathScripts.GetScript("Kill"), monsterKills.ToString());
		GUILayout.EndArea();		
	}
	
	/// <summary>
	/// Task page: the rows sit in nested areas, so each task's 140-unit slot is relative to the
	/// outer area at (173, 175).
	/// </summary>
	private void DrawTaskCountingPanel()
	{		
		GUI.DrawTexture(CsGUI.CRect(137,  85, 738, 643), texBalanceBg);
		
		textStyle.fontSize = (int)CsGUI.CY(40);
		textStyle.fontStyle = FontStyle.Bold;
		textStyle.normal.textColor = Color.green;
		textStyle.alignment = TextAnchor.MiddleCenter;
		GUI.Label(CsGUI.CRect(385, 95, 230, 60), deathScripts.GetScript("ShowTask"), textStyle);

		GUILayout.BeginArea(CsGUI.CRect(173, 175, 650, 415));
			for (int i = 0; i < playertaskData.Count; i++) {
				GUILayout.BeginArea(CsGUI.CRect(0, taskCountingItemY[i], 655, 140));
					DrawTaskCountingItem(missionData[i], playertaskData[i], i);
				GUILayout.EndArea();
			}
		GUILayout.EndArea();
		
		// endMission keeps the OK button disabled after its first press.
		GUI.enabled = !sharing && !playAwardItemUIAnim && !endMission;
		if(GUI.Button(CsGUI.CRect(400, 610, 206, 89), deathScripts.GetScript("OK"), taskBtnStyle)) {
			Time.timeScale = 1;
			endMission = true;
			SceneManager.OnExitBattleScene( success );
		}
		GUI.enabled = true;
		
	}	
	
	/// <summary>
	/// Leaves the number in whatever colour textStyle already has, which is white on the award
	/// page.
	/// </summary>
	private void DrawAwardCountingItem(Texture2D icon, string item, string number)
	{
		GUI.DrawTexture(CsGUI.CRect(0, 0, 416,104), texAwardCountingBg);
		GUI.DrawTexture(CsGUI.CRect(15, 11, 70, 70), icon);
		textStyle.alignment = TextAnchor.MiddleLeft;
		GUI.Label(CsGUI.CRect(120, 20, 150, 50), item, textStyle);
		textStyle.alignment = TextAnchor.MiddleCenter;
		GUI.Label(CsGUI.CRect(260, 25, 120, 50), number, textStyle);
	}
	
	/// <summary>
	/// Colours the number green when the goal is met and red otherwise, then sets it back to white
	/// for the next row.
	/// </summary>
	private void DrawAwardCountingItem(Texture2D icon, string item, string number, bool isReachGoal)
	{
		GUI.DrawTexture(CsGUI.CRect(0, 0, 416,104), texAwardCountingBg);
		GUI.DrawTexture(CsGUI.CRect(15, 11, 70, 70), icon);
		textStyle.alignment = TextAnchor.MiddleLeft;
		GUI.Label(CsGUI.CRect(120, 20, 150, 50), item, textStyle);
		textStyle.alignment = TextAnchor.MiddleCenter;
		textStyle.normal.textColor = isReachGoal ? Color.green : Color.red;
		GUI.Label(CsGUI.CRect(260, 25, 120, 50), number, textStyle);
		textStyle.normal.textColor = Color.white;
	}
	
	/// <summary>
	/// Resets font, weight and colour on each call because the previous row changes them; word wrap
	/// is turned on here and left on.
	/// </summary>
	private void DrawTaskCountingItem(MissionData mission, TaskData task, int index)
	{	
		textStyle.fontSize = (int)CsGUI.CY(30);
		textStyle.fontStyle = FontStyle.Bold;
		textStyle.normal.textColor = Color.white;
		
		GUI.DrawTexture(CsGUI.CRect(0, 0, 663, 150), texTaskCountingBg);
		GUI.DrawTexture(CsGUI.CRect(40, 25, 82, 84), GetTaskIcon(mission.Image));
		textStyle.alignment = TextAnchor.UpperLeft;
		textStyle.wordWrap = true;
		GUI.Label(CsGUI.CRect(150, 17, 270, 90), mission.Des, textStyle);
		
		GUI.DrawTexture(CsGUI.CRect(445, 40, 60,65), (Texture)texAwardGoldIcon);	
		textStyle.alignment = TextAnchor.MiddleCenter;
		GUI.Label(CsGUI.CRect(510, 50, 100, 40), "" + mission.GainGold, textStyle);
		
		textStyle.fontSize = (int)CsGUI.CY(25);
		textStyle.alignment = TextAnchor.UpperCenter;
		textStyle.normal.textColor = Color.green;
		GUI.Label(CsGUI.CRect(180, 90, 280, 40), task.Arg + "/" + mission.ObjValue2, textStyle);
		
		// The stamp is drawn rotated -20 degrees about a fixed pivot, and GUI.matrix is restored
		// so later controls are not rotated. Its rectangle is zero-size until that row's stamp
		// animation starts.
		if(task.State == TaskState.Finished) {
			Matrix4x4 originalMatrix = GUI.matrix;
			GUIUtility.RotateAroundPivot(-20,  new Vector2(CsGUI.CX(315), CsGUI.CY(66)));
			GUI.DrawTexture(finishMarkRect[index], texFinishedMark);
			GUI.matrix = originalMatrix;
		}
		
	}

	/// <summary>
	/// Shop strip with previous and next page buttons around the showcase; a click outside the
	/// strip closes the shop.
	/// </summary>
	private void DrawShopGUI()
	{		
		GUI.DrawTexture(CsGUI.CRect(0, 380, 1024, 265), texShopBg);
		if (GUI.Button(CsGUI.CRect(0, 445, 73, 103), string.Empty, "btnShopNextPage")) {
			shopShowCase.SlidePrevious();
		}
		// The next-page arrow is drawn with a negative width, which mirrors it from the right
		// edge.
		GUI.DrawTexture(CsGUI.CRect(1024, 445, -73, 103), texShopNextBtn);
		if(GUI.Button(CsGUI.CRect(951, 445, 73, 103), string.Empty, "Label")) {
			shopShowCase.SlideNext();
		}
		
		
		
		GUILayout.BeginArea(CsGUI.CRect(60, 400, 900, 240));
			shopShowCase.OnDraw();
		GUILayout.EndArea();
		
		// An invisible button over the strip takes clicks that miss the showcase, so only clicks
		// outside the strip reach the close button below.
		GUI.Button(CsGUI.CRect(0, 380, 1024, 265), string.Empty, "Label");
		if(GUI.Button(new Rect(0,0,Screen.width,Screen.height),string.Empty,"Label")) {
			this.GetComponent<BattleGUIEventHandler>().OnCloseShop();
		}
	}
	
	
	#endregion
	
	/// <summary>
	/// BuyType 0 pays in gold and 1 in diamonds; at least 1 is deducted. On success one item is
	/// added and SpecialSkillGUI refreshes its count. On failure a not-enough message for the
	/// currency is sent.
	/// </summary>
	public void BuyItem(ItemData item)
	{
		bool bFlag = false;
		
		if(item.BuyType == 0 && PlayerStoreData.Instance.Gold >= item.Price) {
			PlayerStoreData.Instance.Gold -= Mathf.Max(1, item.Price);
			bFlag = true;
		}
		if(item.BuyType == 1 && PlayerStoreData.Instance.Diamond >= item.Price) {
			PlayerStoreData.Instance.Diamond -= Mathf.Max(1, item.Price);
			bFlag = true;
		}
		if(bFlag) {
			PlayerStoreData.Instance.BuyItem(item.ItemID, 1);
			characterController.GetComponent<SpecialSkillGUI>().ResetItemNum(item.ItemID);
		} else {
			if(item.BuyType == 0) {
				SendMessage("OnNotEnoughGold", SendMessageOptions.DontRequireReceiver);
			} else {
				SendMessage("OnNotEnoughDiamond", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	/// <summary>
	/// Uses the first of the two slots holding an id below 1000, or slot 0 when both hold higher
	/// ids. E.g. [1005, 0] gives slot 1 and [1005, 1007] replaces 1005. A replaced item whose count
	/// is 0 is dropped from itemsList.
	/// </summary>
	public void EquipItem(ItemData item)
	{
		int slot = 0;
		for(; slot < 2; slot ++) {
			if(PlayerStoreData.Instance.itemPackage[slot] < 1000) {
				break;
			}
		}
		if(slot == 2 ) {
			slot = 0;
		}
		int originalId = PlayerStoreData.Instance.itemPackage[slot];
		PlayerStoreData.Instance.itemPackage[slot] = item.ItemID;
		characterController.GetComponent<SpecialSkillGUI>().ReloadItemSkill(slot, item.ItemID);
		CharacterItemData itemData = PlayerStoreData.Instance.GetItem(originalId);
		if(itemData != null && itemData.number == 0) {
			PlayerStoreData.Instance.itemsList.Remove(itemData);
		}
		
	}
	
	/// <summary>
	/// Finds the slot holding this item and does nothing if neither does. It then unloads the
	/// skill, empties the slot with id 0 and drops the item from itemsList when its count is 0.
	/// </summary>
	public void UnloadItem(ItemData item)
	{
		int slot = 0;
		for(; slot < 2; slot++) {
			if(PlayerStoreData.Instance.itemPackage[slot] == item.ItemID) {
				break;
			}
		}
		if(slot == 2) {
			return;
		}
		characterController.GetComponent<SpecialSkillGUI>().UnloadItemSkill(slot, item.ItemID);
		PlayerStoreData.Instance.itemPackage[slot] = 0;
		CharacterItemData itemData = PlayerStoreData.Instance.GetItem(item.ItemID);
		if(itemData != null && itemData.number == 0) {
			PlayerStoreData.Instance.itemsList.Remove(itemData);
		}
	}
}
