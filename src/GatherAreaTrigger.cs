/*
 * Runs collect mode's drop-off area. Awake registers this object with the CollectModeController
 * and hides every collect point, then picks one at random. After the player picks up a box,
 * OnCollect turns on this area's instructor. When the player enters the area, a store box is
 * placed at the next store position, the burden buff is removed, and either the next random point
 * is opened or, once needCollectNum is reached, the controller finishes the mode.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GatherAreaTrigger : MonoBehaviour
{
	public GameObject storeBoxPrefab;
	public GameObject arrowMark;
	/// <summary>
	/// storePositions needs at least this many entries, and collectPoints needs at least this many
	/// points, because each pick removes one.
	/// </summary>
	public int needCollectNum = 3;//最多设置三个点;
	public Transform[] storePositions;
	public List<CollectPointTrigger> collectPoints;
	CollectPointTrigger currentCollectPoint;
	public CollectPointTrigger CurrentCollectPoint{get { return currentCollectPoint;}}
	CollectModeController modeController;
	bool activate;
	int storeNum;
	
	public bool Activate
	{
		get
		{
			return activate;
		}
		set
		{
			activate = value;
			if(activate)
			{
				Camera.mainCamera.GetComponent<BattleSceneNGUI>().AddInstructor(transform,"bg_Zombie_instructions_targ");
			
			}
			else
			{
				Camera.mainCamera.GetComponent<BattleSceneNGUI>().RemoveInstructor(transform);
				
			}
		}
	}
	
	public int CurrentCollectNum{ get {return storeNum;}}
	
	public int TotalNeedCollectNum{ get {return needCollectNum;}}
	
	/// <summary>
	/// The arrow mark is optional, and this method works whether or not it is set.
	/// </summary>
	public void OnCollect()
	{
		if(arrowMark)
		{
			arrowMark.SetActive(true);
		}
		
		Debug.Log("OnCollect");
		Activate = true;
		StartCoroutine(ShowTemporarySendBackInfo());
	}
	
		// Use this for initialization
	void Awake()
	{
		if(arrowMark)
		{
			arrowMark.SetActive(false);
		}
		// The controller reads gatherArea in its OnEnable, so this registration has to happen
		// first.
		modeController = GameObject.Find("BattleSceneManager").GetComponent<CollectModeController>();
		modeController.gatherArea = this;
		
		foreach(CollectPointTrigger point in collectPoints)
		{
			point.gatherArea = this;
			// All points start hidden, and only the one chosen at random is shown.
			point.gameObject.SetActive(false);
		}
	
		RandomActiveCollectPoint();

	}
	
	
	void OnTriggerEnter(Collider other)
	{
		
		if((!Activate) || (other.tag !="Player"))
			return;
		Debug.Log("OntriggerEnter   Gather");
		
		Activate = false;
		// storeNum is used as the index before it is incremented, so the first delivery uses
		// storePositions[0].
		Instantiate(storeBoxPrefab, storePositions[storeNum].position, storeBoxPrefab.transform.rotation);
		storeNum ++;
		// Delivery removes the CarryBurden buff that pickup applied.
		other.GetComponent<PlayerBuffManager>().RemoveBuff(PlayerBuff.CarryBurden);
		if(arrowMark)
		{
			arrowMark.SetActive(false);
		}
		
		Debug.Log("Gather enter");
		// With 3 needed, the third delivery finishes the mode, and no new point is opened.
		if(storeNum == needCollectNum)		//收集完成
		{
			modeController.OnFinishCollection();
		}	
		else
		{
			
			RandomActiveCollectPoint();
			CurrentCollectPoint.Activate = true;
			StartCoroutine(ShowTemporaryCollectInfo());	
		}
		
		// If a new box exists, the controller's instructor is pointed at it again.
		if(GameObject.Find("collectBox") != null)
		{
			GameObject.Find("BattleSceneManager").GetComponent<CollectModeController>().CheckCollectModeTrans(GameObject.Find("collectBox").transform);
		}
	}
	
	public void RandomActiveCollectPoint()
	{
		Debug.Log("create ing");
		// The integer Random.Range excludes its upper bound, so any remaining point can be picked.
		// At least one point must remain.
		int value = Random.Range(0, collectPoints.Count);
		CollectPointTrigger point = collectPoints[value];
		point.ActivateCollectPoint();
		currentCollectPoint = point;
		// Removing the point from the list means it cannot be picked again.
		collectPoints.Remove(point);
		
	}
	
	IEnumerator ShowTemporaryCollectInfo()
	{
		string warnStrs = StaticGameScripts.GetSceneScript("BattleScene").GetScript("CollectSupplies");
		Camera.mainCamera.GetComponent<BattleSceneNGUI>().ShowMissionInfo(warnStrs, 3.0f);
		yield return new WaitForSeconds(1.5f);
	}
	
	IEnumerator ShowTemporarySendBackInfo()
	{
		string warnStr = StaticGameScripts.GetSceneScript("BattleScene").GetScript("SendBack");
		Camera.mainCamera.GetComponent<BattleSceneNGUI>().ShowMissionInfo(warnStr, 3.0f);
		yield return new WaitForSeconds(1.5f);
	}
}
