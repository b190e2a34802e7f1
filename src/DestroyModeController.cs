/*
 * Runs destroy mode. When enabled, it adds an info panel showing destroyed/total and gives each
 * DestroyTargetObj under DynamicSceneRoot an instructor. Each target reports its destruction
 * through OnTargetDestroyed. That call updates the count and plays special alerts, then either
 * shows how many targets are left or, once the total is reached, stops spawning and runs the
 * completion sequence.
 */
using UnityEngine;
using System.Collections;

public class DestroyModeController : MonoBehaviour
{
	public int totalDestroyTargetNum = 1;
	int destroyedTargetNum;
	
	BattleSceneManager sceneManager;
	
	public GameObject infoUIPrefab;
	IconSceneInfo infoUI;

	void Awake()
	{
		sceneManager = GetComponent<BattleSceneManager>();	
	}
	
	void OnEnable()
	{
		// The count resets on every enable, so re-enabling starts over at 0.
		destroyedTargetNum = 0;
		
		GameObject infoObj = NGUITools.AddChild(Camera.mainCamera.GetComponent<BattleSceneNGUI>().mainPanel.gameObject, infoUIPrefab);
		infoObj.transform.localPosition = new Vector3(460f, -85f, 0f);
		infoUI = infoObj.GetComponent<IconSceneInfo>();
		infoUI.Sprite = "bg_mission_32";
		// Before any target is destroyed, the label reads "0 / 1" with the default total.
		infoUI.TextInfo = destroyedTargetNum + " / " + totalDestroyTargetNum;
		
		GameObject dynamicRoot = GameObject.FindGameObjectWithTag("DynamicSceneRoot");
		// Only targets under the object tagged DynamicSceneRoot get instructors.
		DestroyTargetObj[] objs = dynamicRoot.GetComponentsInChildren<DestroyTargetObj>();
		foreach(DestroyTargetObj obj in objs)
		{
			obj.InitInstructor();
		}
	}



		
	public void OnTargetDestroyed()
	{
		destroyedTargetNum++;
		infoUI.TextInfo = destroyedTargetNum + " / " + totalDestroyTargetNum;
		Debug.Log("kaishi bofang");
		ImmPlaySce();
		Debug.Log("end bofang");
		
		// This is an exact match, so only the call that reaches the total starts the ending. With
		// 3 targets, the third call finishes the scene.
		if(destroyedTargetNum == totalDestroyTargetNum)
		{
			sceneManager.continuousSpawner.StopSpawner();
			
			StartCoroutine(WaitForFinishScene());
		}
		else
		{
			// With 3 targets and 1 destroyed, the "LeftBurrow" text is formatted with 2.
			Camera.mainCamera.GetComponent<BattleSceneNGUI>().ShowMissionInfo(string.Format(StaticGameScripts.GetSceneScript("BattleScene").GetScript("LeftBurrow"),
			totalDestroyTargetNum - destroyedTargetNum), 3);
		}
		
	}
	
	
	IEnumerator WaitForFinishScene()
	{
		BattleSceneNGUI nguiScript = Camera.mainCamera.GetComponent<BattleSceneNGUI>();
		yield return new WaitForSeconds(0.1f);
		sceneManager.spawnManager.KillAllZombies();
		yield return new WaitForSeconds(1f);
		nguiScript.ShowSceneInfo(StaticGameScripts.GetSceneScript("Balance").GetScript("Complete"), Color.yellow, false);
		sceneManager.CollectAllGold();
		yield return new WaitForSeconds(2f);
		nguiScript.DisableSceneInfo();
		sceneManager.OnFinishBattleScene();
	}
		void ImmPlaySce()
	{
		
		// Plays the special effect on every TimeIntervalForInstructor under the object named
		// "Panel".
		TimeIntervalForInstructor[] targetAlerts = GameObject.Find("Panel").GetComponentsInChildren<TimeIntervalForInstructor>();
		foreach(TimeIntervalForInstructor item in targetAlerts)
			{
			
				item.PlaySpecial();
			}
	}
}
