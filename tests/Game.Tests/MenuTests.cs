// The menus, driven from the start by taps and NGUI clicks.
using System;
using Assets.Scripts.Logic;
using UnityEngine;
using Xunit;

public class MenuTests : Play
{
	static GlobalPlayerInfo Info { get { return GlobalPlayerInfo.Instance; } }
	static PlayerStoreData Store { get { return PlayerStoreData.Instance; } }

	// the start, the story skipped by taps, then the main menu (not the first play)
	void ToMainMenu()
	{
		Store.firstPlayGame = false;
		Start();
		SkipToMainMenu();
	}

	void ToSelectHero()
	{
		ToMainMenu();
		Click("btnSingleGame");
		WaitFor("SelectHero");
	}

	// ---- 1. main menu ----
	[Theory]
	[InlineData("btnSingleGame", false, "SelectHero", GameMode.SingleMission)]
	[InlineData("btnChallenge", true, "SelectHero", GameMode.EndlessChallenge)]
	[InlineData("btnChallenge", false, "MainMenu", GameMode.SingleMission)]
	public void MainMenuButtonsChooseTheModeOrAskToUnlock(string button, bool endlessUnlocked, string scene, GameMode mode)
	{
		ToMainMenu();
		Store.EndlessHasUnlock = endlessUnlocked;
		Click(button);
		StandIn.Frames(3);
		Assert.Equal(scene, Application.loadedLevelName);
		Assert.Equal(mode, Info.currentGameMode);
		if (scene == "MainMenu")
		{
			// the pay panel; cancelling it leaves endless locked
			Assert.NotNull(GameObject.Find("PayForUnlcokPanel(Clone)"));
			Assert.NotNull(GameObject.Find("PayForUnlcokPanel(Clone)").GetComponent<PayForUnlockBasis>());
			Assert.False(Store.EndlessHasUnlock);
		}
		Assert.Equal("", Errors());
	}

	[Fact]
	public void SettingPanelSlidersWriteMusicAndSound()
	{
		ToMainMenu();
		Click("btnSetting");
		GameObject panel = GameObject.Find("SettingPanel(Clone)");
		Assert.NotNull(panel);
		GameObject.Find("MusicSlider").GetComponent<UISlider>().sliderValue = 0.25f;
		GameObject.Find("SoundSlider").GetComponent<UISlider>().sliderValue = 0.5f;
		Assert.Equal(0.25f, Store.settings.music);
		Assert.Equal(0.5f, Store.settings.sound);
		Assert.Equal(0.25f, GameObject.Find("GlobalData").GetComponent<SoundFXController>().Volume);
		Assert.Equal("", Errors());
	}

	[Fact]
	public void MultiplayerButtonSaysNotOpenYet()
	{
		ToMainMenu();
		Click("btnMuitGame");
		GameObject mode = GameObject.Find("ChellgeMode");
		Assert.True(mode.GetComponent<UIPanel>().enabled);
		Assert.Equal(StaticGameScripts.GetSceneScript("Global").GetScript("NotOpenPro"), GameObject.Find("lab_WarnStrMode").GetComponent<UILabel>().text);
		Click("Btn_SureM");
		Assert.False(mode.GetComponent<UIPanel>().enabled);
	}

	// the LAN/internet choice and the name panel: an empty or too long name is refused
	[Theory]
	[InlineData("WlanBtn", "", false, "名字不能为空")]
	[InlineData("WlanBtn", "abcdefghijkl", false, "名字太长")]
	[InlineData("InternetBtn", "Cohen", true, null)]
	public void NamePanelChecksTheNameBeforeSelectingAHero(string line, string name, bool accepted, string warning)
	{
		ToMainMenu();
		Click(line);
		Assert.Equal(line == "WlanBtn" ? GameMode.LANGame : GameMode.InterGame, Info.currentGameMode);
		Assert.True(GameObject.Find("MuitGameName").GetComponent<UIPanel>().enabled);
		Program.Type("InputName", name);
		Click("btnCanelNamePanel");
		StandIn.Frames(3);
		Assert.Equal(accepted ? "SelectHero" : "MainMenu", Application.loadedLevelName);
		if (accepted)
			Assert.Equal(name, Store.playerName);
		else
			Assert.Equal(warning, GameObject.Find("WarnName_head_01").GetComponent<UILabel>().text);
		Assert.Equal("", Errors());
	}

