/*
 * Sets up and ends boss mode. On start it adds the boss life bar to the battle UI's main panel,
 * hides it and hands it to the boss spawner. When OnAllBossKilled is called, it clears the
 * remaining zombies, shows the completion text, pulls the gold to the player and then runs the
 * scene's finish path.
 */
using UnityEngine;
using System.Collections;

public class BossModeController : MonoBehaviour {
	
	public GameObject BossLifeBarPrefab;
	
	private ZombieBossSpawn spawner;
	private ZombieSpawnManager spawnManager;
	private BattleSceneManager sceneManager;
	// Use this for initialization
	void Start () {
		sceneManager = GetComponent<BattleSceneManager>();
		// The object tagged ZombieSpawner must carry both the boss spawner and the spawn manager,
		// and BattleSceneManager must be on this object.
		GameObject spawnManager = GameObject.FindGameObjectWithTag("ZombieSpawner");
		spawner = spawnManager.GetComponent<ZombieBossSpawn>();
		this.spawnManager = spawnManager.GetComponent<ZombieSpawnManager>();
		
		GameObject BossLifeStick = NGUITools.AddChild(Camera.mainCamera.GetComponent<BattleSceneNGUI>().mainPanel.gameObject, BossLifeBarPrefab);
		BossLifeStick.transform.localPosition = new Vector3(500.0f, -110.0f, 0.0f);
		
		spawner.bossLifeUI = BossLifeStick.GetComponent<BossLife>();
		spawner.bossLifeUI.IsShow = false;
	}
	
	public void OnAllBossKilled()
	{
		StartCoroutine( WaitForFinishScene() );
	}
	
	/// <summary>
	/// Waits 0.1 s, kills the zombies, waits 1.5 s, then shows the text for 2 s before hiding it
	/// and calling OnFinishBattleScene, which freezes time.
	/// </summary>
	IEnumerator WaitForFinishScene()
	{
		BattleSceneNGUI nguiScript = Camera.mainCamera.GetComponent<BattleSceneNGUI>();
		yield return new WaitForSeconds(0.1f);
		
		spawnManager.KillAllZombies();
		
		yield return new WaitForSeconds(1.5f);
		
		nguiScript.ShowSceneInfo(StaticGameScripts.GetSceneScript("Balance").GetScript("Complete"), Color.yellow, false);

        //爆金币
        sceneManager.CollectAllGold();
		
		yield return new WaitForSeconds(2);
		
		nguiScript.DisableSceneInfo();
		sceneManager.OnFinishBattleScene();
	}
}
