// The single-player battle, from the loading page through a mode's end to the settlement.
using System.Linq;
using Assets.Scripts.Logic;
using UnityEngine;
using Xunit;

public class BattleTests : BattlePlay
{
	static BattleSceneManager Manager { get { return GameObject.Find("BattleSceneManager").GetComponent<BattleSceneManager>(); } }

	static new void EnterBattle(int map, GameMode mode = GameMode.CampaignMap)
	{
		BattlePlay.EnterBattle(map, mode);
		Assert.True(RunUntil(() => Manager.mapType == StaticGameData.GetMapData(map).MapType, 20), Errors());
	}

	// what a bullet's contact hands each live zombie (Bullet.OnTriggerEnter sends ApplyDamage)
	static void ShootAll(float dmg = 100000)
	{
		foreach (GameObject z in Spawner.aliveZombies.Distinct().ToArray())
			if (z.GetComponent<EnemyStatus>().alive)
				z.SendMessage("ApplyDamage", new BulletInfo { dmg = dmg, shooter = Hero, direction = z.transform.forward });
	}

	static bool Settled(bool won)
	{
		OverlayPanelGUI panel = Camera.main.GetComponent<OverlayPanelGUI>();
		return panel.enabled && panel.CurrentPanel == PanelType.Balance && GlobalPlayerInfo.Instance.lastMissionSuccess == won;
	}

	[Fact]
	public void FirstPlayGoesFromTheStoryToScene1AndItsBattleRuns()
	{
		Start();
		Assert.True(RunUntil(() => Application.loadedLevelName == "scene_1" && GameObject.Find("Loading") == null, 90), Errors());
		Assert.True(RunUntil(() => Hero.GetComponent<PadInput>().enabled, 20), Errors());
		Assert.Equal(101, GlobalPlayerInfo.Instance.currentMapID);
		CharacterStatus hero = Hero.GetComponent<CharacterStatus>();
		Assert.NotNull(Hero.GetComponent<SinglePlayerController>());
		Assert.True(hero.alive && hero.CurrentHp == hero.MaxHp && hero.MaxHp > 0);
		Weapon gun = Hero.GetComponent<Weapon>();
		Assert.IsType<SingleHandGun>(gun);
		Assert.Equal(gun.LoaderSize, gun.CurrentLoaderSize);
		Assert.Same(StaticGameData.MonsterWaves[101], Spawner.waveData);
		Assert.Equal(GamePlayMode.KillZombie, Manager.mapType);
		// the first-play guide holds the start until the move pad, then the fire pad is pushed
		Assert.NotNull(GuideManager.Instance.GetGuide(GuideIdentifier.BattlePlayOperation));
		foreach (float x in new[] { 148, 872 })
		{
			StandIn.Tap(x * CsGUI.XRate, 600 * CsGUI.YRate);
			StandIn.RunFor(2);
		}
		Assert.Null(GuideManager.Instance.GetGuide(GuideIdentifier.BattlePlayOperation));
		StandIn.RunFor(10);
		Assert.True(Spawner.CurrentAliveZombieNum > 0);
		Assert.Equal("", Errors());
	}

	// what the player does for the mode's goal, with the contacts the engine would report: every zombie and
	// target shot (a bullet's contact sends ApplyDamage), the walk into the destination, the collect point, the gather area
	static void DoTheMission()
	{
		ShootAll();
		for (int i = 0; GameObject.Find("DestroyTarget" + i) != null; i++)
			GameObject.Find("DestroyTarget" + i).SendMessage("ApplyDamage", new BulletInfo { dmg = 100000, shooter = Hero });
		Collider body = Hero.GetComponent<Collider>();
		if (GameObject.Find("Destination") != null)
			GameObject.Find("Destination").SendMessage("OnTriggerEnter", body);
		GameObject gather = GameObject.Find("GatherArea");
		if (gather != null)
		{
			gather.GetComponent<GatherAreaTrigger>().CurrentCollectPoint.SendMessage("OnTriggerEnter", body);
			gather.SendMessage("OnTriggerEnter", body);
		}
	}

