/*
 * Builds a full-screen IMGUI overlay that shows one of three menu panels: achievements, the daily
 * sign-in reward, or the current map's task briefing. ShowPanel records which panel to show and
 * enables the component, and for the task panel it also picks a recommended gun. OnGUI then
 * dispatches to the matching Draw method on every GUI pass. Awake preloads textures and styles and
 * builds the achievement slide list once. Every close or confirm path disables the component and
 * notifies sibling components through SendMessage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class MenuLayoutPanel : MonoBehaviour {

	public GUISkin menuSkin, taskSkin;
	public Texture2D goldIcon, diamondIcon,gradeIcon;
	public Texture texSignBg;
	/// <summary>
	/// Reward item icons loaded in Awake, in the same order as the sign reward item list.
	/// DrawSignPanel indexes this array with that list's indices, so the two must stay the same
	/// length.
	/// </summary>
	Texture[] texItems;
	GUIStyle signStyle, signBtnStyle;
	
	Texture texAchiveBg;
	[HideInInspector]
	public Texture texSingleAchieve,texSingleAchieveOverlay, texProcessBar1, texProcessBar2, texStar,texBgX;
	public GUIStyle achieveStyle;
	VerticalTouchSlidePanel achievePanel;
	
	public Texture texTaskPanelBg, texTaskItemBg, texBackIcon;
	Texture rcmGunIcon;
	int recommendGunID;
	[HideInInspector]
	public GUIStyle shopButtonStyle;
	GUIStyle changeButtonStyle, textStyle, recommendStyle;
	string todayTask,start,change,recommend;
	string gunPower;
	MenuPanelID panelID = MenuPanelID.Achieve;
	/// <summary>
	/// Icon caches keyed by image id; only textures that loaded successfully are stored.
	/// </summary>
	Dictionary<int, Texture> achieveIconMap = new Dictionary<int, Texture>();
	Dictionary<int, Texture> taskIconMap = new Dictionary<int, Texture>();
	/// <summary>
	/// Vertical spacing of task rows in reference units. Row i is drawn at 246 + i * 97, so row 2
	/// starts at 440.
	/// </summary>
	int taskInterval = 97;
	public MapTaskData maptaskData;
	public List<TaskData> playertaskData;
	public List<MissionData> missionData;
	/// <summary>
	/// Enabling the component is what lets Unity call OnGUI, so the chosen panel starts drawing on
	/// the next GUI pass. For the task panel, the recommended gun is chosen at random among the
	/// current map's Recommend ids that the player can use. Its id is kept so the change-weapon
	/// button can open the shop on that gun.
	/// </summary>
	public void ShowPanel(MenuPanelID panelID){
		
		this.panelID = panelID;
		
		enabled = true;
		if(panelID == MenuPanelID.Task){

			int[] rcmGunList = StaticGameData.GetMapData(GameObject.Find("GlobalData").GetComponent<GlobalPlayerInfo>().currentMapID).Recommend;
			List<WeaponData> usableGuns = new List<WeaponData>();
			foreach(int gunid in rcmGunList){
				if(PlayerStoreData.Instance.CanUseGun(gunid)){
					usableGuns.Add(StaticGameData.GetWeaponData(gunid));
				}
			}

			WeaponData recommendGun = usableGuns[UnityEngine.Random.Range(0, usableGuns.Count)];

			
			recommendGunID = recommendGun.id;
			rcmGunIcon = Resources.Load("Shop/bg_" + recommendGun.modelName) as Texture2D;
			// The power label is the localized "GunPower" text, a space, and the first entry of
			// the gun's power array.
			gunPower = StaticGameScripts.GetSceneScript("Shop").GetScript("GunPower") + " " + recommendGun.power[0];
		}
		// Broadcasts to every component on this GameObject; DontRequireReceiver means nothing
		// fails if none handles it.
		SendMessage("OnShowPanel", SendMessageOptions.DontRequireReceiver);
	}
	/// <summary>
	/// Builds the GUI styles and scales their font sizes and paddings through CsGUI.CY. It then
	/// loads the localized strings for the task panel.
	/// </summary>
	void Awake(){
		signStyle = new GUIStyle();
		signStyle.font = menuSkin.font;
		signStyle.fontStyle = FontStyle.Bold;
		
		signBtnStyle = new GUIStyle(menuSkin.GetStyle("btnGame"));
		signBtnStyle.alignment = TextAnchor.MiddleCenter;
		signBtnStyle.padding.top = (int)CsGUI.CY(-10);
		CsUtil.AdjustGUIStyle(ref signBtnStyle, 40);
		
		achieveStyle = new GUIStyle();
		achieveStyle.font = menuSkin.font;
		achieveStyle.fontStyle = FontStyle.Bold;
		achieveStyle.wordWrap = true;
		CsUtil.AdjustGUIStyle(ref achieveStyle, 40, Color.green, TextAnchor.MiddleCenter);

    
		List<DailyGain1.ItemUnit> items = StaticGameData.SignReward.DailyGain1.ItemList;
		int itemsCount = items.Count;
		texItems = new Texture[itemsCount];
		for(int i = 0;i<itemsCount;i++){
			texItems[i] = Resources.Load("Item/bg_" + items[i].ItemId) as Texture;
		}
		
		texAchiveBg = Resources.Load("Achievement/bg.achievebox") as Texture;
		texSingleAchieve = Resources.Load("Achievement/bg.achievebox2") as Texture;
		texSingleAchieveOverlay = Resources.Load("Achievement/bg_greenline") as Texture;
		texProcessBar1 = Resources.Load("Achievement/bg_jindutiao1") as Texture;
		texProcessBar2 = Resources.Load("Achievement/bg_jindutiao2") as Texture;
		texStar = Resources.Load("Achievement/bg_star_1") as Texture;
		texBgX = Resources.Load("Achievement/bg_X")as Texture;
		// The achievement list is built only here, so it shows achievement state as of Awake.
		InitAchieveContents();



		
		// Copies of skin styles are made so that scaling the font size and padding does not change
		// the shared skin.
		shopButtonStyle = new GUIStyle(taskSkin.GetStyle("btnSelectGame"));
		shopButtonStyle.fontSize = (int)CsGUI.CY(shopButtonStyle.fontSize);
		shopButtonStyle.padding.top = (int)CsGUI.CY(shopButtonStyle.padding.top);
		
		recommendStyle = new GUIStyle(taskSkin.GetStyle("labRecommend"));
		recommendStyle.fontSize = (int)CsGUI.CY(recommendStyle.fontSize);
		
		changeButtonStyle = new GUIStyle(taskSkin.GetStyle("btnChangeGun"));
		changeButtonStyle.fontSize = (int)CsGUI.CY(changeButtonStyle.fontSize);
		textStyle = new GUIStyle(taskSkin.GetStyle ("label"));

		
		TextScript textScript = StaticGameScripts.GetSceneScript("Task");
		todayTask = textScript.GetScript ("TodayTask");
		start = textScript.GetScript("Start");
		change=textScript.GetScript("ChangeWeapon");
		recommend=textScript.GetScript("Recommend");
	}
	
	/// <summary>
	/// Builds one slide entry per achievement group, where an achievement's index is ShowID * 10 +
	/// level. For each group that has finished achievements, the entry is the level of the most
	/// recently finished one. Next come the following level of each such group (for example ShowID
	/// 3 at level 2 adds index 33) and level 1 of each group with nothing finished. Hidden
	/// achievements are listed only when finished.
	/// </summary>
	void InitAchieveContents(){
		
		List<ITouchSlidePanelView> pList = new List<ITouchSlidePanelView>();
		
		Dictionary<int, int> processMap = new Dictionary<int, int>();

		

		List<AchieveData> achieveStateData = PlayerStoreData.Instance.achieveData.achieveData;
		// Only finished achievements remain, newest first, so the first match per ShowID in the
		// loop below keeps the most recently finished level.
		List<AchieveData> achieveStateDataSortedByTime = SortByTime (achieveStateData);

		foreach(AchieveData ad in achieveStateDataSortedByTime) {
			Achievement achd = StaticGameData.GetAchievement(ad.AchieveId);

			if(achd != null && !processMap.ContainsKey(achd.ShowID)){
				processMap.Add(achd.ShowID, achd.Level);
			}
		}

		List<int> tempList = new List<int>();
		List<int> sortedByShowId=new List<int>();
		List<Achievement> temp1=SortByShowId();
		// Groups are visited in ascending ShowID order, and sortedByShowId stops a ShowID from
		// being added twice. When the next level does not exist, nothing is added for that
		// achievement.
		foreach(Achievement tt in temp1){
			if(processMap.ContainsKey(tt.ShowID) && !(sortedByShowId.Contains(tt.ShowID))){
				Achievement next = StaticGameData.GetAchievement(tt.ShowID * 10 + processMap[tt.ShowID]+1);
				if(next!=null){
					tempList.Add(next.Index);
					sortedByShowId.Add(next.ShowID);
				}
			}else if(!sortedByShowId.Contains(tt.ShowID)){
				Achievement next1 = StaticGameData.GetAchievement(tt.ShowID*10+1);
				if(next1!=null){
					tempList.Add(next1.Index);
					sortedByShowId.Add(next1.ShowID);
				}
			}
		}

		// The finished entries are added before the next-level entries, so they appear first in
		// the panel.
		foreach(int item in processMap.Keys) {
			
			Achievement achievement = StaticGameData.GetAchievement(item * 10 + processMap[item]);
			
			AchieveData achieveData = PlayerStoreData.Instance.achieveData.TryGetAchieveData(item * 10 + processMap[item]);

			AchieveView av = new AchieveView(achievement, achieveData, this);

			if(!achievement.HideFlag)
            {
				pList.Add(av);

            }
			else if(achieveData != null && achieveData.State == TaskState.Finished)
            {
				pList.Add(av);
            }
		}
		foreach (int index in tempList) {
			Achievement achievement = StaticGameData.GetAchievement(index);
			AchieveData achieveData = PlayerStoreData.Instance.achieveData.TryGetAchieveData(index);
			AchieveView av = new AchieveView(achievement, achieveData, this);
			if(!achievement.HideFlag)
            {
				pList.Add(av);
            }
			else if(achieveData != null && achieveData.State == TaskState.Finished)
            {
				pList.Add(av);
            }
		}

		// The panel is given its on-screen rectangle, the gathered views, and a spacing scaled by
		// CsGUI.CY.
		achievePanel = new VerticalTouchSlidePanel(CsGUI.CRect(143, 165, 701, 444, UIRelative.AllRelative), pList, CsGUI.CY(10), 200);
	}

	/// <summary>
	/// GUI.depth -5 and the full-screen "btnMask" label put this overlay above other GUI and cover
	/// the screen behind the panel.
	/// </summary>
	void OnGUI(){

        GUI.skin = menuSkin;
		GUI.depth = -5;
		GUI.Label(new Rect(0, 0, Screen.width, Screen.height), string.Empty, "btnMask");
		switch(panelID){
		case MenuPanelID.Achieve:
			DrawAchievePanel();			
			break;
		case MenuPanelID.Sign:
			DrawSignPanel();
			break;
		case MenuPanelID.Task:
			// Only the task panel uses the task skin; the other panels keep the menu skin set
			// above.
			GUI.skin = taskSkin;
			DrawTaskPanel();
			break;
		}
	}
	

	/// <summary>
	/// textStyle is a single shared style that is re-adjusted before each group of labels. The
	/// order of the AdjustGUIStyle calls and alignment changes therefore decides how each label
	/// looks.
	/// </summary>
	private void DrawTaskPanel()
	{
		//标题
		GUI.DrawTexture(CsGUI.CRect(96, 17, 849, 696, UIRelative.AllRelative), texTaskPanelBg);
		GUI.Label(CsGUI.CRect( 160 , 558 , 85, 85 , UIRelative.AllRelative) , recommend ,recommendStyle );
		//推荐武器

		
		CsUtil.AdjustGUIStyle(ref textStyle, 20, Color.white, TextAnchor.UpperLeft);
		if(rcmGunIcon){
			GUI.DrawTexture(CsGUI.CRect(285, 550, 166, 120, UIRelative.AllRelative),rcmGunIcon);
			GUI.Label(CsGUI.CRect(380, 635, 150, 35, UIRelative.AllRelative), gunPower, textStyle );
		}
		CsUtil.AdjustGUIStyle(ref textStyle, 35, Color.green, TextAnchor.MiddleCenter, true);
		
		GUI.Label(CsGUI.CRect(358, 30, 307, 50, UIRelative.AllRelative), maptaskData.MissionTitle, textStyle);
		
		CsUtil.AdjustGUIStyle(ref textStyle, 25, Color.white, TextAnchor.UpperLeft, true);
		GUI.Label(CsGUI.CRect(140, 90, 752, 90, UIRelative.AllRelative), maptaskData.MissionDescribe,textStyle);


		// missionData is indexed in parallel with playertaskData, so it needs at least as many
		// entries.
		if(playertaskData.Count!=0){
        CsUtil.AdjustGUIStyle(ref textStyle, 35, Color.green, TextAnchor.MiddleCenter, true);
        GUI.Label(CsGUI.CRect(359, 170, 307, 50, UIRelative.AllRelative), todayTask, textStyle);
        //任务列表

        CsUtil.AdjustGUIStyle(ref textStyle, 25, Color.white, TextAnchor.MiddleLeft, true);
        for (int i = 0; i < playertaskData.Count; i++)
        {

            GUI.DrawTexture(CsGUI.CRect(143, 246 + i * taskInterval, 748, 93, UIRelative.AllRelative), texTaskItemBg);
            GUI.DrawTexture(CsGUI.CRect(153, 251 + i * taskInterval, 82, 84, UIRelative.AllRelative), GetTaskIcon(missionData[i].Image));

            GUI.Label(CsGUI.CRect(257, 259 + i * taskInterval, 284, 64, UIRelative.AllRelative), missionData[i].Des, textStyle);

            // Finished tasks show the "labTaskFinished" stamp. Others show progress as
            // Arg/ObjValue2, for example "3/10".
            if (playertaskData[i].State == TaskState.Finished)
            {
                GUI.Label(CsGUI.CRect(602, 240 + i * taskInterval, 168, 89, UIRelative.AllRelative), string.Empty, "labTaskFinished");
            }
            else
            {
                textStyle.alignment = TextAnchor.MiddleCenter;
                GUI.Label(CsGUI.CRect(624, 266 + i * taskInterval, 131, 51, UIRelative.AllRelative), playertaskData[i].Arg + "/" + missionData[i].ObjValue2, textStyle);
            }
            GUI.Label(CsGUI.CRect(759, 261 + i * taskInterval, 60, 65, UIRelative.AllRelative), string.Empty, "labGoldIcon");
            // Resetting the alignment here makes the next row's description label draw MiddleLeft
            // again after the centered progress label.
            textStyle.alignment = TextAnchor.MiddleLeft;
            GUI.Label(CsGUI.CRect(820, 261 + i * taskInterval, 136, 54, UIRelative.AllRelative), missionData[i].GainGold + string.Empty, textStyle);
        }
        }

		GUI.DrawTexture(CsGUI.CRect(875, 34, 39, 38, UIRelative.AllRelative), texBackIcon);
		// An invisible "Label"-style button over the back icon acts as the close control. It also
		// clears defaultMapID before closing.
		if(GUI.Button(CsGUI.CRect(865, 23, 60, 60, UIRelative.AllRelative), string.Empty, "Label")){
			enabled = false;
			GameObject.Find("GlobalData").GetComponent<GlobalPlayerInfo>().selectSceneInfo.defaultMapID = 0;
			SendMessage("OnPanelClose", SendMessageOptions.DontRequireReceiver);
		}
		// When map 204 is accessible and more than one scene has been played since the last
		// promotion, the promotion's BeforeBattleSell runs and the counter resets. Otherwise the
		// battle is loaded through the loading page.
		if(GUI.Button(CsGUI.CRect(665, 560, 206, 89, UIRelative.AllRelative), start, shopButtonStyle)){
			
			GlobalPlayerInfo info = GameObject.Find("GlobalData").GetComponent<GlobalPlayerInfo>();
            info.selectSceneInfo.defaultMapID = 0;
            if (PlayerStoreData.Instance.IsMapAccessable(204)
                    && info.playedSceneCountSinceLastPromote > 1)
            {
                gameObject.GetComponent<SalePromotion>().BeforeBattleSell();
				info.playedSceneCountSinceLastPromote = 0;
            }
            else
            {
                info.lastLevelName = "BattleScene";
                Application.LoadLevel("loadingPage");
            }
        }
        if (GUI.Button(CsGUI.CRect(500, 570, 130, 80, UIRelative.AllRelative), change, changeButtonStyle))
        {
            // Presses made while more than one finger touches the screen are ignored.
            if (Input.touchCount > 1)
            {
                return;
            }
            GlobalPlayerInfo info = GameObject.Find("GlobalData").GetComponent<GlobalPlayerInfo>();
            info.lastLevelName = "SelectLevel";
            // Tells the shop scene to open the weapon category on the recommended gun. It also
            // records the current map so that map can be selected again after the shop.
            info.shopSceneInfo.defaultCategory = ShopCategory.Weapon;
            info.shopSceneInfo.defaultItemID = recommendGunID;
            info.selectSceneInfo.defaultMapID = info.currentMapID;
            gameObject.GetComponent<UISceneLoadingMask>().Show();
            Application.LoadLevelAsync("Shop");
        }
	}

	/// <summary>
	/// The close button is drawn before the X texture so the texture appears on top of the
	/// invisible button. Item rewards are laid out 150 units apart, so item 1 sits at x 516.
	/// </summary>
	void DrawSignPanel(){
		
		GUI.DrawTexture(CsGUI.CRect(294, 100, 462, 530, UIRelative.AllRelative), texSignBg);
		
		if(GUI.Button(CsGUI.CRect(668, 127, 47, 47,UIRelative.AllRelative), string.Empty, "Label")){
			
			enabled = false;
			SendMessage("OnPanelClose", SendMessageOptions.DontRequireReceiver);
		}
		GUI.DrawTexture(CsGUI.CRect(668, 127, 47, 47,UIRelative.AllRelative), texBgX);
		CsUtil.AdjustGUIStyle(ref signStyle, 35, Color.green, TextAnchor.MiddleCenter);
		GUI.Label(CsGUI.CRect(374, 130, 280, 42, UIRelative.AllRelative), StaticGameScripts.GetSceneScript("SignPanel").GetScript(0), signStyle);
		GUI.Label(CsGUI.CRect(374, 370, 280, 42, UIRelative.AllRelative), StaticGameScripts.GetSceneScript("SignPanel").GetScript(1), signStyle);
		
		CsUtil.AdjustGUIStyle(ref signStyle, 40, Color.white, TextAnchor.MiddleLeft);
		
		List<DailyGain1.ItemUnit> items = StaticGameData.SignReward.DailyGain1.ItemList;
		
		for(int i = 0;i < items.Count;i++){
			GUI.DrawTexture(CsGUI.CRect(366 + 150 * i, 184, 90, 90, UIRelative.AllRelative), texItems[i]);
			GUI.Label(CsGUI.CRect(445 + 150 * i, 210, 100, 50, UIRelative.AllRelative), "x" + items[i].ItemNum, signStyle);
		}
		GUI.DrawTexture(CsGUI.CRect(382, 292, 55, 58, UIRelative.AllRelative), goldIcon);
		GUI.Label(CsGUI.CRect(457, 290, 50, 50, UIRelative.AllRelative), "x" + StaticGameData.SignReward.DailyGain1.GainGold, signStyle);

		// The diamond bonus exists only while specSignCount is below 7. Its amount is looked up by
		// the current count, and the same check guards the grant below.
		if(PlayerStoreData.Instance.specSignCount < 7){
			GUI.DrawTexture(CsGUI.CRect(382, 432, 55, 58, UIRelative.AllRelative), diamondIcon);
			GUI.Label(CsGUI.CRect(457, 430, 50, 50, UIRelative.AllRelative), "x" + StaticGameData.GetSignReward(PlayerStoreData.Instance.specSignCount).GainMoney, signStyle);
		}
		
		if(GUI.Button(CsGUI.CRect(423, 513, 206, 89, UIRelative.AllRelative), StaticGameScripts.GetSceneScript("SignPanel").GetScript(2), signBtnStyle)){

			// Rewards are granted only when the network is available. Otherwise an info board is
			// shown with ShowNetInavailable as its content callback.
			if(CheckNetwork.Instance.Available){

				CsConst.RefreshNotificationPush();

				PlayerStoreData.Instance.Gold += StaticGameData.SignReward.DailyGain1.GainGold;

				if(PlayerStoreData.Instance.specSignCount < 7){
					PlayerStoreData.Instance.Diamond += StaticGameData.GetSignReward(PlayerStoreData.Instance.specSignCount).GainMoney;
				}

				foreach(DailyGain1.ItemUnit item in items){
					PlayerStoreData.Instance.BuyItem(item.ItemId, item.ItemNum);
                }

				// The count rises after the diamond lookup above, so this claim uses the current
				// count's reward and the next claim uses the following one.
				PlayerStoreData.Instance.specSignCount++;

				// The stored sign time is local time minus three hours, saved as a string.
				PlayerStoreData.Instance.lastSignTime = DateTime.Now.AddHours(-3).ToString();

				enabled = false;
				SendMessage("OnPanelClose", SendMessageOptions.DontRequireReceiver);

			}else{
				
				gameObject.GetComponent<CommonInfoBroad>().ShowInfoBroad(Board.NET_INAVALIABLE, ShowNetInavailable, StaticGameScripts.GetSceneScript("Setting").GetScript("Yes"));

			}
		}
	}
	
	/// <summary>
	/// Draws the localized network-unavailable message with the shared textStyle.
	/// </summary>
	private void ShowNetInavailable(){
		
		CsUtil.AdjustGUIStyle(ref textStyle, 35, Color.white, TextAnchor.MiddleCenter, true);
		GUI.Label(CsGUI.CRect( 245 , 250, 525, 175, UIRelative.AllRelative), StaticGameScripts.GetSceneScript("Global").GetScript("NetInavailable"), textStyle);
		
	}
	
	private void DrawAchievePanel(){
		
		GUI.DrawTexture(CsGUI.CRect(96, 56, 849, 646, UIRelative.AllRelative), texAchiveBg);
		
		CsUtil.AdjustGUIStyle(ref achieveStyle, 40, Color.green, TextAnchor.MiddleCenter);

		GUI.Label(CsGUI.CRect(357, 79, 305, 47, UIRelative.AllRelative), StaticGameScripts.GetSceneScript("AchievePanel").GetScript(0), achieveStyle);
		
		if(GUI.Button(CsGUI.CRect(845, 77, 77, 77, UIRelative.AllRelative), string.Empty, "Label")){

			enabled = false;
			Debug.Log(enabled);
			SendMessage("OnPanelClose", SendMessageOptions.DontRequireReceiver);
		}
		GUI.DrawTexture(CsGUI.CRect(845, 77, 77, 77, UIRelative.AllRelative), texBgX);
		// The slide panel draws inside a GUILayout area, so its coordinates are relative to this
		// rectangle.
		GUILayout.BeginArea(CsGUI.CRect(143, 160, 701, 460, UIRelative.AllRelative));
		achievePanel.OnDraw();
		GUILayout.EndArea();
		
	}
	
	/// <summary>
	/// Loads from "Task/bg_mission_" + id on the first request. A missing texture returns null and
	/// is not cached, so it is looked up again on every call.
	/// </summary>
	public Texture GetAchieveIcon(int id){
		
		if(!achieveIconMap.ContainsKey(id)){
			
			Texture icon = Resources.Load("Task/bg_mission_" + id) as Texture;
			
			if(icon != null){
				
				achieveIconMap.Add(id, icon);
				
			}else{
				
				return null;
			}
		}
		return achieveIconMap[id];
	}
	
	/// <summary>
	/// Drops unfinished entries and orders the rest by parsed FinishTime, newest first.
	/// </summary>
	private List<AchieveData> SortByTime(List<AchieveData> list){
		var achieveData = 
			from m in list
				where m.State == TaskState.Finished
					orderby DateTime.Parse(m.FinishTime) descending
					select m;
		return new List<AchieveData>(achieveData);
	}

	/// <summary>
	/// OrderBy is a stable sort, so achievements with the same ShowID keep their order from
	/// AchievementList.
	/// </summary>
	private List<Achievement> SortByShowId(){
		List<Achievement> achievements=StaticGameData.AchievementList;
		var achievement=from m in achievements
				orderby m.ShowID ascending
					select m;
		return achievement.ToList();
	}

	/// <summary>
	/// Same lookup and caching rule as GetAchieveIcon, but with its own cache.
	/// </summary>
	public Texture GetTaskIcon(int id){
		
		if(!taskIconMap.ContainsKey(id)){
			
			Texture icon = Resources.Load("Task/bg_mission_" + id) as Texture;
			
			if(icon != null){
				taskIconMap.Add(id, icon);
				
			}else{
				
				return null;
			}
		}
		return taskIconMap[id];
	}
}
