// The guides (map screen, shop, the first play's battle) and the scene's closing story.
using System;
using UnityEngine;
using Xunit;

public class GuideTests : Play
{
	static PlayerStoreData Store { get { return PlayerStoreData.Instance; } }

	// a saved profile (not the first play) through the menus to the map screen
	static void ToSelectLevelAfter(int maxFinishedMap, int gold)
	{
		Store.firstPlayGame = false;
		Start();
		SkipToMainMenu();
		Click("btnSingleGame");
		WaitFor("SelectHero");
		Store.maxFinishedMapID = maxFinishedMap;
		Store.Gold = gold;
		Click("btnStart");
		WaitFor("SelectLevel");
	}

	// after map 102 with 300 gold: the skill guide's board, the shop button, the skill tab,
	// the first skill's Buy, back to the map screen; its id leaves the save at once
	// the map screen starts the profile's guide (its id leaves the save at once); its board's "got it",
	// then the map screen's shop button
	static GuideProcessBase ToShopWithTheGuide(GuideIdentifier id, int maxFinishedMap, int gold)
	{
		ToSelectLevelAfter(maxFinishedMap, gold);
		GuideProcessBase guide = GuideManager.Instance.GetGuide(id);
		Assert.False(Store.HasGuide((int)id));
		StandIn.Frames(10);
		TapAt(Board);
		Assert.Equal(1, guide.Phase);
		Click("btnShop");
		WaitFor("Shop");
		StandIn.Frames(10);
		return guide;
	}

	[Fact]
	public void SkillGuideLeadsThroughTheShopToBuyASkill()
	{
		Assert.Equal(10, Store.remainGuides.Count);              // a new profile has them all left
		ToShopWithTheGuide(GuideIdentifier.BuySkillOperation, 102, 300);
		foreach (Rect finger in new[] { CsGUI.CRect(621, 84, 130, 70), CsGUI.CRect(450, 375, 120, 55), CsGUI.CRect(5, 5, 97, 97) })
			TapAt(finger);                                    // the skill tab, Buy, back
		Assert.True(Store.SelectedChar.HasSkill(5001));
		Assert.Equal(100, Store.Gold);
		Assert.True(RunUntil(() => Application.loadedLevelName == "SelectLevel", 2));
		StandIn.Frame();
		Assert.False(GuideManager.Instance.Activated);
		Click("Map_101");                                     // the map screen takes clicks again
		Assert.True(GameObject.Find("LevelTaskPanel").GetComponent<TweenPosition>().enabled);
		Restart();
		Assert.False(Store.HasGuide(2));
		Assert.True(Store.HasGuide(1));
		Assert.Equal("", Errors());
	}

	// which guide the map screen starts, by what the player has done; while it runs, maps refuse clicks
	[Theory]
	[InlineData(101, 400, 1, false, GuideIdentifier.EnterShopOperation)]
	[InlineData(103, 200, 1, true, GuideIdentifier.UpgradeWeapon)]
	[InlineData(202, 200, 4, false, GuideIdentifier.LearnInnate)]
	[InlineData(202, 200, 3, false, GuideIdentifier.MaxIndex)]
	[InlineData(101, 399, 1, false, GuideIdentifier.MaxIndex)]
	public void MapScreenStartsTheGuideTheProfileIsReadyFor(int maxFinishedMap, int gold, int level, bool shotgun, GuideIdentifier id)
	{
		Assert.Equal(10, Store.remainGuides.Count);
		Store.level = level;
		if (shotgun)
			Store.BuyGun(21);
		ToSelectLevelAfter(maxFinishedMap, gold);
		Assert.Equal(id == GuideIdentifier.MaxIndex ? 10 : 9, Store.remainGuides.Count);
		Assert.False(Store.HasGuide((int)id));
		Assert.Equal(id != GuideIdentifier.MaxIndex, GuideManager.Instance.GetGuide(id) != null);
		Click("Map_101");
		Assert.Equal(id == GuideIdentifier.MaxIndex, GameObject.Find("LevelTaskPanel").GetComponent<TweenPosition>().enabled);
		Assert.Equal("", Errors());
	}

