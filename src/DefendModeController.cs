/*
 * Runs defend mode: the player must hold out for defendTime seconds. OnGUI draws a countdown from
 * the scene manager's played time. When the countdown ends while the attack spawner is still
 * spawning, it stops spawning and runs the completion sequence. OnDefendObjectDestroyed runs the
 * failure sequence instead, and Start gives the DefendTurret this object as its observer. While
 * the component is enabled, gold is collected every two seconds.
 */
using UnityEngine;
using System.Collections;

public class DefendModeController : MonoBehaviour
{
	/// <summary>
	/// This is in seconds. For example, with 120 and 45 seconds played, the countdown shows 75
	/// seconds left.
	/// </summary>
	public int defendTime = 120;//占领时间s
	public DamagableObject turret;
	
	BattleSceneManager sceneManager;
	ZombieAttackSpawn spawner;
	ZombieSpawnManager spawnManager;
	
	// Use this for initialization
	void Awake()
	{
		sceneManager = GetComponent<BattleSceneManager>();
	}
	
	public Font font;
	GUIStyle infoMsgStyle;
	GUIStyle madInfoStyle;

	Texture2D texMaskBg;
	void Start()
	{
		infoMsgStyle = new GUIStyle();
		infoMsgStyle.font = font;
		infoMsgStyle.fontStyle = FontStyle.Bold;
		// Font sizes pass through CsGUI.CY so they scale with screen height.
		infoMsgStyle.fontSize = (int)CsGUI.CY(30);
		infoMsgStyle.alignment = TextAnchor.MiddleCenter;
		infoMsgStyle.normal.textColor = Color.white;
		
		madInfoStyle = new GUIStyle(infoMsgStyle);
		madInfoStyle.normal.textColor = Color.red;
		madInfoStyle.fontSize = (int)CsGUI.CY(50);
		
		spawnManager = sceneManager.spawnManager;
		spawner = spawnManager.GetComponent<ZombieAttackSpawn>();

		// A 1x1 texture filled with black at 30% alpha, so it can be stretched over any area.
		texMaskBg = new Texture2D(1,1);
		texMaskBg.SetPixel(0,0,new Color(0,0,0,0.3f));
		texMaskBg.Apply();
		
		GameObject turretTrans = GameObject.Find("DefendTurret");
		turret = turretTrans.GetComponent < DamagableObject>();
		// Hands the turret this object as its observer, which links the turret to this controller.
		turretTrans.GetComponent<DefendTurret>().observer = this.gameObject;
		clicktex=GameObject.Find("BattleSceneManager").GetComponent<BattleSceneManager>().clicktextrue;
	}

 	Texture clicktex;
	void OnGUI()
	{
	
		if(spawner)
		{
			int playedTime = sceneManager.PlayedTimeInSec;
		
		// Once per GUI pass, it draws the timer background and the remaining time while time is
		// left.
		if(playedTime < defendTime)
		{
			GUI.DrawTexture(CsGUI.CRect(430, 67, clicktex.width, clicktex.height, UIRelative.AllRelative),clicktex,ScaleMode.StretchToFill);
		
			// 时间
	  		GUI.Label(CsGUI.CRect(455f, 78,165,30, UIRelative.AllRelative), "   "+CsUtil.GetFullStrBySeconds(defendTime - playedTime), infoMsgStyle);
		}
		else if(spawner.startSpawn)
		{
			spawner.StopSpawner();
			StartCoroutine(
			WaitForFinishScene());
		}
		
		}
		
		
	}
	
	void OnEnable()
	{
		GameObject[] zombieTargetTrans = GameObject.FindGameObjectsWithTag("ZombieTarget");
		foreach(GameObject trans in zombieTargetTrans)
		{
			// DontRequireReceiver lets targets without an OnInitializeInstructor handler be
			// skipped without an error.
			trans.SendMessage("OnInitializeInstructor",SendMessageOptions.DontRequireReceiver);
		}
		// The gold-collecting loop starts each time the component is enabled.
		StartCoroutine(AutoCollectGold());
	}
	void OnDefendObjectDestroyed()
	{
		StartCoroutine(WaitForExitScene());
	}
	
	IEnumerator WaitForFinishScene()
	{
		BattleSceneNGUI nguiScript = Camera.mainCamera.GetComponent<BattleSceneNGUI>();
		yield return new WaitForSeconds(0.1f);
		spawnManager.KillAllZombies();
		yield return new WaitForSeconds(0.1f);
		nguiScript.ShowSceneInfo(StaticGameScripts.GetSceneScript("Balance").GetScript("Complete"), Color.yellow, false);
		sceneManager.CollectAllGold();
		yield return new WaitForSeconds(2f);
		nguiScript.DisableSceneInfo();
		sceneManager.OnFinishBattleScene();
	}
	
	/// <summary>
	/// Unlike the completion path, this path stops spawning at once, shows "Failed", and reports
	/// failure after two seconds.
	/// </summary>
	IEnumerator WaitForExitScene()
	{
		BattleSceneNGUI nguiScript = Camera.mainCamera.GetComponent<BattleSceneNGUI>();
		spawner.StopSpawner();
		nguiScript.ShowSceneInfo(StaticGameScripts.GetSceneScript("Balance").GetScript("Failed"), Color.red, false);
		yield return new WaitForSeconds(2f);
		sceneManager.OnFailedBattleScene();
	}
	



	
	
	IEnumerator AutoCollectGold()
	{
		// enabled is checked only once every two seconds, so the loop may run one more time after
		// the component is disabled.
		while(enabled)
		{
			sceneManager.CollectAllGold();
			yield return new WaitForSeconds(2f);
		}
	}
}