	// ---- 2. hero selection ----
	[Fact]
	public void PickingAHeroShowsItAndStartGoesToLevelSelection()
	{
		ToSelectHero();
		Assert.Equal(Store.Gold.ToString(), GameObject.Find("Money_NUM").GetComponent<UILabel>().text);
		Click("Roy2");
		Assert.Equal(2, Store.selectedCharID);
		Assert.Equal("UnLockClick", GameObject.Find("btnStart").GetComponent<UIButtonMessage>().functionName);
		Click("Coken1");
		Assert.Equal(1, Store.selectedCharID);
		Click("btnStart");
		WaitFor("SelectLevel");
		Assert.Equal("SelectHero", Info.lastLevelName);
		Assert.Equal("", Errors());
	}

	// Roy costs 5000 gold (and his unlock achievement pays 5 diamonds), Bernard 500 diamonds
	[Theory]
	[InlineData(2, 6000, 0, 1000, 5)]
	[InlineData(3, 0, 600, 0, 100)]
	[InlineData(3, 100000, 499, 100000, 499)]
	[InlineData(2, 4999, 100000, 4999, 100000)]
	public void UnlockingAHeroPaysGoldOrDiamonds(int hero, int gold, int diamond, int goldAfter, int diamondAfter)
	{
		ToSelectHero();
		Store.Gold = gold;
		Store.Diamond = diamond;
		Click(new[] { "", "Coken1", "Roy2", "Bernard3", "Ruby4" }[hero]);
		Click("btnStart");                                   // "to unlock": the warn panel
		Assert.True(GameObject.Find("WarnPanel").GetComponent<UIPanel>().enabled);
		Click("btnWarnSure");
		bool unlocked = goldAfter != gold || diamondAfter != diamond;
		Assert.Equal(!unlocked, Store.charData[hero - 1].isLocked);
		Assert.Equal(goldAfter, Store.Gold);
		Assert.Equal(diamondAfter, Store.Diamond);
		Assert.Equal(!unlocked, GameObject.Find("NotEnoughTokenPanel(Clone)") != null);
		if (unlocked)
		{
			Assert.Equal("StartClick", GameObject.Find("btnStart").GetComponent<UIButtonMessage>().functionName);
			ResetSingletons();                               // the save holds it
			Assert.False(Store.charData[hero - 1].isLocked);
		}
		else
		{
			Click("btnNotEnoughClose");
			Assert.Null(GameObject.Find("NotEnoughTokenPanel(Clone)"));
		}
		Assert.Equal("", Errors());
	}

	[Theory]
	[InlineData(GameMode.EndlessChallenge, "btnStart", "LoadingPage")]
	[InlineData(GameMode.LANGame, "btnStart", "Lobby")]
	[InlineData(GameMode.SingleMission, "btnShop", "Shop")]
	[InlineData(GameMode.SingleMission, "btnWheel", "LuckyWheel")]
	[InlineData(GameMode.SingleMission, "btnBack", "MainMenu")]
	public void HeroSelectionButtonsLoadTheirScene(GameMode mode, string button, string scene)
	{
		ToSelectHero();
		Info.currentGameMode = mode;
		Click(button);
		Assert.True(Application.loadedLevelName == scene || StandIn.Log.Exists(l => l.Contains("Level '" + scene + "'")), Application.loadedLevelName);
	}

	// ---- 5. level selection ----
	void ToSelectLevel()
	{
		ToSelectHero();
		Click("btnStart");
		WaitFor("SelectLevel");
	}

	[Theory]
	[InlineData("Map_101", true)]
	[InlineData("Map_201", false)]     // scene 2 is still locked
	public void PickingAnUnlockedMapStartsItsLevel(string button, bool open)
	{
		ToSelectLevel();
		Click(button);
		Assert.Equal(open, GameObject.Find("LevelTaskPanel").GetComponent<TweenPosition>().enabled);
		Assert.Equal(open ? 101 : 0, Info.currentMapID);
		if (open)
		{
			Assert.Equal("scene_1", Info.nextLevelName);
			Click("btnStartBattle");
			Assert.Equal("LoadingPage", Application.loadedLevelName);
		}
		Assert.Equal("", Errors());
	}

