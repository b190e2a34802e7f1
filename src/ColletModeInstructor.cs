/*
 * Builds a "BattleLeidaPre" holder under the "Panel" object with the fx_leida effect as its child
 * and attaches the timing components that replay that effect. The holder is removed again when the
 * map mode is not Collect. Each frame, Update repositions the holder from the point last passed to
 * GetCurrPoint.
 */
using UnityEngine;

public class ColletModeInstructor : BattleSceneManager {

	private GameObject pre;
	private GameObject parentNgui;
	
	float NGUIx;
	float NGUIy;
	float NGUIz;

		// Use this for initialization
	void Start() {
		CreateIns();
		if (mapType != GamePlayMode.Collect) {
			CloseSpc();
		}
	}
	
	// Update is called once per frame
	void Update() {
		Debug.Log(NGUIx + "," + NGUIy);
		
		// The y value is shifted by half the screen width, while x and z come straight from the
		// stored world point.
		parentNgui.transform.localPosition = new Vector3(NGUIx, NGUIy + Screen.width/2f, NGUIz);
	}
	
	public void GetCurrPoint(float x, float y) {
		Vector3 point = Camera.mainCamera.ScreenToWorldPoint(new Vector3(x, y, 0));
		NGUIx = point.x;
		NGUIy = point.y;
		NGUIz = point.z;
	}
	
	
	public void CreateIns() {
		
		pre = Resources.Load("Battle/fx_leida") as GameObject;
		
		GameObject cloneObj = Instantiate(pre) as GameObject;
		
		parentNgui = new GameObject();
		parentNgui.name = "BattleLeidaPre";
		parentNgui.transform.parent = GameObject.Find("Panel").transform;
		parentNgui.transform.localRotation = Quaternion.identity;
		parentNgui.AddComponent<TimeControlToInstructor>();
		
		cloneObj.transform.parent = parentNgui.transform;
		cloneObj.transform.localPosition = new Vector3(0,0,0);
		cloneObj.transform.localRotation = Quaternion.identity;
		cloneObj.AddComponent<TimeIntervalForInstructor>();
	}
	
	
	
	public void CloseSpc() {
		Destroy(GameObject.Find("BattleLeidaPre"));
	}
}
