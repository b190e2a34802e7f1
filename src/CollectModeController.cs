/*
 * Runs collect mode: when enabled it adds an NGUI info panel, refreshes a collected/needed count
 * every second from the gather area, and points an instructor at the object named "collectBox".
 * GatherAreaTrigger registers itself in gatherArea during its Awake and creates that box, and this
 * code relies on both being done. When enough boxes are stored, the gather area calls
 * OnFinishCollection, which stops continuous spawning and runs a timed ending on the
 * BattleSceneManager.
 */
using UnityEngine;
using System.Collections;
public class CollectModeController : MonoBehaviour
{
	public GatherAreaTrigger gatherArea;
	BattleSceneManager sceneManager;
	ZombieSpawnManager spawnManager;
	/// <summary>
	/// On first access, finds the ZombieSpawnManager on the object tagged "ZombieSpawner" and
	/// caches it for later calls.
	/// </summary>
	public ZombieSpawnManager SpawnManager{
		get{
			if(!spawnManager)
			{
				spawnManager = GameObject.FindGameObjectWithTag("ZombieSpawner").GetComponent<ZombieSpawnManager>();
			}
			
			return spawnManager;
		}
	}
	ZombieContinuousSpawn spawner;
		/// <summary>
		/// Uses the same lazy lookup and cache as SpawnManager, but for the continuous spawner on
		/// the same tagged object.
		/// </summary>
		public ZombieContinuousSpawn Spawner{
		get{
			if(!spawner)
			{
				spawner = GameObject.FindGameObjectWithTag("ZombieSpawner").GetComponent<ZombieContinuousSpawn>();
			}
			
			return spawner;
		}
	}
	
	
	public GameObject infoUIPrefab;
	IconSceneInfo infoUI;
		
	int collectModeNUM;

	// Use this for initialization
	void Start () {
		sceneManager = GetComponent<BattleSceneManager>();
	}
	GameObject pre;
	void OnEnable()
	{
		// The panel is parented under the battle UI's main panel and placed at a fixed local
		// offset, so it shares that panel's layout.
		GameObject infoObj = NGUITools.AddChild(Camera.mainCamera.GetComponent<BattleSceneNGUI>().mainPanel.gameObject, infoUIPrefab);
		infoObj.transform.localPosition = new Vector3(460f, -85f, 0f);
		infoUI = infoObj.GetComponent<IconSceneInfo>();
		infoUI.Sprite = "bg_mission_18";
		
		// The first refresh runs at once and then repeats every second while this object stays
		// active.
		InvokeRepeating("CheckCollectNum", 0f, 1f);
		Transform trans1 = GameObject.Find("collectBox").transform;
		CheckCollectModeTrans(trans1);
		// Turns on the first collect point, which the gather area picked at random in its Awake,
		// so its box gets an instructor.
		gatherArea.CurrentCollectPoint.Activate = true;
	}
	

	public void OnFinishCollection()
	{
		Spawner.StopSpawner();
		StartCoroutine(WaitForFinishScene());
	}
	
	/// <summary>
	/// Waits briefly, kills every zombie, then shows "Complete" a second later, collects the gold,
	/// and hands off to the scene manager two seconds after that.
	/// </summary>
	IEnumerator WaitForFinishScene()
	{
		BattleSceneNGUI nguiScript = Camera.mainCamera.GetComponent<BattleSceneNGUI>();
		yield return new WaitForSeconds(0.1f);
		SpawnManager.KillAllZombies();
		yield return new WaitForSeconds(1f);
		nguiScript.ShowSceneInfo(StaticGameScripts.GetSceneScript("Balance").GetScript("Complete"), Color.yellow, false);
		sceneManager.CollectAllGold();
		yield return new WaitForSeconds(2f);
		sceneManager.OnFinishBattleScene();
	}
	

	
	void CheckCollectNum()
	{
		if(gatherArea)
		{
			// With 1 box stored out of 3 needed, the label reads "1 / 3".
			infoUI.TextInfo = gatherArea.CurrentCollectNum + " / " + gatherArea.TotalNeedCollectNum;
		}
	}
	
	public void CheckCollectModeTrans(Transform trans)
	{
		Camera.mainCamera.GetComponent<BattleSceneNGUI>().AddInstructor(trans,"bg_Zombie_instructions_targ");
	}
}