	// ---- 7. loading page: the loading info of a first visit is kept; map ids past
	// MIN_EXTERN_SCENE_ID go through DownloadScene, which finishes at once ----
	[Theory]
	[InlineData(102, "scene_1")]
	[InlineData(501, "scene_5")]
	public void LoadingPageLoadsTheChosenLevel(int map, string scene)
	{
		ToSelectLevel();
		Store.UnlockMap(map);
		Click("Map_" + map);
		Click("btnStartBattle");
		Assert.Equal("LoadingPage", Application.loadedLevelName);
		Assert.Equal(map == 102, Store.HasLoadingInfo(3));   // LoadingInfo 3 begins with map 102
		StandIn.Frames(2);
		Assert.True(Application.loadedLevelName == scene || StandIn.Log.Exists(l => l.Contains("Level '" + scene + "'")), Application.loadedLevelName);
	}

	// ---- 3. daily sign-in ----
	[Fact]
	public void SigningInPaysTodaysGiftOnce()
	{
		ToSelectHero();
		int gold = Store.Gold;
		Click("GiftBack");
		Assert.Equal("x100  x0", GameObject.Find("Bag0").GetComponent<UILabel>().text);   // DailyGain1 day 1
		Click("btnWeek1");
		Click("btnGetGain");
		Assert.Equal(gold + 100, Store.Gold);
		Assert.Equal(1, Store.GetItemNum(2001));
		Assert.Equal(1, Store.specSignCount);
		Assert.Null(GameObject.Find("btnGetGain"));           // signed today
		Click("btnSignClose");
		Assert.Null(GameObject.Find("MasterSignPanel(Clone)"));

		ResetSingletons();                                     // the save holds it: no second gift today
		Click("GiftBack");
		Assert.Null(GameObject.Find("btnGetGain"));
		GameObject.Find("MasterSignPanel(Clone)").GetComponent<LoginGiftManager>().CilckGetGain();
		Assert.Equal(gold + 100, Store.Gold);
		Assert.Equal("", Errors());
	}

	// in English the week tab's label ends with its number, which its click reads
	[Fact]
	public void WeekTabShowsItsWeekInEnglish()
	{
		Application.systemLanguage = SystemLanguage.English;
		try
		{
			ToSelectHero();
			Click("GiftBack");
			UILabel bag = GameObject.Find("Bag0").GetComponent<UILabel>();
			bag.text = "";
			Click("btnWeek1");
			Assert.Equal("x100  x0", bag.text);
			Assert.Equal("", Errors());
		}
		finally
		{
			Application.systemLanguage = SystemLanguage.Chinese;
		}
	}

	// ---- 10. today's tasks: shown on the level's task panel, a finished one pays once ----
	[Fact]
	public void AFinishedTaskPaysItsRewardOnce()
	{
		ToSelectLevel();
		MapTaskData map;
		System.Collections.Generic.List<TaskData> tasks = null;
		System.Collections.Generic.List<MissionData> missions;
		for (int i = 0; i < 100 && (tasks == null || !tasks.Exists(t => t.TaskId == 5)); i++)
		{
			Store.taskData.taskData.RemoveAll(t => t.MapId == 101);
			TaskModule.Instance.RandomTaskByMapId(101);       // roll until "pick up a health pack" (mission 5) is today's
			TaskModule.Instance.GetDataByScene(101, out map, out tasks, out missions);
		}
		int n = tasks.FindIndex(t => t.TaskId == 5);
		Click("Map_101");
		Assert.Equal("0/1", GameObject.Find("TaskNumbers" + n).GetComponent<UILabel>().text);
		Assert.Null(GameObject.Find("PerfectPic" + n));
		int gold = Store.Gold;
		TaskModule.Instance.OnEnterScene(101);
		TaskModule.Instance.OnGetItem(2007);
		TaskModule.Instance.OnGetItem(2007);
		Assert.Equal(gold + 100, Store.Gold);
		Click("btnTaskClose");
		Click("Map_101");
		Assert.NotNull(GameObject.Find("PerfectPic" + n));                                      // shown as done
		Assert.Equal("", Errors());
	}

	// ---- 4. achievements ----
	[Fact]
	public void AchievementPanelListsTheAchievements()
	{
		ToSelectHero();
		Store.Gold = 5000;
		Click("Roy2");
		Click("btnStart");
		Click("btnWarnSure");                                  // finishes "unlock Roy"
		Click("btnAchieve");
		Transform grid = GameObject.Find("AchieveUIGrid").transform;
		Assert.True(grid.childCount > 0);
		Click("btnAchieveClose");
		Assert.Null(GameObject.Find("AchievementPanel(Clone)"));
		Assert.Equal("", Errors());
	}

