// Skills and items, drops and pickups, the trial gun box, the boss life bar, the share.
using System.Linq;
using Assets.Scripts.Logic;
using UnityEngine;
using Xunit;

public class BattleItemTests : BattlePlay
{
	static CharacterStatus Status { get { return Hero.GetComponent<CharacterStatus>(); } }

	// the hero with the equipped skills and items
	static void EnterBattle(int map, int[] skills = null, params int[] items)
	{
		EnterBattle(map, GameMode.CampaignMap, store =>
		{
			CharacterStoreData c = store.SelectedChar;
			if (skills != null)
				for (int i = 0; i < 5; i++)
				{
					c.outfit.currentSkill[i] = skills[i];
					if (skills[i] > 0)
						c.UpgradeSkill(skills[i], 1);
				}
			for (int i = 0; i < items.Length; i++)
				store.itemPackage[i] = items[i];
		});
	}

	// NGUI's click on a button's collider (the handlers take no touch count)
	static void Press(Component button) { button.gameObject.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver); }

	static T[] Live<T>() where T : Component
	{
		return StandIn.Objects().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<T>()).Where(c => c != null).ToArray();
	}

	[Fact]
	public void EquippedSkillGetsAButtonAndCoolsDownAfterUse()
	{
		EnterBattle(101, new[] { 5003, 5004, 5005, 5001, 5002 });
		SkillButton[] buttons = Live<SkillButton>();
		Assert.Equal(new[] { 5001, 5002, 5005 }, buttons.Select(b => b.skillID).OrderBy(i => i));
		Assert.Equal(50, Status.buffAttribute.hp);                  // the passive 5003 (level 1) at once, no button
		SkillBase stun = (SkillBase)Hero.GetComponent<SpecialSkillsController>().GetSkill(5005);
		Press(buttons.First(b => b.skillID == 5005));
		StandIn.Frame();
		Assert.False(stun.Avaliable);
		Press(buttons.First(b => b.skillID == 5001));               // one skill at a time: locked until 5005's animation ends
		Assert.True(((SkillBase)Hero.GetComponent<SpecialSkillsController>().GetSkill(5001)).Avaliable);
		Assert.True(RunUntil(() => stun.Avaliable, stun.CDTime + 1), Errors());
		Assert.True(stun.CDTime >= 20);
		Assert.True(Errors() == "", Errors());
	}

	// a driving skill pressed changes the hero by its SkillBase class
	[Theory]
	[InlineData(5001, "walk")]     // RushSkill
	[InlineData(5007, "walk")]     // SpeedFastSkill
	[InlineData(5017, "fire")]     // FastShootSkill
	[InlineData(5015, "hp")]       // MeikenSkill
	[InlineData(5012, "shield")]   // DmgAbsorbSkill
	[InlineData(5002, "shield")]   // DmgReboundSkill
	public void SkillChangesTheHero(int skill, string what)
	{
		EnterBattle(101, new[] { -1, -1, skill, -1, -1 });
		Status.CurrentHp = 1;
		float before = Measure(what);
		Press(Live<SkillButton>().Single());
		StandIn.Frames(3);
		Assert.True(Measure(what) > before, what + " " + before + " -> " + Measure(what));
		StandIn.RunFor(8);
		Assert.True(Measure(what) == before || what == "hp", what + " after the skill: " + Measure(what));
		Assert.True(Errors() == "", Errors());
	}

	static float Measure(string what)
	{
		switch (what)
		{
		case "walk": return Hero.GetComponent<PlayerMovementMoter>().WalkSpeed;
		case "fire": return Hero.GetComponent<Weapon>().buffAttribute.cdTimePer;
		case "hp": return Status.CurrentHp;
		default: return Hero.GetComponent<PlayerBuffManager>().HasBuff(PlayerBuff.DmgAbsorb) || Hero.GetComponent<PlayerBuffManager>().HasBuff(PlayerBuff.DmgRebound) ? 1 : 0;
		}
	}

	// a skill that leaves something in the field: a decoy, a mine, a bombing or smoke zone, a turret
	[Theory]
	[InlineData(5011, typeof(TeddyBear))]
	[InlineData(5006, typeof(Landmine))]
	[InlineData(5010, typeof(BombingZone))]
	[InlineData(5016, typeof(RedSmokeTrigger))]
	[InlineData(5020, typeof(AutoMachineGun))]
	public void SkillLeavesItsObjectInTheField(int skill, System.Type made)
	{
		EnterBattle(101, new[] { -1, -1, skill, -1, -1 });
		Press(Live<SkillButton>().Single());
		Assert.True(RunUntil(() => StandIn.Objects().Any(g => g.activeInHierarchy && g.GetComponent(made) != null), 3), Errors());
		StandIn.RunFor(3);
		Assert.True(Errors() == "", Errors());
	}

	static ItemButton ItemButton(int item) { return Live<ItemButton>().First(b => b.itemSkillID == item); }

	// an item from the hero's slots: used, counted down; when none is left one is bought from the gold, or refused without it
	[Fact]
	public void ItemIsUsedThenBoughtWhenNoneIsLeftOrRefused()
	{
		EnterBattle(101, null, 2001, 2003);
		PlayerStoreData store = PlayerStoreData.Instance;
		store.BuyItem(2001, 1);
		store.Gold = 150;
		Assert.Equal(new[] { 2001, 2003, 2007 }, Live<ItemButton>().Select(b => b.itemSkillID).OrderBy(i => i));
		ItemSkillBase bomb = Hero.GetComponent<SpecialSkillsController>().GetItemSkill(2001);
		Press(ItemButton(2001));
		Assert.Equal(0, store.GetItemNum(2001));
		Assert.True(RunUntil(() => Live<FireBomb>().Length == 1 && bomb.Avaliable, 3), Errors());
		Press(ItemButton(2001));                                     // none left: bought for 100 gold and used
		Assert.Equal(50, store.Gold);
		Assert.Equal(0, store.GetItemNum(2001));
		Assert.False(bomb.Avaliable);
		Assert.True(RunUntil(() => bomb.Avaliable, 3), Errors());
		Press(ItemButton(2001));                                     // 50 gold: refused
		Assert.Equal(50, store.Gold);
		Assert.True(bomb.Avaliable);
		Status.CurrentHp = 1;
		Press(ItemButton(2007));                                     // the heal bag's own slot: none, 150 gold wanted: refused
		Assert.Equal(1, Status.CurrentHp);
		store.BuyItem(2007, 1);
		Press(ItemButton(2007));
		Assert.Equal(Status.MaxHp, Status.CurrentHp);
		OverlayPanelGUI shop = Camera.main.GetComponent<OverlayPanelGUI>();
		shop.EquipItem(StaticGameData.GetItem(2007));                 // the heal bag into slot 0, then an item not owned in its place
		shop.EquipItem(StaticGameData.GetItem(2002));
		Assert.Equal(2007, Hero.GetComponent<SpecialSkillGUI>().GetItemButtonUI(2).itemSkillID);
		Assert.True(Errors() == "", Errors());
	}

	// the items that give the hero a buff for their time
	[Theory]
	[InlineData(2003, PlayerBuff.ExtraExp)]       // ExtraExp2ItemSkill
	[InlineData(2008, PlayerBuff.DmgAbsorb)]      // ShieldItemSkill
	[InlineData(2009, PlayerBuff.ExtraAttack)]    // CigarItemSkill
	[InlineData(2010, PlayerBuff.ExtraHp)]        // VodkaItemSkill
	[InlineData(2011, PlayerBuff.ExtraGold)]      // ExtraGold2ItemSkill
	[InlineData(2013, PlayerBuff.SpeedUp)]        // SpeedUpItemSkill
	public void ItemGivesItsBuff(int item, PlayerBuff buff)
	{
		EnterBattle(101, null, item);
		PlayerStoreData.Instance.BuyItem(item, 2);
		Press(ItemButton(item));
		StandIn.Frame();
		Assert.True(Hero.GetComponent<PlayerBuffManager>().HasBuff(buff));
		Assert.Equal(1, PlayerStoreData.Instance.GetItemNum(item));
		Assert.True(Errors() == "", Errors());
	}

	static void TapButton(string text)
	{
		TapDrawn("\"" + text + "\"");
	}

	// the in-battle shop (OverlayPanelGUI): an item bought with gold; without the gold refused and the gold panel shown
	[Fact]
	public void BattleShopSellsAnItemForGoldAndRefusesWithoutIt()
	{
		EnterBattle(101);
		PlayerStoreData store = PlayerStoreData.Instance;
		store.Gold = 150;
		Assert.True(StandIn.Click("btnShop"));
		StandIn.Frame();
		OverlayPanelGUI panel = Camera.main.GetComponent<OverlayPanelGUI>();
		Assert.True(panel.enabled && panel.CurrentPanel == PanelType.Shop);
		string buy = (string)StaticGameScripts.GetSceneScript("BattleScene").GetScript("BuyItem");
		TapButton(buy);                                               // the first showcase: 2002 for 100 gold
		Assert.Equal(50, store.Gold);
		Assert.Equal(1, store.GetItemNum(2002));
		TapButton(buy);
		Assert.Equal(50, store.Gold);
		Assert.Equal(1, store.GetItemNum(2002));
		Assert.True(Camera.main.GetComponent<MoneyPurchasePanel>().enabled);
		Assert.True(Errors() == "", Errors());
	}

	static ZombieSpawnManager Spawner { get { return GameObject.Find("ZombieSpawner").GetComponent<ZombieSpawnManager>(); } }

	static void ShootAll()
	{
		foreach (GameObject z in Spawner.aliveZombies.Distinct().ToArray())
			if (z.GetComponent<EnemyStatus>().alive)
				z.SendMessage("ApplyDamage", new BulletInfo { dmg = 100000, shooter = Hero, direction = z.transform.forward });
	}

	// the engine's report of the hero walking into a dropped thing
	static void Touch(EatableItem drop) { drop.SendMessage("OnTriggerEnter", Hero.GetComponent<Collider>()); }

	// killed zombies drop gold or an item of their DropItem rows; the hero picks the gold up (doubled by the gold item)
	[Fact]
	public void KilledZombiesDropGoldThatThePlayerPicksUp()
	{
		EnterBattle(101, null, 2011);
		PlayerStoreData.Instance.BuyItem(2011, 1);
		Random.seed = 1;                                         // the drop odds (Monster DropOdds) drawn the same each run
		int f = 0;
		Assert.True(RunUntil(() => { if (++f % 30 == 0) ShootAll(); return Live<Gold>().Length > 0; }, 60), Errors());
		int[] rows = new[] { 1, 2 }.SelectMany(z => StaticGameData.DropItemObjMap["Zombie" + z].DropItems.Select(d => d.ItemID)).ToArray();
		Assert.All(Live<EatableItem>().Where(e => !(e is Gold)), e => Assert.Contains(e.itemID, rows));
		Gold gold = Live<Gold>()[0];
		Assert.True(gold.gold > 0);
		int before = PlayerStoreData.Instance.Gold;
		Press(ItemButton(2011));                                     // double gold (ExtraGold2ItemSkill) while it lasts
		Touch(gold);
		StandIn.Frame();
		Assert.Equal(before + 2 * gold.gold, PlayerStoreData.Instance.Gold);
		Assert.Equal(gold.gold, Hero.GetComponent<PlayerBattleStatistics>().GoldCollect);
		Assert.Equal(gold.gold, TaskModule.Instance.SceneGolds);
		Assert.DoesNotContain(gold, Live<Gold>());
		Assert.True(Errors() == "", Errors());
	}

	// a dropped heal pack or buff item (made by the drop table's own CreateItemDrop) eaten by the hero; the buff ends in its time
	[Theory]
	[InlineData(2007, -1)]                          // HealPackItem: hp only
	[InlineData(2008, (int)PlayerBuff.ExtraAttack)] // CigarItem
	[InlineData(2009, (int)PlayerBuff.SpeedUp)]     // ShoesItem
	[InlineData(2010, (int)PlayerBuff.DmgAbsorb)]   // ShieldItem
	[InlineData(2011, (int)PlayerBuff.ExtraExp)]    // Chees
	[InlineData(2013, (int)PlayerBuff.ExtraHp)]     // WineItem
	public void DroppedItemIsEatenAndItsBuffEnds(int item, int id)
	{
		EnterBattle(101);
		Assert.True(RunUntil(() => Spawner.aliveZombies.Count > 0, 10));
		Status.CurrentHp = 1;
		float speed = Status.MSpeed, hp = Status.MaxHp;
		EatableItem eaten = Spawner.aliveZombies[0].GetComponent<DropItem>().CreateItemDrop(item).GetComponentInChildren<EatableItem>();
		Touch(eaten);
		StandIn.Frame();
		PlayerBuffManager buffs = Hero.GetComponent<PlayerBuffManager>();
		PlayerBuff buff = (PlayerBuff)id;
		if (id < 0)
		{
			Assert.Equal(101, Status.CurrentHp);
			return;
		}
		Assert.True(buffs.HasBuff(buff));
		Assert.True(Status.MSpeed > speed == (buff == PlayerBuff.SpeedUp) && Status.MaxHp > hp == (buff == PlayerBuff.ExtraHp));
		Assert.True(RunUntil(() => !buffs.HasBuff(buff), buffs.GetBuffData(buff).duration + 1.5f), Errors());
		Assert.Equal(speed, Status.MSpeed);
		Assert.Equal(hp, Status.MaxHp);
		Assert.True(Errors() == "", Errors());
	}

	// the boss life bar follows the boss's HP (ZombieBossSpawn -> BossLife) and goes with the boss
	[Fact]
	public void BossLifeBarFollowsTheBossHp()
	{
		EnterBattle(102);
		ZombieBossSpawn spawn = GameObject.Find("ZombieSpawner").GetComponent<ZombieBossSpawn>();
		Assert.True(RunUntil(() => spawn.bossLifeUI != null && spawn.bossLifeUI.gameObject.activeSelf, 20), Errors());
		BossLife bar = spawn.bossLifeUI;
		GameObject boss = Spawner.aliveZombies.First(z => z.GetComponent<EnemyStatus>().data.Type == 1);
		EnemyStatus status = boss.GetComponent<EnemyStatus>();
		Assert.Equal("bg_Zombie_instructions_" + status.data.ModelID, bar.bossHeadPic.mainTexture.name);
		boss.SendMessage("ApplyDamage", new BulletInfo { dmg = status.MaxHP / 2, shooter = Hero, direction = boss.transform.forward });
		float hp = status.currentHealth;
		Assert.InRange(hp, 1f, status.MaxHP - 1);
		// the bar is set as a hit comes in (EnemyStatus.OnHurt is raised before the hit's damage): the next hit shows it
		boss.SendMessage("ApplyDamage", new BulletInfo { dmg = 1, shooter = Hero, direction = boss.transform.forward });
		Assert.Equal(295 * hp / status.MaxHP, bar.healthBar.transform.localScale.x, 2);
		// the boss summons a wave every summonCD (20 s), also after the live cap held one back and its summons are shot down
		StandIn.RunFor(40);
		for (int t = 0; t < 6; t++, StandIn.RunFor(5))
			foreach (GameObject z in Spawner.aliveZombies.Where(z => z != boss).ToArray())
				z.SendMessage("ApplyDamage", new BulletInfo { dmg = 100000, shooter = Hero, direction = z.transform.forward });
		Assert.True(RunUntil(() => Spawner.CurrentAliveZombieNum > 1, 21), Errors());
		boss.SendMessage("ApplyDamage", new BulletInfo { dmg = status.MaxHP * 10, shooter = Hero, direction = boss.transform.forward });
		Assert.True(RunUntil(() => bar == null, 5), Errors());
		Assert.True(Errors() == "", Errors());
	}

	// the share button: a screenshot to the share SDK, whose stand-in never authorises: the cancel path, the game resumes
	[Fact]
	public void ShareIsCancelledWithoutException()
	{
		EnterBattle(101);
		Rect r = CsGUI.CRect(10, 120, 64, 64, UIRelative.AllRelative);
		StandIn.Tap(r.center.x, r.center.y);
		StandIn.Frames(2);
		Assert.Contains(StandIn.Log, l => l.StartsWith("Cancel | "));
		Assert.Contains(StandIn.Drawn, l => l.Contains("Cancel | "));
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Errors() == "", Errors());
	}

	// the survival map's trial gun box, ten seconds in: the hero who walks into it fights with the trial
	// gun for its time (the lent gun leaves the pack at once), then has his own gun again
	[Fact]
	public void TrialGunBoxLendsItsGunForItsTimeThenGivesTheHeroHisOwnBack()
	{
		EnterBattle(CsConst.ProperMapId);
		int own = PlayerStoreData.Instance.SelectedChar.outfit.currentGunID;
		GameObject box = null;
		Assert.True(RunUntil(() => (box = GameObject.Find("WeaponInBox/box")) != null, 15), Errors());
		Assert.True(PlayerStoreData.Instance.HasGun(CsConst.ExperienceWeaponId));
		box.SendMessage("OnTriggerEnter", Hero.GetComponent<Collider>());
		StandIn.Frame();                                      // the old hero goes at the frame's end
		Assert.Equal(CsConst.ExperienceWeaponId, Status.gamingCharData.gunID);
		Assert.False(PlayerStoreData.Instance.HasGun(CsConst.ExperienceWeaponId));
		Assert.True(RunUntil(() => Status.gamingCharData.gunID == own, CsConst.DurationTime + 5), Errors());
		Assert.True(RunUntil(() => Hero.GetComponent<PadInput>().enabled, 5));
		Assert.NotNull(GameObject.Find("btnPause"));
		Assert.True(Errors() == "", Errors());
	}
}
