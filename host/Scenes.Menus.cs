// The scene table's menu scenes (see Scenes.cs): MainMenu, SelectHero, SelectLevel and the
// FunctionPanel prefabs they open (the shop's money panels are in Scenes.Shop.cs).
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Registers four scene builders and five prefab builders. Each builder runs only when its
	/// scene or path is loaded.
	/// </summary>
	static partial void RegisterMenus()
	{
		StandIn.Scenes["MainMenu"] = MainMenu;
		StandIn.Scenes["SelectHero"] = SelectHero;
		StandIn.Scenes["SelectLevel"] = SelectLevel;
		StandIn.Scenes["SelectCharacter"] = SelectCharacter;
		StandIn.Prefabs["FunctionPanel/Loading"] = LoadingPanel;
		StandIn.Prefabs["FunctionPanel/SettingPanel"] = SettingPanel;
		StandIn.Prefabs["FunctionPanel/MasterSignPanel"] = SignPanel;
		StandIn.Prefabs["FunctionPanel/AchievementPanel"] = AchievementPanel;
		StandIn.Prefabs["SelectHero/NotEnoughTokenPanel"] = NotEnoughPanel;
	}

	static void MainMenu()
	{
		// The main camera carries the sound controller. The separate NGUI camera below holds the
		// Anchor that every menu object hangs from.
		Obj("Main Camera", null, typeof(Camera), typeof(AudioSource), typeof(SoundFXController)).tag = "MainCamera";
		GameObject anchor = Obj("Anchor", Obj("Camera", null, typeof(Camera)));
		Obj("FunctionPanelParent", anchor);

		// Three main buttons with box colliders so NGUI can pick them. The multiplayer button
		// carries its own StartSenceEventHandle and MuitGameAllbtnCilck.
		GameObject single = Obj("btnSingleGame", anchor, typeof(BoxCollider), typeof(StartSenceEventHandle));
		GameObject challenge = Obj("btnChallenge", anchor, typeof(BoxCollider), typeof(UIImageButton));
		GameObject multi = Obj("btnMuitGame", anchor, typeof(BoxCollider), typeof(StartSenceEventHandle), typeof(MuitGameAllbtnCilck));
		GameObject setting = Obj("btnSetting", anchor, typeof(BoxCollider));
		Add<UISprite>(Obj("Background", challenge));
		StartSenceEventHandle handle = single.GetComponent<StartSenceEventHandle>();
		// All three main buttons send "ClickFunctionEvent" to the single-game object. The settings
		// button sends "SettingButtonClick" to that same object.
		foreach (GameObject b in new[] { single, challenge, multi })
		{
			UIButtonMessage m = Add<UIButtonMessage>(b);
			m.target = single;
			m.functionName = "ClickFunctionEvent";
		}
		UIButtonMessage s = Add<UIButtonMessage>(setting);
		s.target = single;
		s.functionName = "SettingButtonClick";

		// SettingSenceWords gets the button labels made here. The loop below hands the same
		// labels, plus the settings label, to both StartSenceEventHandle copies.
		SettingSenceWords words = Obj("Panel", anchor, typeof(SettingSenceWords)).GetComponent<SettingSenceWords>();
		words.LogoPic = Add<UITexture>(Obj("Logo", anchor));
		words.SingleGameWord = Label("SingleGameWord", single);
		words.ChallengeWord = Label("ChallengeWord", challenge);
		words.MuitGameWord = Label("MuitGameWord", multi);
		UILabel settingWord = Label("SettingWord", setting);
		foreach (StartSenceEventHandle h in new[] { handle, multi.GetComponent<StartSenceEventHandle>() })
		{
			h.SingleGameWord = words.SingleGameWord;
			h.ChallengeWord = words.ChallengeWord;
			h.MuitGameWord = words.MuitGameWord;
			h.settingStr = settingWord;
		}
		// UIMuneScript gets the challenge button's UIImageButton.
		Add<UIMuneScript>(anchor).btnEnableState = challenge.GetComponent<UIImageButton>();

		// the panels StartSenceEventHandle shows and hides (moved in and out of view)
		GameObject mode = Obj("ChellgeMode", anchor, typeof(UIPanel), typeof(BoxCollider));
		Obj("bg", mode);
		Label("lab_WarnStrMode", mode);
		Label("Label", Button("Btn_SureM", mode, single, "CloseWuJinMoshi"));

		// The network-check panels. Their buttons send to the multiplayer object, and both buttons
		// of a panel can share one message, such as "CheckLinePanelClickEvent" or "InputName".
		GameObject check = Obj("CheckLinePanel", anchor, typeof(UIPanel), typeof(BoxCollider));
		Label("Label", Button("InternetBtn", check, multi, "CheckLinePanelClickEvent"));
		Label("Label", Button("WlanBtn", check, multi, "CheckLinePanelClickEvent"));
		Label("Label", Button("BtnClose", check, multi, "CloseButtonClick"));
		GameObject noWeb = Obj("CheckNetPanelNoWeb", anchor, typeof(UIPanel), typeof(BoxCollider));
		Label("Label", Button("btnDone", noWeb, multi, "NoWebPanelClickEvent"));
		Label("NoWebWarn", noWeb);
		GameObject web = Obj("CheckNetPanelWeb", anchor, typeof(UIPanel), typeof(BoxCollider));
		Label("Label", Button("btnNetPanelSure", web, multi, "HasWebPanelClickEvent"));
		Label("Label", Button("btnNetPanelClose", web, multi, "HasWebPanelClickEvent"));
		Label("WebWarn", web);
		GameObject name = Obj("MuitGameName", anchor, typeof(UIPanel), typeof(BoxCollider));
		Label("Label", Button("btnCanelNamePanel", name, multi, "InputName"));
		Label("Label", Button("btnClickSureBtn", name, multi, "InputName"));
		Label("WarnName_head_00", name);
		Label("WarnName_head_01", name);
		// The name field is a "Label" under "InputName", which Program's "type InputName TEXT"
		// fills. SetDefaultName writes into the same label.
		UILabel input = Label("Label", Obj("InputName", name));
		Add<SetDefaultName>(input.gameObject).nameLabel = input;
		GameObject pass = Obj("MuitGamePass", anchor, typeof(UIPanel), typeof(BoxCollider));
		Label("Label", Button("btnPassPanelSure", pass, multi, "InputPassWord"));
		Label("Label", Button("btnPassPanelClose", pass, multi, "InputPassWord"));
		Label("Warn_head_00", pass);

		// The six panels start hidden: UIPanel and collider are off, and each panel is moved up to
		// (0, 300, −15).
		foreach (GameObject p in new[] { mode, check, noWeb, web, name, pass })
		{
			p.GetComponent<UIPanel>().enabled = false;
			p.GetComponent<BoxCollider>().enabled = false;
			p.transform.localPosition = new Vector3(0f, 300f, -15f);
		}

		// The loading overlay has the same layout as the Loading prefab below and starts with
		// panel and animation off.
		GameObject loading = Obj("Loading", anchor, typeof(UIPanel));
		LoadingAnimation anim = loading.AddComponent<LoadingAnimation>();
		anim.bigTu = Obj("BigGear", loading);
		anim.samllTu = Obj("SmallGear", loading);
		anim.enabled = false;
		loading.GetComponent<UIPanel>().enabled = false;
		Label("LabLoading", loading);
	}

	// ---- SelectHero (NGUI): the four heroes, the shown model, money and level, the unlock panel ----
	static void SelectHero()
	{
		// Clears the flag so that a later SelectLevel builds the NGUI map screen.
		olderScreens = false;
		Obj("Main Camera", null, typeof(Camera), typeof(AudioSource), typeof(SoundFXController)).tag = "MainCamera";
		// The NGUI camera carries RotateHero and is also WarnPanleCenter's camera below.
		GameObject cam = Obj("Camera", null, typeof(Camera), typeof(RotateHero));
		GameObject anchor = Obj("Anchor", cam);
		Obj("FunctionPanelParent", anchor);
		Obj("WarnPanelObj", anchor, typeof(BoutiqueChecker));
		GameObject ev = Obj("EventHandle", anchor, typeof(EventHandleFunction));
		Add<UITexture>(Obj("Texture", Button("GiftBack", anchor, ev, "GiftBagClick")));
		// Pairs of button name and message, read two at a time: six buttons, each sending its
		// message to the EventHandle object. For example, "btnBack" sends "SelectHeroGoBack".
		string[] clicks = { "btnAchieve", "AchieveClick", "btnSetting", "SettingPanelClick", "btnWheel", "SelectHeroWheelClick",
			"btnBack", "SelectHeroGoBack", "btnBuyGold", "BuyMoneyClick", "btnBuyDiamond", "BuyDFIClick" };
		for (int i = 0; i < clicks.Length; i += 2)
			Button(clicks[i], anchor, ev, clicks[i + 1]);

		GameObject panel = Obj("InPanel", anchor, typeof(HeroHome));
		EnableSelectHero hero = Add<EnableSelectHero>(panel);
		hero.UnLockPic = new List<UITexture>();
		hero.HeroPic = new List<UITexture>();
		hero.ClickAfter = new List<UISprite>();
		// The list index follows the name order, so index 0 is "Coken1" and index 3 is "Ruby4".
		// Each button puts its Lock, Pic and Selected children at that index of the three lists.
		foreach (string name in new[] { "Coken1", "Roy2", "Bernard3", "Ruby4" })
		{
			GameObject b = Button(name, panel, ev, "SelectHero");
			hero.UnLockPic.Add(Add<UITexture>(Obj("Lock", b)));
			hero.HeroPic.Add(Add<UITexture>(Obj("Pic", b)));
			hero.ClickAfter.Add(Add<UISprite>(Obj("Selected", b)));
		}
		hero.HeroPoint = Obj("HeroPoint", panel);
		hero.goldNum = Label("Money_NUM", panel);
		hero.diamondNum = Label("DFI_NUM", panel);
		hero.levelNum = Label("Level_NUM", panel);
		hero.ExpHead = Add<UITexture>(Obj("ExpHead", panel));
		hero.Exp = Add<UITexture>(Obj("Exp", panel));
		hero.showExp = Label("ShowExp", panel);
		hero.heroName = Label("HeroName", panel);
		hero.skillStrs = new UILabel[3];
		hero.skills = new UITexture[3];
		// Three skill labels and three skill textures, matched by index.
		for (int i = 0; i < 3; i++)
		{
			hero.skillStrs[i] = Label("SkillStr" + i, panel);
			hero.skills[i] = Add<UITexture>(Obj("Skill" + i, panel));
		}
		hero.storystr = Label("StoryStr", panel);
		hero.StoryTitle = Label("StoryTitle", panel);
		hero.get = Label("Get", panel);
		hero.where = Label("Where", panel);
		hero.RTexture = Add<UITexture>(Obj("RTexture", panel));
		// The shop button's label becomes btnWordShop. The start button sends "StartClick", and
		// its label becomes btnWordStart.
		GameObject shop = Button("btnShop", panel, ev, "ShopClick");
		Add<UISprite>(Obj("Background", shop));
		hero.btnWordShop = Label("Label", shop);
		hero.btnWordStart = Label("Label", Button("btnStart", panel, ev, "StartClick"));

		// The warning panel starts hidden: UIPanel and collider are off, and it is moved to (0,
		// 1500, −400).
		GameObject warn = Obj("WarnPanel", anchor, typeof(UIPanel), typeof(BoxCollider), typeof(WarnPanleCenter));
		WarnPanleCenter center = warn.GetComponent<WarnPanleCenter>();
		center.Camera = cam.GetComponent<Camera>();
		center.warnStrTitle = Label("WarnTitle", warn);
		center.warnStrTwo = Label("WarnStr", warn);
		center.tokenNum = Label("TokenNum", warn);
		center.Dfi = Add<UITexture>(Obj("Dfi", warn));
		center.btnSure = Label("Label", Button("btnWarnSure", warn, ev, "SureBtnClick"));
		center.btnClose = Label("Label", Button("btnWarnClose", warn, ev, "CloseBtnClick"));
		warn.GetComponent<UIPanel>().enabled = false;
		warn.GetComponent<BoxCollider>().enabled = false;
		warn.transform.localPosition = new Vector3(0, 1500, -400);
	}

	// ---- SelectCharacter (OnGUI): the older hero screen, which the shop goes back to when opened from it ----
	static void SelectCharacter()
	{
		// Sets the flag so that a SelectLevel loaded after this screen builds the older OnGUI map
		// view.
		olderScreens = true;
		// No guides, with the settings panel.
		GameObject cam = OnGuiCamera(false, true);
		Add<MenuLayoutPanel>(cam).enabled = false;
		Add<UpperFrameUI>(cam);
		GUISelectCharacter select = Add<GUISelectCharacter>(cam);
		// The hero is shown at the "PlayerPosition" object. Four character icons come from Blanks.
		select.playerPosition = Obj("PlayerPosition", null).transform;
		select.charIcons = Blanks<Texture2D>("SelectCharacter/char", 4);
	}

	// the older OnGUI screens lead to each other: the older hero screen's Start, and the shop's back when
	// the shop was opened from the older map view, open the older map view under the same scene name
	static bool olderScreens;

	// the main camera of an OnGUI screen with the panels it shares (hidden). The components stand in the
	// order of their GUI.depth (the topmost first), as the engine hands input.
	static GameObject OnGuiCamera(bool guides, bool settings)
	{
		// Components are added in this order: loading mask, optional guides, info board, optional
		// settings, purchase panel. Every panel among them starts disabled.
		GameObject cam = Obj("Main Camera", null, typeof(Camera), typeof(AudioSource), typeof(SoundFXController));
		cam.tag = "MainCamera";
		Add<UISceneLoadingMask>(cam).enabled = false;
		if (guides)
			Add<GuideUI>(cam).enabled = false;
		CommonInfoBroad broad = Add<CommonInfoBroad>(cam);
		// The info board plays its sounds through the camera's SoundFXController.
		broad.soundPlayer = cam.GetComponent<SoundFXController>();
		broad.enabled = false;
		if (settings)
		{
			SettingPanel setting = Add<SettingPanel>(cam);
			// The settings panel's two sliders are plain objects, not scene children.
			setting.musicSlider = new HorizontalSlider();
			setting.soundSlider = new HorizontalSlider();
			setting.enabled = false;
		}
		MoneyPurchasePanel money = Add<MoneyPurchasePanel>(cam);
		money.texDiamondPack = Blanks<Texture2D>("Shop/diamondPack", 6);
		money.texGoldPack = Blanks<Texture2D>("Shop/goldPack", 4);
		money.enabled = false;
		return cam;
	}

	// ---- SelectLevel (OnGUI): the older map view, a row of maps a scene, with the level's task panel ----
	static void OlderSelectLevel()
	{
		// Guides and settings are both on. The discount, layout and new-item panels come after
		// OnGuiCamera's components, so they stand lower in that input order.
		GameObject cam = OnGuiCamera(true, true);
		Add<ItemDiscount>(cam).enabled = false;
		Add<MenuLayoutPanel>(cam).enabled = false;
		Add<NewShopItemAlert>(cam).enabled = false;
		Add<UpperFrameUI>(cam);
		SelectLevelGUI view = Add<SelectLevelGUI>(cam);
		// One preview texture per scene data entry, and four grade textures.
		view.texScenePreviews = Blanks<Texture2D>("SelectLevel/scene", StaticGameData.SceneDatas.Count);
		view.texMapGrade = Blanks<Texture2D>("SelectLevel/grade", 4);
		Add<SalePromotion>(cam);
	}

	// ---- SelectLevel (NGUI): a button per map, the level task panel and the promotion panels ----
	static void SelectLevel()
	{
		// The flag picks which of the two map screens this one scene name builds.
		if (olderScreens)
		{
			OlderSelectLevel();
			return;
		}
		GameObject main = Obj("Main Camera", null, typeof(Camera), typeof(AudioSource), typeof(SoundFXController));
		main.tag = "MainCamera";
		Add<GuideUI>(main).enabled = false;        // the guides' OnGUI layer (finger, tip board)
		GameObject anchor = Obj("Anchor", Obj("Camera", null, typeof(Camera)));
		// One button per map, named "Map_" plus the map ID. Map 101 gives "Map_101", which the
		// click command can press by name. Each button sends "ClickMap" to the
		// SelectLevelNGUIPanel object it hangs under.
		GameObject maps = Obj("FunctionPanelParent", anchor, typeof(SelectLevelNGUIPanel));
		foreach (SceneData scene in StaticGameData.SceneDatas)
			foreach (MapData map in scene.maps)
				Button("Map_" + map.mapID, maps, maps, "ClickMap");
		GameObject ev = Obj("eventHandle", anchor, typeof(SelectLevelEventHandle));
		GameObject all = Obj("AllClickEvent", anchor, typeof(EventHandleFunction));
		// Five pairs of button name and message, read two at a time, all sent to the AllClickEvent
		// object.
		string[] clicks = { "btnBack", "SelectLevelGoBack", "btnShop", "selectLevelShopClick", "btnWheel", "SelectLevelWheelClick",
			"btnBuyGold", "BuyMoneyClick", "btnBuyDiamond", "BuyDFIClick" };
		for (int i = 0; i < clicks.Length; i += 2)
			Button(clicks[i], anchor, all, clicks[i + 1]);

		// the panels (tweened into view), their buttons and the labels TaskStringAll fills
		GameObject tasks = Obj("StringOnTask", anchor, typeof(AllLevelTaskPanelhandler), typeof(TaskStringAll));
		AllLevelTaskPanelhandler handler = tasks.GetComponent<AllLevelTaskPanelhandler>();
		TaskStringAll strings = tasks.GetComponent<TaskStringAll>();
		// Six tweened panels are built. The handler keeps four of them, and "UnLockHeroMiss" and
		// "OpenScenePanel" are built but not stored here.
		handler.TaskShowPanel = Panel("LevelTaskPanel", anchor);
		handler.TaskSuccessPanel = Panel("LevelTaskMission1", anchor);
		handler.TaskFailPanel = Panel("LevelTaskMission2", anchor);
		handler.CommoditymarketPanel = Panel("CheapSong", anchor);
		Panel("UnLockHeroMiss", anchor);
		Panel("OpenScenePanel", anchor);
		// TaskContents1 to TaskContents3 are empty children of the task panel.
		for (int i = 1; i <= 3; i++)
			Obj("TaskContents" + i, handler.TaskShowPanel);
		Label("Label", Button("btnStartBattle", handler.TaskShowPanel, ev, "LevelTaskStartClick"));
		Label("Label", Button("btnTaskClose", handler.TaskShowPanel, ev, "LevelTaskClose"));
		Label("Label", Button("btnChangeWeapon", handler.TaskShowPanel, ev, "ChangeWUQIClick"));
		// Each nested assignment stores the button object first, then the label under it.
		handler.BtnWords = Label("Label", handler.BtnGobj = Button("btn_StartGame1", handler.TaskSuccessPanel, ev, "LevelTaskClickOK"));
		handler.btnWords2 = Label("Label", handler.btnGobj2 = Button("btn_StartGame2", handler.TaskFailPanel, ev, "LevelTask2ClickOK"));
		strings.SureButton = Button("btnUnlockSure", anchor, ev, "LookClick");
		strings.CloseButton = Button("btnUnlockClose", anchor, ev, "WaitMin");
		Label("Label", strings.SureButton);
		Label("Label", strings.CloseButton);
		foreach (string b in new[] { "BigBack", "BigBack2" })
			Obj(b, anchor, typeof(UITexture));
		Widgets(strings, tasks);
		// Every public field of TaskStringAll that is a List<UILabel> gets three new labels, named
		// after the field plus 0, 1 and 2. Each List<UITexture> field gets an empty list. Both
		// cases replace whatever the field held before.
		foreach (FieldInfo f in typeof(TaskStringAll).GetFields())
		{
			if (f.FieldType == typeof(List<UILabel>))
				f.SetValue(strings, new List<UILabel> { Label(f.Name + 0, tasks), Label(f.Name + 1, tasks), Label(f.Name + 2, tasks) });
			else if (f.FieldType == typeof(List<UITexture>))
				f.SetValue(strings, new List<UITexture>());
		}
		// Fills the two texture lists that the loop just emptied, three entries each, matched by
		// index.
		for (int i = 0; i < 3; i++)
		{
			strings.TaskMissionPics.Add(Add<UITexture>(Obj("TaskMissionPic" + i, tasks)));
			strings.PerfectPic.Add(Add<UITexture>(Obj("PerfectPic" + i, tasks)));
		}
	}

	// a panel out of view that its TweenPosition brings in
	static GameObject Panel(string name, GameObject parent)
	{
		// The panel starts 1200 units above the centre at depth −185. Once enabled, the tween runs
		// from there to (0, 0, −185), which brings the panel in.
		GameObject p = Obj(name, parent, typeof(UIPanel), typeof(TweenPosition));
		p.transform.localPosition = new Vector3(0, 1200, -185);
		TweenPosition t = p.GetComponent<TweenPosition>();
		t.from = p.transform.localPosition;
		t.to = new Vector3(0, 0, -185);
		t.enabled = false;
		return p;
	}

	// ---- the FunctionPanel prefabs ----
	static void LoadingPanel(GameObject p)
	{
		// Same gear layout as MainMenu's Loading object, with UIPanel and animation off.
		Add<UIPanel>(p).enabled = false;
		LoadingAnimation anim = Add<LoadingAnimation>(p);
		anim.bigTu = Obj("BigGear", p);
		anim.samllTu = Obj("SmallGear", p);
		anim.enabled = false;
		Label("LabLoading", p);
	}

	/// <summary>
	/// The sliders have box colliders so NGUI can pick them. The three labels hold the heading and
	/// the two slider captions.
	/// </summary>
	static void SettingPanel(GameObject p)
	{
		Add<UIPanel>(p);
		SettingHideOrShow s = Add<SettingHideOrShow>(p);
		s.settingStr = Label("SettingStr", p);
		s.mousicStr = Label("MusicStr", p);
		s.yinyueStr = Label("SoundStr", p);
		s.music = Obj("MusicSlider", p, typeof(BoxCollider), typeof(UISlider)).GetComponent<UISlider>();
		s.sound = Obj("SoundSlider", p, typeof(BoxCollider), typeof(UISlider)).GetComponent<UISlider>();
	}

	// the daily sign-in: a week of gift boxes, the get button, the week tabs and the close button
	static void SignPanel(GameObject p)
	{
		// Seven bag labels, one per day of the week, and the get button. Both the get button and
		// the close button send to the BagHandler.
		Add<UIPanel>(p);
		LoginGiftManager gift = Add<LoginGiftManager>(p);
		GameObject bags = Obj("Bags", p);
		GameObject handler = Obj("BagHandler", bags, typeof(AllFunctionBtnClick));
		gift.bagLabels = new UILabel[7];
		for (int i = 0; i < 7; i++)
			gift.bagLabels[i] = Label("Bag" + i, bags);
		gift.getGainBtn = Button("btnGetGain", bags, handler, "ReceiveDailyGain");
		Label("Label", Button("btnSignClose", p, handler, "CloseSignPanel"));
		// The week tab's handler sits three levels down (Weeks, Group, WeekHandler) and is the
		// target of its own button.
		GameObject week = Obj("WeekHandler", Obj("Group", Obj("Weeks", p)), typeof(AllFunctionBtnClick));
		// the tab's label in the form WeekButtonClick parses for the player's language
		Label("Label", Button("btnWeek1", week, week, "WeekButtonClick")).text = GlobalPlayerInfo.Instance.Language == ScriptLanguage.English ? "Week 1" : "第1周";
	}

	static void AchievementPanel(GameObject p)
	{
		Add<UIPanel>(p);
		AchievePanelCenter center = Add<AchievePanelCenter>(p);
		// The title and the close button sit on the "Top" object, which also handles the close
		// message.
		GameObject top = Obj("Top", p, typeof(AllFunctionBtnClick));
		center.AchieveStr_title = Label("Title", top);
		Button("btnAchieveClose", top, top, "AchievementClosePanel");
		Obj("AchieveUIGrid", p);
		// the item template the panel copies per achievement (a prefab of its own in the game)
		GameObject item = center.AchieveItemPre = new GameObject("AchieveItem");
		// The template's fields: four labels, two textures, the "NotLight" overlay, the progress
		// bar with its "Fore" fill, and three stars.
		AchieveItemCenter a = Add<AchieveItemCenter>(item);
		a.Title = Label("Title", item);
		a.Context1 = Label("Context", item);
		a.DfiNum = Label("DfiNum", item);
		a.DoneTime = Label("DoneTime", item);
		a.MgreenLine = Add<UITexture>(Obj("GreenLine", item));
		a.AchievePic = Add<UITexture>(Obj("Pic", item));
		a.notLight = Obj("NotLight", item, typeof(UITexture));
		a.Tu_Progressbar = Obj("Progressbar", item);
		a.PREgressBar_Fore = Obj("Fore", a.Tu_Progressbar);
		a.Stars = new List<UITexture>();
		for (int i = 0; i < 3; i++)
			a.Stars.Add(Add<UITexture>(Obj("Star" + i, item)));
	}

	static void NotEnoughPanel(GameObject p)
	{
		Add<UIPanel>(p);
		Add<EventHandleFunction>(p);
		// The panel is its buttons' target and carries EventHandleFunction, so both messages go to
		// components on this object. The two button labels are kept as SureBtn and CloseBtn.
		NotEnoughTokenPanel n = Add<NotEnoughTokenPanel>(p);
		n.NotTokenStr = Label("NotTokenStr", p);
		GameObject buttons = Obj("Buttons", p);
		n.SureBtn = Label("Label", Button("btnNotEnoughSure", buttons, p, "NotEnoughSureClick"));
		n.CloseBtn = Label("Label", Button("btnNotEnoughClose", buttons, p, "NotEnoughCloseClick"));
	}
}