	// ---- 6. the older hero screen, reached by the shop's back when the shop was opened from it ----
	void ToOlderHeroScreen()
	{
		ToSelectHero();
		Click("btnShop");
		WaitFor("Shop");
		Info.lastLevelName = "SelectCharacter";
		TapAt(CsGUI.CRect(5, 5, 97, 97));                     // the shop's back
		WaitFor("SelectCharacter");
	}

	// the older hero screen's Start, and the older map view it opens, settled
	void ToOlderMapView()
	{
		TapAt(CsGUI.CRect(667, 680, 206, 89));
		WaitFor("SelectLevel");
		StandIn.Frames(30);
	}

	[Fact]
	public void OlderHeroScreenUnlocksAndPicksAHeroThenStartsLevelSelection()
	{
		ToOlderHeroScreen();
		Store.Gold = 6000;
		TapAt(CsGUI.CRect(360, 80, 156, 155));                // Roy, locked: 5000 gold
		Assert.Equal(2, Store.selectedCharID);
		TapAt(CsGUI.CRect(667, 680, 206, 89));                // Unlock: the board asks
		TapAt(CsGUI.CRect(550, 460, 206, 89));                // Yes
		Assert.False(Store.charData[1].isLocked);
		Assert.Equal(1000, Store.Gold);
		ToOlderMapView();
		Assert.Equal("SelectCharacter", Info.lastLevelName);
		Assert.Equal(2, Store.selectedCharID);
		Assert.Equal("", Errors());
	}

	// the older achievements list, opened from the upper frame's trophy, closed by its X
	[Fact]
	public void OlderAchievementsPanelListsTheAchievementsAndCloses()
	{
		ToOlderHeroScreen();
		MenuLayoutPanel panel = Camera.main.GetComponent<MenuLayoutPanel>();
		TapAt(CsGUI.CRect(922, 105, 97, 97));                 // the trophy
		Assert.True(panel.enabled);
		Assert.Contains(StaticGameData.AchievementList, a => StandIn.Drawn.Exists(l => l.StartsWith("label \"" + a.Name + "\"")));
		TapAt(CsGUI.CRect(845, 77, 77, 77));                  // X
		Assert.False(panel.enabled);
		Assert.Equal("", Errors());
	}

	// the older map view that its Start opens: a locked map only says so, an open one shows its task panel,
	// whose Start loads the map
	[Fact]
	public void OlderMapViewRefusesALockedMapAndStartsAnOpenOne()
	{
		ToOlderHeroScreen();
		ToOlderMapView();
		MenuLayoutPanel panel = Camera.main.GetComponent<MenuLayoutPanel>();
		TapDrawn("[texMapLock]");                             // map 102
		StandIn.Frames(20);
		Assert.True(Camera.main.GetComponent<CommonInfoBroad>().enabled);
		Assert.False(panel.enabled);
		Assert.Equal(0, Info.currentMapID);
		TapDrawn("\"" + StaticGameScripts.GetSceneScript("SelectLevel").GetScript("Yes") + "\"");
		StandIn.Frames(20);
		TapDrawn("[grade0]");                                 // map 101, not played yet
		Assert.True(panel.enabled);
		StandIn.Frame();                                      // the panel comes on top once it has drawn
		TapAt(CsGUI.CRect(665, 560, 206, 89));                // the task panel's Start, through the loading page
		WaitFor("scene_1");
		Assert.Equal(101, Info.currentMapID);
		Assert.Equal("scene_1", Info.nextLevelName);
		Assert.Equal("", Errors());
	}

	// the older sign-in panel, opened from the upper frame: the day's gift once, the button off after that,
	// and off on the next screen
	[Fact]
	public void OlderSignPanelGivesTheDaysGiftOnce()
	{
		ToOlderHeroScreen();
		int gold = Store.Gold, diamond = Store.Diamond, signs = Store.specSignCount;
		TapAt(CsGUI.CRect(922, 305, 97, 97));                 // the sign button
		TapAt(CsGUI.CRect(423, 513, 206, 89));                // Get
		Assert.Equal(gold + StaticGameData.SignReward.DailyGain1.GainGold, Store.Gold);
		Assert.Equal(diamond + StaticGameData.GetSignReward(signs).GainMoney, Store.Diamond);
		Assert.Equal(signs + 1, Store.specSignCount);
		TapAt(CsGUI.CRect(922, 305, 97, 97));                 // again: off
		Assert.False(Camera.main.GetComponent<MenuLayoutPanel>().enabled);
		ToOlderMapView();                                     // the same upper frame
		TapAt(CsGUI.CRect(922, 305, 97, 97));
		Assert.False(Camera.main.GetComponent<MenuLayoutPanel>().enabled);
		Assert.Equal(gold + StaticGameData.SignReward.DailyGain1.GainGold, Store.Gold);
		Assert.Equal("", Errors());
	}