	// each mode to its win: the controller and spawner of the map's mode end in the settlement with the map's rewards
	[Theory]
	[InlineData(201)]   // KillZombie: every wave shot down
	[InlineData(202)]   // DestroyObj: the targets shot down
	[InlineData(102)]   // KillBoss
	[InlineData(203)]   // Survival: the time held out
	[InlineData(302)]   // Escape: the destination reached
	[InlineData(303)]   // Defend: the turret held
	[InlineData(304)]   // Collect: the boxes carried to the gather area
	public void ModeIsWonAndSettled(int map)
	{
		EnterBattle(map);
		int gold = PlayerStoreData.Instance.Gold;
		int f = 0;
		Assert.True(RunUntil(() => { if (++f % 30 == 0 && f > 60) DoTheMission(); return Settled(true); }, 150), Errors());
		MapData data = StaticGameData.GetMapData(map);
		Assert.Equal(gold + data.GainMoney, PlayerStoreData.Instance.Gold);
		Assert.Equal(map, PlayerStoreData.Instance.maxFinishedMapID);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal("", Errors());
	}

	// the losses: the time runs out (Escape), the defended turret falls to a zombie's blow
	[Theory]
	[InlineData(302)]
	[InlineData(303)]
	public void ModeIsLostAndSettled(int map)
	{
		EnterBattle(map);
		int gold = PlayerStoreData.Instance.Gold;
		GameObject turret = GameObject.Find("DefendTurret");
		Assert.True(RunUntil(() =>
		{
			if (turret != null && Spawner.aliveZombies.Count > 0)
				turret.SendMessage("ApplyDamage", new BulletInfo { dmg = 1000000, shooter = Spawner.aliveZombies[0] });
			return Settled(false);
		}, 150), Errors());
		Assert.Equal(gold, PlayerStoreData.Instance.Gold);
		Assert.Equal(0, PlayerStoreData.Instance.GetMapScore(map));
		Assert.True(PlayerStoreData.Instance.maxFinishedMapID < map);
		Assert.Equal("", Errors());
	}

	// a zombie's blow (ApplyDamage on the player) hurts, one past his life kills: the dying ends, the death panel shows
	static void Die()
	{
		GameObject zombie = null;
		Assert.True(RunUntil(() => (zombie = Spawner.aliveZombies.FirstOrDefault()) != null, 20));
		CharacterStatus hero = Hero.GetComponent<CharacterStatus>();
		Hero.SendMessage("ApplyDamage", new BulletInfo { dmg = 50, shooter = zombie });
		Assert.True(hero.CurrentHp < hero.MaxHp && hero.alive);
		Hero.SendMessage("ApplyDamage", new BulletInfo { dmg = 1000000, shooter = zombie });
		Assert.False(hero.alive);
		StandIn.Frame();
		PlayerAnimation anim = Hero.GetComponent<PlayerAnimation>();
		Hero.GetComponent<Animation>()[anim.dead.name].time = anim.dead.length + 0.1f;   // the engine plays the dying to its end
		OverlayPanelGUI panel = Camera.main.GetComponent<OverlayPanelGUI>();
		Assert.True(RunUntil(() => panel.enabled, 10), Errors());
	}

	// the death panel's "again" costs 3 diamonds at the first death and the hero lives again; at the
	// second it costs 6: refused with 5, the diamond shop opens
	[Fact]
	public void DeadHeroIsResurrectedForDiamondsOnlyWhenHeHasThem()
	{
		EnterBattle(201);
		OverlayPanelGUI panel = Camera.main.GetComponent<OverlayPanelGUI>();
		CharacterStatus hero = Hero.GetComponent<CharacterStatus>();
		Die();
		PlayerStoreData.Instance.Diamond = 8;
		TapAt(CsGUI.CRect(608, 612, 120, 57), 2);   // "again"
		Assert.False(panel.enabled);
		Assert.Equal(5, PlayerStoreData.Instance.Diamond);
		Assert.True(RunUntil(() => hero.alive && Hero.GetComponent<PadInput>().enabled, 10), Errors());
		Assert.Equal(hero.MaxHp, hero.CurrentHp);
		StandIn.RunFor(10);   // the rebirth's invincibility wears off
		Die();
		TapAt(CsGUI.CRect(608, 612, 120, 57), 2);
		Assert.True(panel.enabled && panel.CurrentPanel == PanelType.Dead);
		Assert.True(Camera.main.GetComponent<MoneyPurchasePanel>().enabled);
		Assert.Equal(5, PlayerStoreData.Instance.Diamond);
		Assert.False(hero.alive);
		Assert.Equal("", Errors());
	}

