/*
 * Runs kill-zombie mode. Start finds the wave spawner on the object tagged "ZombieSpawner" and
 * schedules the scene manager's nearby-zombie check. It also adds an info panel that shows the
 * scene's kills against the spawner's total zombie count every 0.2 seconds. WaitForFinishScene
 * shows "Complete", collects the gold, and finishes the battle scene.
 */
using UnityEngine;
using System.Collections;

public class KillZombieModeController : MonoBehaviour
{
	ZombieWaveSpawn spawner;
	BattleSceneManager sceneManager;
	
	public GameObject iconInfoUIPrefab;
	IconSceneInfo infoUI;
	
	void Start ()
	{
		sceneManager = GetComponent<BattleSceneManager>();
		
		GameObject spawnManagerObj = GameObject.FindGameObjectWithTag("ZombieSpawner");
		spawner = spawnManagerObj.GetComponent<ZombieWaveSpawn>();

		// The check is scheduled by method name on the scene manager. It runs first after 1.5
		// seconds and then every 2 seconds.
		sceneManager.InvokeRepeating("CheckIsZombieNearby", 1.5f, 2f);
		
		GameObject infoObj = NGUITools.AddChild(Camera.mainCamera.GetComponent<BattleSceneNGUI>().mainPanel.gameObject, iconInfoUIPrefab);
		infoObj.transform.localPosition = new Vector3(460f, -85f, 0f);
		infoUI = infoObj.GetComponent<IconSceneInfo>();
		infoUI.Sprite = "bg_mission_1";
		// The first refresh runs at once. It then repeats every 0.2 seconds, which keeps the kill
		// count close to live.
		InvokeRepeating("CheckKillZombieNum", 0f, 0.2f);
		
		
	}

	
	
	
	IEnumerator WaitForFinishScene()
	{
		BattleSceneNGUI nguiScript = Camera.mainCamera.GetComponent<BattleSceneNGUI>();
		yield return new WaitForSeconds(0.1f);
		nguiScript.ShowSceneInfo(StaticGameScripts.GetSceneScript("Balance").GetScript("Complete"), Color.yellow, false);
		sceneManager.CollectAllGold();
		yield return new WaitForSeconds(2f);
		nguiScript.DisableSceneInfo();
		sceneManager.OnFinishBattleScene();
	}
	
	void CheckKillZombieNum()
	{
		// With 12 kills out of a wave total of 40, the label reads "12 / 40".
		infoUI.TextInfo = TaskModule.Instance.SceneKills + " / " + spawner.totalZombieNum;
	}
}
