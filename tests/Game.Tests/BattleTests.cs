// Issue 6: the single-player battle, from the loading page through a mode's end to the settlement.
using System.Linq;
using Assets.Scripts.Logic;
using UnityEngine;
using Xunit;

public class BattleTests : Play
{
	static BattleSceneManager Manager { get { return GameObject.Find("BattleSceneManager").GetComponent<BattleSceneManager>(); } }
	static GameObject Hero { get { return GameObject.FindGameObjectWithTag("Player"); } }

	public BattleTests()
	{
		// a new run of the program: the battle counter starts outside any scene
		foreach (System.Reflection.FieldInfo f in typeof(Counter).GetFields(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static))
			if (!f.IsLiteral && !f.IsInitOnly)
				f.SetValue(null, f.FieldType.IsValueType ? System.Activator.CreateInstance(f.FieldType) : null);
	}

	// the menus' part: the chosen hero with his gun kept into the battle, the map's scene through the loading page
	static void EnterBattle(int map, GameMode mode = GameMode.CampaignMap)
	{
		Start();
		PlayerStoreData.Instance.firstPlayGame = false;
		GlobalPlayerInfo info = GlobalPlayerInfo.Instance;
		info.currentGameMode = mode;
		info.currentMapID = map;
		info.nextLevelName = StaticGameData.SceneDatas[map / 100 - 1].sceneName;
		WeaponData gun = StaticGameData.GetWeaponData(PlayerStoreData.Instance.SelectedChar.outfit.currentGunID);
		GameObject hero = CharacterModelManager.CreateNewCharacter(PlayerStoreData.Instance.SelectedChar.charName + "-" + gun.weaponType, gun);
		hero.name = "Player";
		Object.DontDestroyOnLoad(hero);
		Application.LoadLevel("LoadingPage");
		Assert.True(RunUntil(() => GameObject.Find("Loading") == null && Application.loadedLevelName == info.nextLevelName, 10));
		Assert.True(RunUntil(() => Manager.mapType == StaticGameData.GetMapData(map).MapType && Hero.GetComponent<PadInput>().enabled, 20), Errors());
	}

	static ZombieSpawnManager Spawner { get { return GameObject.Find("ZombieSpawner").GetComponent<ZombieSpawnManager>(); } }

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
		StandIn.RunFor(10);
		Assert.True(Spawner.CurrentAliveZombieNum > 0);
		Assert.Equal("", Errors());
	}

	// each mode to its win: the controller and spawner of the map's mode end in the settlement with the map's rewards
	[Theory]
	[InlineData(201)]   // KillZombie: every wave shot down
	[InlineData(102)]   // KillBoss
	[InlineData(203)]   // Survival: the time held out
	[InlineData(303)]   // Defend: the turret held
	public void ModeIsWonAndSettled(int map)
	{
		EnterBattle(map);
		int gold = PlayerStoreData.Instance.Gold;
		int f = 0;
		Assert.True(RunUntil(() => { if (++f % 30 == 0) ShootAll(); return Settled(true); }, 150), Errors());
		MapData data = StaticGameData.GetMapData(map);
		Assert.Equal(gold + data.GainMoney, PlayerStoreData.Instance.Gold);
		Assert.Equal(map, PlayerStoreData.Instance.maxFinishedMapID);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal("", Errors());
	}

	[Fact]
	public void EscapeIsLostWhenTheTimeRunsOut()
	{
		EnterBattle(302);
		int gold = PlayerStoreData.Instance.Gold;
		Assert.True(RunUntil(() => Settled(false), 150), Errors());
		Assert.Equal(gold, PlayerStoreData.Instance.Gold);
		Assert.Equal(0, PlayerStoreData.Instance.GetMapScore(302));
		Assert.Equal("", Errors());
	}
}