	// giving up after death leaves the battle for the map screen, with no reward
	[Fact]
	public void GivingUpAfterDeathGoesBackToTheMaps()
	{
		EnterBattle(201);
		int gold = PlayerStoreData.Instance.Gold;
		Die();
		Assert.Equal(PanelType.Dead, Camera.main.GetComponent<OverlayPanelGUI>().CurrentPanel);
		TapAt(CsGUI.CRect(300, 612, 120, 57), 2);   // "give up"
		Assert.True(RunUntil(() => Application.loadedLevelName == "SelectLevel", 10), Errors());
		Assert.Equal(gold, PlayerStoreData.Instance.Gold);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal("", Errors());
	}

	// Endless: the waves go on until the hero dies; the settlement keeps his best points
	[Fact]
	public void EndlessEndsWhenTheHeroDiesAndKeepsTheRecord()
	{
		EnterBattle(CsConst.ENDLESS_MAPID, GameMode.EndlessChallenge);
		int f = 0;
		Assert.True(RunUntil(() => { if (++f % 30 == 0) ShootAll(); return Manager.endlessSpawner != null && Manager.endlessSpawner.playedWaveCount > 1; }, 90), Errors());
		int points = TaskModule.Instance.ScenePoints;
		Assert.True(points > 0);
		Die();
		Assert.True(Settled(false));
		StandIn.Frames(30);
		TapAt(CsGUI.CRect(400, 610, 206, 89), 2);   // OK
		Assert.True(RunUntil(() => Application.loadedLevelName == "SelectHero", 10), Errors());
		Assert.Equal(points, PlayerStoreData.Instance.SelectedChar.endlessRecord.points);
		Assert.Equal(1, PlayerStoreData.Instance.ChallengeEndlessTimes);
		Assert.Equal("", Errors());
	}

	// the first map won again after the first play (pausing and resuming on the way): its stars and best
	// time, the gold and exp (a level up), the next map unlocked, the map's kills counted, all in the save
	[Fact]
	public void WinningAMapScoresItUnlocksTheNextAndIsSaved()
	{
		EnterBattle(101);
		PlayerStoreData data = PlayerStoreData.Instance;
		int gold = data.Gold;
		Assert.Equal(1, data.Level);
		Assert.True(StandIn.Click("btnPause"));
		OverlayPanelGUI panel = Camera.main.GetComponent<OverlayPanelGUI>();
		Assert.True(panel.enabled && panel.CurrentPanel == PanelType.Pause);
		Assert.Equal(0f, Time.timeScale);
		Assert.False(Hero.GetComponent<PadInput>().enabled);
		StandIn.Frame();
		TapAt(CsGUI.CRect(605, 575, 206, 89), 2);   // continue
		Assert.False(panel.enabled);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Hero.GetComponent<PadInput>().enabled);
		int f = 0;
		Assert.True(RunUntil(() => { if (++f % 30 == 0) ShootAll(); return Settled(true); }, 150), Errors());
		int stars = data.GetMapScore(101);
		Assert.Equal(TaskModule.Instance.IsAllTaskFinished(101) ? 3 : 2, stars);   // won within MaxTime
		Assert.True(data.GetMapBesttime(101) > 0);
		// the map's reward and those of its tasks this battle finished
		MapTaskData mapTask; System.Collections.Generic.List<TaskData> tasks; System.Collections.Generic.List<MissionData> missions;
		TaskModule.Instance.GetDataByScene(101, out mapTask, out tasks, out missions);
		Assert.Contains(tasks, t => t.State == TaskState.Finished);
		gold += 100 + Enumerable.Range(0, tasks.Count).Where(i => tasks[i].State == TaskState.Finished).Sum(i => missions[i].GainGold);
		Assert.Equal(gold, data.Gold);
		Assert.Equal(2, data.Level);
		Assert.Contains(data.mapData, m => m.mapID == 102);
		Assert.True(TaskModule.Instance.SceneKills >= 10);   // the two waves' 10 at least
		StandIn.Frames(30);
		TapAt(CsGUI.CRect(400, 610, 206, 89), 2);   // continue (to the tasks), then OK
		StandIn.Frames(90);
		TapAt(CsGUI.CRect(400, 610, 206, 89), 2);
		Assert.True(RunUntil(() => Application.loadedLevelName == "SelectLevel", 10), Errors());
		Restart();
		Assert.Equal(stars, PlayerStoreData.Instance.GetMapScore(101));
		Assert.Equal(gold, PlayerStoreData.Instance.Gold);
		Assert.Equal(2, PlayerStoreData.Instance.Level);
		Assert.Contains(PlayerStoreData.Instance.mapData, m => m.mapID == 102);
		Assert.Equal("", Errors());
	}
}
