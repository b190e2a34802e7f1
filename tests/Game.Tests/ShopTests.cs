// Shop, money, top-up gifts, pay agents and the lucky wheel, driven through the player loop.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class ShopTests : Play
{
	static readonly Regex Drawn = new Regex(@"^(\w+) ""(.*)"" \((-?\d+),(-?\d+),(-?\d+),(-?\d+)\)( disabled)?$");

	static PlayerStoreData Ps { get { return PlayerStoreData.Instance; } }

	// the pay agents' static events outlive a test's objects: each test starts as a new run, without them
	public ShopTests()
	{
		foreach (Type t in new[] { typeof(MmSdkAgent), typeof(NbSdkPayAgent), typeof(XiaoMiPayAgent), typeof(UnicomPayAgent), typeof(ThreeSixZeroAgent), typeof(IAppPayAgent) })
			foreach (FieldInfo f in t.GetFields(BindingFlags.NonPublic | BindingFlags.Static))
				if (typeof(Delegate).IsAssignableFrom(f.FieldType))
					f.SetValue(null, null);
	}

	// what the player owns when the test begins (a saved profile past the first battle)
	static void Profile(int gold, int diamond, int level = 5)
	{
		Ps.firstPlayGame = false;
		Ps.level = level;
		Ps.Gold = gold;
		Ps.Diamond = diamond;
	}

	// the save read back as a new run of the program reads it
	static PlayerStoreData Saved()
	{
		typeof(PlayerStoreData).GetField("m_StoredData", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		return PlayerStoreData.Instance;
	}

	// the start (the story skipped by taps), the main menu, then the hero screen
	static void ToSelectHero()
	{
		Start();
		SkipToMainMenu();
		Assert.True(StandIn.Click("btnSingleGame"));
		Assert.True(RunUntil(() => Application.loadedLevelName == "SelectHero", 5));
		StandIn.Frames(5);
	}

	// the shop from the hero screen's button (or, as a promotion opens it, at one item)
	static void EnterShop(ShopCategory category = ShopCategory.Weapon, int item = 0)
	{
		ToSelectHero();
		GlobalPlayerInfo.Instance.shopSceneInfo.defaultCategory = category;
		GlobalPlayerInfo.Instance.shopSceneInfo.defaultItemID = item;
		Assert.True(StandIn.Click("btnShop"));
		Assert.True(RunUntil(() => Application.loadedLevelName == "Shop", 2));
		StandIn.Frames(10);
	}

	// taps the centre of the nth control of that kind and text drawn on the screen (right of minX:
	// the showcase window clips what lies left of it), then runs a few frames
	static void Press(string text, int nth = 0, float minX = 0, string kind = "button")
	{
		Match m = StandIn.Drawn.Select(l => Drawn.Match(l)).Where(x => x.Success && x.Groups[1].Value == kind && x.Groups[2].Value == text
			&& int.Parse(x.Groups[3].Value) >= minX && int.Parse(x.Groups[3].Value) < Screen.width).ElementAtOrDefault(nth);
		Assert.True(m != null, "no " + kind + " \"" + text + "\" in:\n" + string.Join("\n", StandIn.Drawn) + Errors());
		StandIn.Tap(int.Parse(m.Groups[3].Value) + int.Parse(m.Groups[5].Value) / 2f, int.Parse(m.Groups[4].Value) + int.Parse(m.Groups[6].Value) / 2f);
		StandIn.Frames(20);
	}

	static string T(string key, string scene = "Shop") { return StaticGameScripts.GetSceneScript(scene).GetScript(key); }

	// the shop's category tabs (ShopGUI.CategorySelection)
	static void Tab(ShopCategory c) { TapAt(CsGUI.CRect(380 + (int)c * 123, 88, 123, 64)); }

	[Fact]
	public void ShopBuysUpgradesAndEquipsGunsThenGoesBack()
	{
		Profile(2000, 100);
		EnterShop();
		Press(T("Buy"));                                    // shotgun_1, 400 gold
		Assert.True(Ps.HasGun(21));
		Assert.Equal(21, Ps.SelectedChar.outfit.currentGunID);
		Assert.Equal(1600, Ps.Gold);
		Press(T("Upgrade"), 1);                             // its first upgrade, 100 gold
		Assert.Equal(1, Ps.GetGun(21).grade);
		Assert.Equal(1500, Ps.Gold);
		Press(T("Equip"));                                  // back to the pistol
		Assert.Equal(1, Ps.SelectedChar.outfit.currentGunID);

		Press(T("Buy"));                                    // shotgun_2 costs 1500: all the gold
		Assert.True(Ps.HasGun(22));
		Assert.Equal(0, Ps.Gold);
		Press(T("Upgrade"), 3);                             // no gold left: refused, and said so
		Assert.Equal(0, Ps.GetGun(22).grade);
		Assert.Contains(StandIn.Drawn, l => l.Contains(T("NoGold")));
		Press(T("Back"));
		Assert.DoesNotContain(StandIn.Drawn, l => l.Contains(T("NoGold")));

		TapAt(CsGUI.CRect(5, 5, 97, 97));                   // back where the shop was opened from
		Assert.True(RunUntil(() => Application.loadedLevelName == "SelectHero", 2));
		Assert.Equal("Shop", GlobalPlayerInfo.Instance.lastLevelName);
		Assert.Equal("", Errors());
		PlayerStoreData saved = Saved();
		Assert.Equal(1, saved.GetGun(21).grade);
		Assert.True(saved.HasGun(22));
		Assert.Equal(0, saved.Gold);
	}

	[Fact]
	public void ShopBuysAndEquipsSkillsItemsAndPacks()
	{
		Profile(3000, 100);
		EnterShop();
		Tab(ShopCategory.Skill);
		Press(T("Buy"));                                    // skill 5001, 200 gold, lands in an active slot
		Assert.Equal(1, Ps.SelectedChar.GetSkill(5001).skillLevel);
		Assert.Contains(5001, Ps.SelectedChar.outfit.currentSkill);
		Press(T("Upgrade"));                                // level 2, 500 gold
		Assert.Equal(2, Ps.SelectedChar.GetSkill(5001).skillLevel);
		Assert.Equal(2300, Ps.Gold);

		Tab(ShopCategory.Package);
		Press(T("Buy"));                                    // item 2002, 100 gold, equipped at once
		Assert.Equal(1, Ps.GetItemNum(2002));
		Assert.Contains(2002, Ps.itemPackage);
		Press(T("Unload"));
		Assert.DoesNotContain(2002, Ps.itemPackage);
		Press(T("Equip"));
		Assert.Contains(2002, Ps.itemPackage);
		Tab(ShopCategory.Innate);
		Tab(ShopCategory.Package);
		Assert.Equal("", Errors());
	}

	[Fact]
	public void ShopOpenedAtAPackSellsItForDiamonds()
	{
		Profile(0, 100);
		EnterShop(ShopCategory.Package, 3001);
		float window = CsGUI.CX(388);
		Press(T("Buy"), 1, window);                         // pack 3002: gun 22 and five of item 2002, 30 diamonds
		Assert.True(Ps.HasGun(22));
		Assert.Equal(5, Ps.GetItemNum(2002));
		Assert.Equal(70, Ps.Diamond);
		Press(T("OK"));
		Press(T("Buy"), 0, window);                         // pack 3001 costs gold: refused
		Assert.Contains(StandIn.Drawn, l => l.Contains(T("NoGold")));
		Assert.Equal(0, Ps.GetItemNum(2001));
		Press(T("Back"));
		Assert.Equal("", Errors());
		TapAt(CsGUI.CRect(5, 5, 97, 97));
		Assert.Equal(5, Saved().GetItemNum(2002));
	}

	[Fact]
	public void InnateUpgradeStartsACooldownThatDiamondsRemove()
	{
		Profile(1000, 10);
		EnterShop();
		Tab(ShopCategory.Innate);
		Press(T("Buy"));                                    // innate 6001 to level 1, 300 gold, 60 s cooldown
		Assert.Equal(1, Ps.GetInnateLvl(6001));
		Assert.Equal(700, Ps.Gold);
		Assert.True(InnateManager.GetLeftCDTime() > 0);
		Press(CsUtil.GetFullStrBySeconds(InnateManager.GetLeftCDTime()), 1);   // the next one waits: pay to skip
		Press(T("Buy"));
		Assert.Equal(9, Ps.Diamond);
		Assert.Equal(0, InnateManager.GetLeftCDTime());
		Assert.Equal("", Errors());
		Assert.Null(Saved().nextInnateCD);
	}

	// ---- the shop's money panel ----

	// its packs (MoneyPurchaseShowcaseView, 165 wide) slide in an area at (170, 230); the panel opens at pack `first`
	static void TapPack(int pack, int first) { TapAt(CsGUI.CRect(170 + (pack - first) * 165, 230, 165, 298)); }

	[Fact]
	public void MoneyPanelSellsGoldForDiamondsAndRefusesWithoutThem()
	{
		Profile(0, 15);
		EnterShop();
		TapAt(CsGUI.CRect(320, 10, 30, 30));                // the gold "+": the panel at the gold packs
		TapPack(6, 4);                                      // 1600 gold for 10 diamonds
		Assert.Equal(new[] { 1600, 5 }, new[] { Ps.Gold, Ps.Diamond });
		TapPack(6, 4);                                      // 5 left: refused, and said so
		Assert.Equal(new[] { 1600, 5 }, new[] { Ps.Gold, Ps.Diamond });
		Assert.Contains(StandIn.Drawn, l => l.Contains(T("NoDiamond")));
		Press(T("Back"));
		TapAt(CsGUI.CRect(880, 150, 80, 80));               // the panel's close
		Assert.False(Camera.mainCamera.GetComponent<MoneyPurchasePanel>().enabled);
		Assert.Equal("", Errors());
	}

	[Fact]
	public void MoneyPanelDiamondsWaitForTheBillingAnswer()
	{
		Profile(0, 0);
		Channel(IAPPlugin.AndriodAppPay, "IMmAppPayAgent", typeof(MmSdkAgent));
		EnterShop();
		GameObject agent = GameObject.Find("IMmAppPayAgent");
		TapAt(CsGUI.CRect(600, 10, 30, 30));                // the diamond "+": the panel at the diamond packs
		TapPack(1, 0);                                      // 105 diamonds: off to the SDK, the packs wait
		StandIn.RunFor(3);
		Assert.Equal(0, Ps.Diamond);
		agent.SendMessage("PayResult", "4000");             // the SDK's failure answer
		Assert.Equal(0, Ps.Diamond);
		TapPack(1, 0);
		agent.SendMessage("PayResult", "2000");             // played by the test: a success credits once
		Assert.Equal(105, Ps.Diamond);
		Assert.True(Errors() == "", Errors());
	}

	// ---- the lucky wheel ----

	// (the draws seeded: a spin may also win a free extra spin, one time in ten, which these tests leave out)
	static void EnterWheel()
	{
		UnityEngine.Random.seed = 7;
		ToSelectHero();
		Assert.True(StandIn.Click("btnWheel"));
		Assert.True(RunUntil(() => Application.loadedLevelName == "LuckyWheel", 2));
		StandIn.Frames(5);
	}

	// back to the hero screen and into the wheel again
	static void BackToTheWheel()
	{
		ClickOn("btnGoBack");
		Assert.True(RunUntil(() => Application.loadedLevelName == "SelectHero", 2));
		StandIn.Frames(5);
		Assert.True(StandIn.Click("btnWheel"));
		Assert.True(RunUntil(() => Application.loadedLevelName == "LuckyWheel", 2));
		StandIn.Frames(5);
	}

	static SettlementNeedData Settlement { get { return GameObject.Find("LuckWheel").GetComponent<ProductionBoutiques>().GetSettlementNeedData(); } }

	// NGUI hands a click only to an object whose collider is on
	static void ClickOn(string name)
	{
		Assert.True(GameObject.Find(name).GetComponent<Collider>().enabled, name + " is switched off");
		StandIn.Click(name);
		StandIn.Frames(5);
	}

	// the wheel as ProductionBoutiques saved it
	static System.Xml.Linq.XElement[] SavedWheel() { return System.Xml.Linq.XDocument.Load(GameObject.Find("LuckWheel").GetComponent<ProductionBoutiques>().FliePath).Root.Elements("TempItem").ToArray(); }

	// the saved odds of the level 4 and 5 prizes, by Id
	static Dictionary<string, string> TopOdds() { return SavedWheel().Where(e => int.Parse(e.Attribute("Level").Value) >= 4).ToDictionary(e => e.Attribute("Id").Value, e => e.Attribute("Odds").Value); }

	static string[] WheelPrizes() { return Enumerable.Range(1, 16).Select(i => GameObject.Find("LabNum" + i).GetComponent<UILabel>().text).ToArray(); }

	[Fact]
	public void WheelSpinsFreeOnceADayThenForDiamondsAndKeepsItsListAndCounts()
	{
		Profile(0, 13);
		EnterWheel();
		Assert.Equal(1, Settlement.FreeLotteryNumber);
		var topOdds = TopOdds();
		ClickOn("btnPlay");                                  // the day's free spin: its first prize is 10 diamonds
		Assert.False(GameObject.Find("btnPlay").GetComponent<Collider>().enabled);
		StandIn.RunFor(10);
		Assert.DoesNotContain(TopOdds(), kv => topOdds.ContainsKey(kv.Key) && topOdds[kv.Key] != kv.Value);   // a spin leaves the top prizes' odds
		Assert.Equal(23, Ps.Diamond);
		Assert.Equal(0, Settlement.FreeLotteryNumber);
		Assert.Equal(1, Settlement.LotteryNumber);

		ClickOn("btnUpdate");                                // a new prize list for 2 diamonds
		Assert.Equal(21, Ps.Diamond);
		Assert.Equal(16, SavedWheel().Select(e => e.Attribute("Id").Value).Distinct().Count());
		ClickOn("btnGetLuck");                               // the luck boost: low prizes hidden
		Assert.True(GameObject.Find("Tu_GetLuck").GetComponent<UITexture>().enabled);
		int before = Ps.Diamond;
		topOdds = TopOdds();
		ClickOn("btnPlay");                                  // a boosted spin: 5 + 5 diamonds
		Assert.Equal(before - 10, Ps.Diamond);
		StandIn.RunFor(10);
		Assert.DoesNotContain(TopOdds(), kv => topOdds.ContainsKey(kv.Key) && topOdds[kv.Key] != kv.Value);
		Assert.Equal(0, Settlement.ExtraLotteryNumber);
		Assert.Equal(2, Settlement.LotteryNumber);
		Assert.Equal(3, Settlement.Integral);                // 1 point a spin, 2 for a boosted one

		string[] prizes = WheelPrizes();
		BackToTheWheel();                                    // the same day: the same list, no free spin
		Assert.Equal(prizes, WheelPrizes());
		Assert.Equal(0, Settlement.FreeLotteryNumber);
		Assert.True(Errors() == "", Errors());
	}

	// a new day's wheel as saved: each of its 16 places holds one prize, no prize twice, none with negative odds;
	// left before its free spin, the wheel comes back the same day with that spin and its 10 diamonds
	[Fact]
	public void FreshWheelHoldsSixteenDifferentPrizesAndKeepsItsFreeSpin()
	{
		Profile(0, 0);
		EnterWheel();
		System.Xml.Linq.XElement[] saved = SavedWheel();
		Assert.Equal(Enumerable.Range(1, 16), saved.Select(e => int.Parse(e.Attribute("PositionNumber").Value)).OrderBy(p => p));
		Assert.Equal(16, saved.Select(e => e.Attribute("Id").Value).Distinct().Count());
		Assert.All(saved, e => Assert.True(float.Parse(e.Attribute("Odds").Value) >= 0, e.ToString()));

		BackToTheWheel();
		ClickOn("btnPlay");
		StandIn.RunFor(10);
		Assert.Equal(10, Ps.Diamond);
		Assert.Equal("", Errors());
	}

	[Fact]
	public void WheelRefusesSpinsRefreshAndBoostWithoutDiamonds()
	{
		Profile(0, 1);
		EnterWheel();
		ClickOn("btnPlay");                                  // the free spin needs none
		StandIn.RunFor(10);
		Ps.Diamond = 4;
		string[] prizes = WheelPrizes();
		foreach (string b in new[] { "btnPlay", "btnGetLuck" })
		{
			ClickOn(b);
			Assert.True(GameObject.Find("WarnPanel").GetComponent<UIPanel>().enabled);
			Assert.Equal(StaticGameScripts.GetSceneScript("NoMoneyBroad").GetScript("NoDiamondWarn"), GameObject.Find("tishiWord").GetComponent<UILabel>().text);
			ClickOn("btnClose");
			Assert.False(GameObject.Find("WarnPanel").GetComponent<UIPanel>().enabled);
		}
		Ps.Diamond = 1;
		ClickOn("btnUpdate");
		Assert.True(GameObject.Find("WarnPanel").GetComponent<UIPanel>().enabled);
		Assert.Equal(1, Ps.Diamond);
		Assert.Equal(1, Settlement.LotteryNumber);
		Assert.Equal(prizes, WheelPrizes());
		Assert.Equal("", Errors());
	}

	// a prize as the wheel settles it: MainType 1 money/exp, 2 item, 3 gun, 4 skill level, 6 hero;
	// what is owned already (or at its top) comes back as half its price
	[Fact]
	public void WheelPrizesAreSettledIntoTheProfileAndRefundedWhenOwned()
	{
		Profile(0, 0, 1);
		Ps.SelectedChar.UpgradeSkill(5001, 2);
		EnterWheel();
		BoutiqueSettlement settle = GameObject.Find("LuckWheel").GetComponent<BoutiqueSettlement>();
		Func<int, int, int, PrizeData> win = (main, type, n) => settle.ReturnPackage(new TempItem { MainType = main, Type = type, ValueNumber = n });
		Assert.Null(win(1, 1, 100));
		Assert.Null(win(1, 2, 5));
		Assert.Equal(new[] { 100, 5 }, new[] { Ps.Gold, Ps.Diamond });
		win(1, 3, 100);
		Assert.True(Ps.Level > 1 || Ps.Exp == 100);
		win(2, 2001, 2);
		Assert.Equal(2, Ps.GetItemNum(2001));
		Assert.Null(win(3, 21, 1));
		Assert.True(Ps.HasGun(21));
		PrizeData back = win(3, 21, 1);                      // owned: half of 400 gold
		Assert.Equal(Prizetype.Gold, back.Type);
		Assert.Equal(300, Ps.Gold);
		Assert.Null(win(4, 5001, 1));
		Assert.Equal(3, Ps.SelectedChar.GetSkill(5001).skillLevel);
		Assert.Equal(500, win(4, 5001, 1).Num);              // at its top: half of 1000 gold
		Assert.Equal(800, Ps.Gold);                          // and credited
		Assert.Null(win(6, 2, 1));
		Assert.False(Ps.charData[1].isLocked);
		Assert.Equal(2500, win(6, 2, 1).Num);                // unlocked: half of 5000 gold
		Assert.Equal("", Errors());
		PlayerStoreData saved = Saved();
		Assert.True(saved.HasGun(21));
		Assert.False(saved.charData[1].isLocked);
	}

	// ---- the supply (conversion) panel ----

	// a build for one pay channel: GlobalData names it and its SDK agent stands in the first scene
	static void Channel(IAPPlugin channel, string agent, Type agentType)
	{
		Action begin = StandIn.Scenes[Scenes.First];
		StandIn.Scenes[Scenes.First] = () =>
		{
			begin();
			GameObject.Find("GlobalData").GetComponent<GlobalPlayerInfo>().payChannel = channel;
			new GameObject(agent).AddComponent(agentType);
		};
	}

	[Fact]
	public void ConversionPanelTradesDiamondsForGoldAndRefusesWithoutThem()
	{
		Profile(0, 15);
		EnterWheel();
		ClickOn("BuyGoldbtn");
		ClickOn("ConverItem6");                              // 1600 gold for 10 diamonds: asked first
		Assert.True(GameObject.Find("BuyMode").activeInHierarchy);
		ClickOn("btnSure");
		Assert.Equal(new[] { 1600, 5 }, new[] { Ps.Gold, Ps.Diamond });
		Assert.Equal("1600", GameObject.Find("Money_NUM").GetComponent<UILabel>().text);
		ClickOn("ConverItem6");                              // 5 left: refused, and said so
		Assert.True(GameObject.Find("WarnMode").activeInHierarchy);
		Assert.Equal(T("WranBuyToken", "SelectCharacter"), GameObject.Find("WarnMode").GetComponent<UILabel>().text);
		ClickOn("btnSure");
		Assert.Equal(new[] { 1600, 5 }, new[] { Ps.Gold, Ps.Diamond });
		ClickOn("CloseButton");
		Assert.Null(GameObject.Find("ConversionPanel"));
		Assert.Equal("", Errors());
	}

	// a diamond pack goes to the channel's SDK; its stand-in never answers, so nothing comes in
	// until the SDK's answer arrives (here the test plays the Java side: failure, then success)
	[Fact]
	public void ConversionPanelDiamondsWaitForTheBillingAnswer()
	{
		Profile(0, 0);
		Channel(IAPPlugin.AndriodAppPay, "IMmAppPayAgent", typeof(MmSdkAgent));
		EnterWheel();
		GameObject agent = GameObject.Find("IMmAppPayAgent");
		ClickOn("BuyDFIbtn");
		ClickOn("ConverItem1");                              // 105 diamonds
		Assert.True(GameObject.Find("WaittingPanel") != null);
		StandIn.RunFor(3);
		Assert.Equal(0, Ps.Diamond);
		agent.SendMessage("PayResult", "4000");
		Assert.Null(GameObject.Find("WaittingPanel"));
		Assert.Equal(0, Ps.Diamond);
		ClickOn("ConverItem1");
		agent.SendMessage("PayResult", "2000");
		Assert.Equal(105, Ps.Diamond);
		Assert.True(Ps.PrizeHaveOrNo[1]);                    // the top-up gift of that tier is earned
		Assert.Equal("", Errors());
		Assert.Equal(105, Saved().Diamond);
	}

	// ---- the top-up gifts ----

	// what the chosen tier gives, as its prize places show it
	static string[] Gifts()
	{
		return GameObject.Find("FirstChongZhiPanel").GetComponent<AddUpChongZhi>().PrizeLists.Where(p => p.activeSelf).Select(p => p.GetComponentInChildren<UILabel>().text).ToArray();
	}

	[Fact]
	public void TopUpGiftsShowEachTierAndGiveOnlyWhatWasEarned()
	{
		Profile(0, 0);
		Channel(IAPPlugin.AndriodAppPay, "IMmAppPayAgent", typeof(MmSdkAgent));
		ToSelectHero();
		ClickOn("btnBuyDiamond");
		ClickOn("btnAddUp");                                 // the gifts: the first-charge tier first
		Assert.Equal(T("FirstChongZhiTiShi", "SignPanel"), GameObject.Find("Gift1").GetComponent<PrizeItemInfo>().RevealStr.text);
		Assert.Equal("单笔充值105钻石", GameObject.Find("Gift2").GetComponent<PrizeItemInfo>().RevealStr.text);   // the tests read the Chinese texts
		Assert.Equal(new[] { T("ToUnlock", "SelectCharacter") + T("CharName4", "SelectCharacter"), "3", "0", "1000" }, Gifts());
		ClickOn("Gift2");                                    // gun 22, 3 + 3 items, 2000 gold
		Assert.Equal(new[] { T("ZhanDouLi", "SignPanel") + 31, "3", "3", "0", "2000" }, Gifts());
		Assert.Null(GameObject.Find("btnGetGift"));          // not earned: nothing to take
		ClickOn("btnCloseGifts");
		ClickOn("btnBuyDiamond");
		ClickOn("ConverItem1");                              // 105 diamonds, paid (the test plays the SDK)
		GameObject.Find("IMmAppPayAgent").SendMessage("PayResult", "2000");
		ClickOn("btnAddUp");
		ClickOn("Gift2");
		Assert.NotNull(GameObject.Find("GetBtn"));
		ClickOn("btnGetGift");
		Assert.True(Ps.HasGun(22));
		Assert.Equal(new[] { 3, 3, 2000, 105 }, new[] { Ps.GetItemNum(2001), Ps.GetItemNum(2002), Ps.Gold, Ps.Diamond });
		Assert.Null(GameObject.Find("btnGetGift"));          // taken: nothing more
		ClickOn("Gift2");
		Assert.Null(GameObject.Find("btnGetGift"));
		Assert.True(Saved().AddUpGetPrizeStates[1]);
		Assert.Equal("", Errors());
	}

	// ---- the pay agents: the endless mode's unlock ----

	static void ToMainMenu(IAPPlugin channel, string agent, Type agentType)
	{
		Channel(channel, agent, agentType);
		Ps.firstPlayGame = false;
		Start();
		if (channel == IAPPlugin.NbPay)
			GameObject.Find(agent).SendMessage("CanBeginScene", "");   // the SDK's ready answer starts the story
		SkipToMainMenu();
	}

	// each channel's pay call reaches its SDK through the Java bridge, which never answers: still locked, the game goes on
	[Theory]
	[InlineData(IAPPlugin.AndriodAppPay, "IMmAppPayAgent", typeof(MmSdkAgent))]
	[InlineData(IAPPlugin.NbPay, "I91MobileAgent", typeof(NbSdkPayAgent))]
	[InlineData(IAPPlugin.xiaomiPay, "XiaoMiSDK", typeof(XiaoMiPayAgent))]
	[InlineData(IAPPlugin.UnicomPay, "UnicomPayAgent", typeof(UnicomPayAgent))]
	[InlineData(IAPPlugin.ThreehundredAndSixty, "IThreeSixZeroAgent", typeof(ThreeSixZeroAgent))]
	public void EndlessUnlockGoesToTheChannelAndStaysLocked(IAPPlugin channel, string agent, Type agentType)
	{
		ToMainMenu(channel, agent, agentType);
		Assert.True(StandIn.Click("btnChallenge"));
		StandIn.Frames(3);
		ClickOn("ImgSure");
		StandIn.RunFor(3);
		Assert.False(Ps.EndlessHasUnlock);
		Assert.Null(GameObject.Find("PayForUnlcokPanel(Clone)"));
		Assert.True(StandIn.Click("btnChallenge"));           // asked again: the panel comes back
		StandIn.Frames(3);
		Assert.NotNull(GameObject.Find("PayForUnlcokPanel(Clone)"));
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.Equal("", Errors());
	}

	// the SDK's answers, played by the test as the Java side would send them: failure keeps it locked, success unlocks once
	[Fact]
	public void EndlessUnlockFollowsTheSdkAnswer()
	{
		ToMainMenu(IAPPlugin.AndriodAppPay, "IMmAppPayAgent", typeof(MmSdkAgent));
		Assert.True(StandIn.Click("btnChallenge"));
		StandIn.Frames(3);
		ClickOn("ImgSure");
		GameObject unlock = GameObject.Find("IPayForUnlockAgent");
		unlock.SendMessage("EndlessPayResult", "4000");
		Assert.False(Ps.EndlessHasUnlock);
		unlock.SendMessage("EndlessPayResult", "2000");
		Assert.True(Ps.EndlessHasUnlock);
		Assert.True(Ps.PrizeHaveOrNo[0]);                    // the first top-up gift is earned
		Assert.True(Saved().EndlessHasUnlock);
		Assert.Equal("", Errors());
	}
}
