/*
 * Runs escape mode: the player must reach the destination within timeInSec seconds. OnGUI draws a
 * countdown and turns it red with an alert at 30 seconds left. If time runs out while continuous
 * spawning is on, the failure sequence runs. The destination trigger calls OnReachDestination to
 * run the success sequence. haveResult makes sure only one outcome is ever run.
 */
using UnityEngine;
using System.Collections;

public class EscapeModeController : MonoBehaviour
{
	public int timeInSec;
	BattleSceneManager sceneManager;
	
	public Font font;
	GUIStyle infoMsgStyle;

	bool showEmergency;
	/// <summary>
	/// Success and failure both check and set this flag, so whichever comes first wins and the
	/// other is ignored.
	/// </summary>
	bool haveResult;
	// Use this for initialization
	void Start ()
	{
		haveResult = false;
		
		infoMsgStyle = new GUIStyle();
		infoMsgStyle.font = font;
		infoMsgStyle.fontStyle = FontStyle.Bold;
		infoMsgStyle.fontSize = (int)CsGUI.CY(30);
		infoMsgStyle.alignment = TextAnchor.MiddleCenter;
		infoMsgStyle.normal.textColor = Color.white;
		
		sceneManager = GetComponent<BattleSceneManager>();
		
		clicktex = GameObject.Find("BattleSceneManager").GetComponent<BattleSceneManager>().clicktextrue;
	}	
	Texture clicktex;
	
	
	void OnEnable()
	{
		// Sets up the destination's waypoint instructors each time the mode is enabled.
		GameObject.Find("Destination").GetComponent<DestinationTrigger>().InitInstructor();
	}
	
	void OnGUI()
	{
		int playedTime = sceneManager.PlayedTimeInSec;
		
		if(playedTime < timeInSec)
		{
		GUI.DrawTexture(CsGUI.CRect(430, 67, clicktex.width, clicktex.height, UIRelative.AllRelative),clicktex,ScaleMode.StretchToFill);
		
			// 时间
	  		 GUI.Label(CsGUI.CRect(455f, 78,165,30, UIRelative.AllRelative), "   "+CsUtil.GetFullStrBySeconds(timeInSec - playedTime), infoMsgStyle);
			
			// With timeInSec 180, the alert fires once when 30 seconds or fewer are left.
			// showEmergency stops it from repeating on later GUI calls.
			if(!showEmergency && (timeInSec - playedTime) <= 30)
			{
				showEmergency = true;
				infoMsgStyle.normal.textColor = Color.red;
				StartCoroutine(WaitForEndTimeAlert());
			}
		}
		else if(sceneManager.continuousSpawner.startSpawn && !haveResult)
		{
			haveResult = true;
			StartCoroutine(WaitForExitScene());
		}
	}
	
	/// <summary>
	/// Any arrival after a result has already been set is ignored.
	/// </summary>
	public void OnReachDestination()
	{
		if(!haveResult)
		{
			haveResult = true;
			sceneManager.continuousSpawner.StopSpawner();
			StartCoroutine(WaitForFinishScene());
		}
	}
	
	

	
	IEnumerator WaitForFinishScene()
	{
		BattleSceneNGUI nguiScript = Camera.mainCamera.GetComponent<BattleSceneNGUI>();
		yield return new WaitForSeconds(0.1f);
		sceneManager.spawnManager.KillAllZombies();
		// Here "Complete" appears right after the zombies are killed, and the gold is collected a
		// second later.
		nguiScript.ShowSceneInfo(StaticGameScripts.GetSceneScript("Balance").GetScript("Complete"), Color.yellow, false);
		yield return new WaitForSeconds(1f);
		sceneManager.CollectAllGold();
		yield return new WaitForSeconds(1f);
		nguiScript.DisableSceneInfo();
		sceneManager.OnFinishBattleScene();
	}
		
	IEnumerator WaitForExitScene()
	{
		BattleSceneNGUI nguiScript = Camera.mainCamera.GetComponent<BattleSceneNGUI>();
		sceneManager.continuousSpawner.StopSpawner();
		nguiScript.ShowSceneInfo(StaticGameScripts.GetSceneScript("Balance").GetScript("Failed"), Color.red, false);
		yield return new WaitForSeconds(2f);
		sceneManager.OnFailedBattleScene();
	}
	
	
	
	/// <summary>
	/// Shows the "NoTime" warning in red for two seconds, then clears the scene info.
	/// </summary>
	IEnumerator WaitForEndTimeAlert()
	{
		BattleSceneNGUI nguiScript = Camera.mainCamera.GetComponent<BattleSceneNGUI>();
		nguiScript.ShowSceneInfo(StaticGameScripts.GetSceneScript("BattleScene").GetScript("NoTime"), Color.red, false);
		yield return new WaitForSeconds(2f);
		nguiScript.DisableSceneInfo();
	}
}