	// the older map view after a battle left unwon from its task panel: with map 204 open it offers the
	// failed battle's sale (SalePromotion's board); with 203 open and six minutes played, the item discount
	[Theory]
	[InlineData(204, 0, false)]
	[InlineData(203, 360, true)]
	public void OlderMapViewAfterABattleOffersTheSaleOrTheDiscount(int open, int playedSeconds, bool discount)
	{
		ToOlderHeroScreen();
		Store.remainGuides.Clear();                           // past the first battle's guides
		Store.UnlockMap(open);
		Store.Level = 5;                                      // the discounted pack's level
		Info.playTimeInSec = playedSeconds;
		Info.playedSceneCountSinceLastPromote = 0;
		ToOlderMapView();
		TapDrawn("[grade0]");                                 // the first open map in view
		StandIn.Frame();
		TapAt(CsGUI.CRect(665, 560, 206, 89));                // the task panel's Start
		Assert.True(RunUntil(() => Application.loadedLevelName == Info.nextLevelName && GameObject.FindGameObjectWithTag("Player").GetComponent<PadInput>().enabled, 20), Errors());
		Assert.True(StandIn.Click("btnPause"));
		StandIn.Frame();
		TapAt(CsGUI.CRect(225, 575, 206, 89), 2);             // the pause panel's Exit
		WaitFor("SelectLevel");
		StandIn.Frames(30);
		Assert.Equal(discount, Camera.main.GetComponent<ItemDiscount>().enabled);
		string buy = "button \"" + StaticGameScripts.GetSceneScript("Global").GetScript("Buy") + "\"";
		Assert.Equal(!discount, Camera.main.GetComponent<CommonInfoBroad>().enabled && StandIn.Drawn.Exists(l => l.StartsWith(buy)));
		if (discount)
		{
			Store.Diamond = 25;                               // pack 3002: 30 diamonds, 24 after its 20% off
			TapAt(CsGUI.CRect(367, 578, 200, 50));            // Buy
			Assert.Equal(1, Store.Diamond);
		}
		Assert.Equal("", Errors());
	}

	// the map view after a long battle: no discounted pack below its level offers nothing (and throws nothing);
	// at its level the pack is offered and sells at the discounted price
	[Fact]
	public void MapViewAfterALongBattleSellsADiscountedPackOnlyWhenOneIsOpen()
	{
		ToSelectLevel();
		Store.UnlockMap(203);
		foreach (int level in new[] { 1, 5 })
		{
			Store.Level = level;
			Info.lastLevelName = "BattleScene";
			Info.playTimeInSec = 360;
			Application.LoadLevel("SelectLevel");
			StandIn.Frames(2);
			Assert.Equal(level == 5, GameObject.Find("CheapSong").GetComponent<TweenPosition>().enabled);
			Assert.Equal("", Errors());
		}
		Store.Diamond = 25;
		Assert.True(GameObject.Find("StringOnTask").GetComponent<AllLevelTaskPanelhandler>().BuyItemPack(StaticGameData.ItemPackMap[3002]));
		Assert.Equal(1, Store.Diamond);
	}

	// the older map view's new-item alert (scene 4 open, two maps played since the last): a skill the hero's
	// level allows and he lacks; its tap opens the shop at that skill
	[Fact]
	public void OlderMapViewAlertsANewSkillAndOpensTheShopAtIt()
	{
		ToOlderHeroScreen();
		Store.UnlockMap(401);
		Info.playedSceneCountSinceLastAlert = 2;
		ToOlderMapView();
		Assert.True(RunUntil(() => Camera.main.GetComponent<NewShopItemAlert>().enabled, 2));
		StandIn.Frames(60);                                   // slid in
		SkillData skill = StaticGameData.CharSkillData[Store.selectedCharID].Find(d => !Store.SelectedChar.HasSkill(d.SkillID) && Store.Level >= d.GetUpgradeLv(1));
		TapDrawn("[texPanelBg]");
		WaitFor("Shop");
		Assert.Equal(ShopCategory.Skill, Info.shopSceneInfo.defaultCategory);
		Assert.Equal(skill.SkillID, Info.shopSceneInfo.defaultItemID);
		Assert.Equal(0, Info.playedSceneCountSinceLastAlert);
		Assert.Equal("", Errors());
	}
}
