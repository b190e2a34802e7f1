// Issue 6: the single-player battle, from the loading page through a mode's end to the settlement.
using System.Linq;
using Assets.Scripts.Logic;
using UnityEngine;
using Xunit;

public class BattleTests : Play
{
	static BattleSceneManager Manager { get { return GameObject.Find("BattleSceneManager").GetComponent<BattleSceneManager>(); } }
	static GameObject Hero { get { return GameObject.FindGameObjectWithTag("Player"); } }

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
		foreach (GameObject z in Spawner.aliveZombies.ToArray())
			z.SendMessage("ApplyDamage", new BulletInfo { dmg = dmg, shooter = Hero, direction = z.transform.forward });
	}

	static bool Settled(bool won)
	{
		OverlayPanelGUI panel = Camera.main.GetComponent<OverlayPanelGUI>();
		return panel.enabled && panel.CurrentPanel == PanelType.Balance && GlobalPlayerInfo.Instance.lastMissionSuccess == won;
	}

	[Fact]
	public void Explore()
	{
		EnterBattle(101);
		int gold = PlayerStoreData.Instance.Gold;
		bool done = RunUntil(() => { ShootAll(); return Settled(true); }, 60);
		System.IO.File.WriteAllText("/tmp/explore.txt", "done " + done + " gold " + gold + "->" + PlayerStoreData.Instance.Gold + " kills " + TaskModule.Instance.SceneKills + " wave " + Spawner.GetComponent<ZombieWaveSpawn>().currentWaveIndex + " spawning " + Spawner.GetComponent<ZombieWaveSpawn>().spawning + " alive " + Spawner.CurrentAliveZombieNum + " dead " + Spawner.deadZombies.Count + " total " + Spawner.GetComponent<ZombieWaveSpawn>().totalZombieNum + "\n" + string.Join(";", Spawner.aliveZombies.Select(z => z.name + " " + z.activeSelf + " " + z.GetComponent<EnemyStatus>().currentHealth + " " + z.GetComponent<EnemyStatus>().alive + " " + z.GetComponent<ZombieAIStateController>().CurrentState)) + "\n");
		System.IO.File.AppendAllText("/tmp/explore.txt", string.Join("\n", StandIn.Log.Where(l => !l.StartsWith("NTP")).TakeLast(60)));
		Assert.Equal("", Errors());
	}
}
