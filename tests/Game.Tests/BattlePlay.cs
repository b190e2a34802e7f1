// The battle tests' start: the menus' part of entering a battle.
using System;
using Assets.Scripts.Logic;
using UnityEngine;
using Xunit;

public abstract class BattlePlay : Play
{
	protected static GameObject Hero { get { return GameObject.FindGameObjectWithTag("Player"); } }
	protected static ZombieSpawnManager Spawner { get { return GameObject.Find("ZombieSpawner").GetComponent<ZombieSpawnManager>(); } }

	// a player past the first-play guides (`outfit` sets his gun, skills, items) takes his hero into the
	// map's scene through the loading page, until the battle is his to play
	protected static void EnterBattle(int map, GameMode mode = GameMode.CampaignMap, Action<PlayerStoreData> outfit = null)
	{
		Start();
		PlayerStoreData store = PlayerStoreData.Instance;
		store.firstPlayGame = false;
		store.remainGuides.Clear();
		outfit?.Invoke(store);
		GlobalPlayerInfo info = GlobalPlayerInfo.Instance;
		info.currentGameMode = mode;
		info.currentMapID = map;
		info.nextLevelName = StaticGameData.SceneDatas[map / 100 - 1].sceneName;
		WeaponData gun = StaticGameData.GetWeaponData(store.SelectedChar.outfit.currentGunID);
		GameObject hero = CharacterModelManager.CreateNewCharacter(store.SelectedChar.charName + "-" + gun.weaponType, gun);
		hero.name = "Player";
		UnityEngine.Object.DontDestroyOnLoad(hero);
		Application.LoadLevel("LoadingPage");
		Assert.True(RunUntil(() => GameObject.Find("Loading") == null && Application.loadedLevelName == info.nextLevelName, 10));
		Assert.True(RunUntil(() => Hero != null && Hero.GetComponent<PadInput>().enabled, 20), Errors());
	}
}