	// the shop guides: the board, the map screen's shop button, gun 21's Buy (or twice its Upgrade)
	// on the showcase's bottom row, the shop's back to the map screen; the id leaves the save
	[Theory]
	[InlineData(GuideIdentifier.EnterShopOperation, 101, 400, 0)]
	[InlineData(GuideIdentifier.UpgradeWeapon, 103, 300, 2)]
	public void ShopGuideLeadsToGun21AndBack(GuideIdentifier id, int maxFinishedMap, int gold, int grade)
	{
		Store.level = 2;
		if (grade > 0)
		{
			Store.BuyGun(21);
			Store.remainGuides.Remove(2);                    // the skill guide is done
		}
		GuideProcessBase guide = ToShopWithTheGuide(id, maxFinishedMap, gold);
		Assert.Equal(2, guide.Phase);
		Rect finger = grade == 0 ? CsGUI.CRect(455, 630, 120, 55) : CsGUI.CRect(510, 625, 120, 55);
		for (int i = 0; i < Math.Max(1, grade); i++)
			TapAt(finger);
		Assert.True(Store.HasGun(21));
		Assert.Equal(grade, Store.GetGun(21).grade);
		Assert.Equal(0, Store.Gold);
		TapAt(CsGUI.CRect(5, 5, 97, 97));                     // back
		WaitFor("SelectLevel");
		Assert.Null(GuideManager.Instance.GetGuide(id));
		Click("Map_101");                                     // the map screen takes clicks again
		Assert.True(GameObject.Find("LevelTaskPanel").GetComponent<TweenPosition>().enabled);
		Restart();
		Assert.False(Store.HasGuide((int)id));
		Assert.Equal("", Errors());
	}

	// ---- the first play's battle (map 101) ----
	static GameObject Hero { get { return GameObject.FindGameObjectWithTag("Player"); } }
	static ZombieSpawnManager Spawner { get { return GameObject.Find("ZombieSpawner").GetComponent<ZombieSpawnManager>(); } }
	static GuideProcessBase Guide(GuideIdentifier id) { return GuideManager.Instance.GetGuide(id); }
	static readonly Rect Board = CsGUI.CRect(406, 460, 206, 89);   // a guide board's "got it"

	static void ShootAll()
	{
		foreach (GameObject z in System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Distinct(Spawner.aliveZombies)))
			if (z.GetComponent<EnemyStatus>().alive)
				z.SendMessage("ApplyDamage", new BulletInfo { dmg = 100000, shooter = Hero, direction = z.transform.forward });
	}

	// NGUI's click on a battle button, which takes it only while its collider is on
	static void Press(Component button)
	{
		Assert.True(button.GetComponent<Collider>().enabled, button.name + " is switched off");
		button.SendMessage("OnClick");
		StandIn.Frames(10);
	}

	// each guide starts at its trigger and waits, the game paused where it says so, for the player's
	// tap on its finger or board; a guide's id leaves the save when it starts
	[Fact]
	public void FirstPlayBattleRunsItsGuidesAsThePlayerTapsThroughThem()
	{
		Start();
		Assert.True(RunUntil(() => Application.loadedLevelName == "scene_1" && Guide(GuideIdentifier.BattlePlayOperation) != null, 120), Errors());
		StandIn.Frames(3);
		foreach (Rect stick in new[] { CsGUI.CRect(100, 570, 100, 100), CsGUI.CRect(824, 570, 100, 100) })
		{
			TapAt(stick);                                     // the move stick, then the fire stick: the waves begin
			StandIn.RunFor(1);
		}
		Assert.False(GuideManager.Instance.Activated);

		// wave 2 (index 1): the attack items' board
		Assert.True(RunUntil(() => { ShootAll(); return Guide(GuideIdentifier.DamageItem) != null; }, 30), Errors());
		StandIn.RunFor(2);
		Assert.Equal(0f, Time.timeScale);
		TapAt(Board);
		Assert.Equal(1f, Time.timeScale);

		// the player walks into the shop trigger: its board, the shop button, Equip on the grenades it gives, the item button
		GameObject.Find("BattleShopTrigger").SendMessage("OnTriggerEnter", Hero.GetComponent<Collider>());
		StandIn.RunFor(2);
		TapAt(Board);
		Press(GameObject.Find("btnShop").transform);
		TapAt(CsGUI.CRect(190, 575, 120, 55));
		Assert.Equal(2002, Store.itemPackage[0]);
		Assert.Equal(1f, Time.timeScale);
		SpecialSkillGUI items = Hero.GetComponent<SpecialSkillGUI>();
		Press(items.GetItemButtonUI(0));
		Assert.Equal(4, Store.GetItemNum(2002));
		Assert.False(GuideManager.Instance.Activated);

		// wave 3: the collecting board
		Assert.True(RunUntil(() => { ShootAll(); return Guide(GuideIdentifier.CollectItem) != null; }, 30), Errors());
		StandIn.RunFor(2);
		TapAt(Board);
		Assert.Equal(1f, Time.timeScale);

		// under 30% of his life: a health pack is given, the game waits for its button
		CharacterStatus hero = Hero.GetComponent<CharacterStatus>();
		GameObject zombie = System.Linq.Enumerable.First(Spawner.aliveZombies);
		Hero.SendMessage("ApplyDamage", new BulletInfo { dmg = hero.MaxHp * 0.8f, shooter = zombie });
		Assert.Equal(0f, Time.timeScale);
		Press(items.GetItemButtonUI(2));
		Assert.Equal(hero.MaxHp, hero.CurrentHp);
		Assert.Equal(1f, Time.timeScale);

		// dead: three diamonds are given for the resurrection the finger shows
		Hero.SendMessage("ApplyDamage", new BulletInfo { dmg = 100000, shooter = zombie });
		StandIn.Frame();
		PlayerAnimation anim = Hero.GetComponent<PlayerAnimation>();
		Hero.GetComponent<Animation>()[anim.dead.name].time = anim.dead.length + 0.1f;   // the dying played to its end
		StandIn.Frames(10);
		Assert.NotNull(Guide(GuideIdentifier.UseResurrection));
		int diamond = Store.Diamond;
		TapAt(CsGUI.CRect(608, 612, 120, 57));
		Assert.True(RunUntil(() => hero.alive, 5));
		Assert.Equal(diamond - 3, Store.Diamond);
		Assert.False(GuideManager.Instance.Activated);
		Assert.Equal(new[] { 1, 2, 6, 7 }, Store.remainGuides);
		Assert.Equal("", Errors());
	}

	// ---- the last map of scene 1 won, its story, Continue -> the map screen ----
	[Fact]
	public void WinningSceneOnesLastMapTellsItsStoryThenGoesToTheMaps()
	{
		ToSelectLevelAfter(101, 0);
		Store.remainGuides.Clear();
		Store.UnlockMap(102);
		Click("Map_102");
		Click("btnStartBattle");
		Assert.True(RunUntil(() => Application.loadedLevelName == "scene_1" && Hero != null && Hero.GetComponent<PadInput>().enabled, 30), Errors());
		FinishSceneStory story = GameObject.Find("BattleSceneManager").GetComponent<FinishSceneStory>();
		int f = 0;
		Assert.True(RunUntil(() =>
		{
			if (++f % 30 == 0)
			{
				ShootAll();
				StandIn.Tap(CsGUI.CRect(400, 610, 206, 89).center.x, CsGUI.CRect(400, 610, 206, 89).center.y);   // the settlement's Continue / OK
			}
			return story.enabled;
		}, 150), Errors());
		Assert.Equal(102, Store.maxFinishedMapID);
		Assert.Equal(1, story.sceneID);
		StandIn.Frames(5);
		Assert.Contains(StandIn.Drawn, l => l.Contains(StaticGameScripts.GetSceneScript("Story").GetScript("Story1")));
		TapAt(CsGUI.CRect(770, 635, 206, 89));               // Continue
		WaitFor("SelectLevel");
		Assert.DoesNotContain(StandIn.Log, l => l.StartsWith("Exception"));   // (the task module logs the gold picked up after the battle's end)
	}
}
