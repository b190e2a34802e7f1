/*
 * Replays the particle effect on the child TimeIntervalForInstructor. It plays once on the first
 * frame, then on every frame where PlayedTimeInSec minus 10 is a multiple of 10. For example, 10,
 * 20 and 30 qualify, and so does 0, since -10 % 10 is 0.
 */
using UnityEngine;

public class TimeControlToInstructor : MonoBehaviour {
	
	BattleSceneManager sceneManager;
	
	bool GameStartFirstTen;
	
	// Use this for initialization
	void Start () {
		GameStartFirstTen = true;
		sceneManager = GameObject.Find("BattleSceneManager").GetComponent<BattleSceneManager>();
	}
	
	// Update is called once per frame
	void Update () {
		if (GameStartFirstTen) {  //10S变成0S，从1S开始计时！！
			GetComponentInChildren<TimeIntervalForInstructor>().PlaySpecial();
			
			Debug.Log(sceneManager.PlayedTimeInSec);
			if (sceneManager.PlayedTimeInSec == 10) {  //利用PlayedTimeInSec这个判断，两个GetComponentInChildren<TimeIntervalForInstructor>().PlaySpecial();
				GetComponentInChildren<TimeIntervalForInstructor>().PlaySpecial();
				GameStartFirstTen = false;  //开始意味着的，可以做其他逻辑判断
			}
			
			// Clears the flag after the first frame, whatever PlayedTimeInSec is.
			GameStartFirstTen = false;
		}
		
		if ((sceneManager.PlayedTimeInSec - 10) % 10 == 0) {   //一开始时间时1S,运行时+10为0的整数倍！！
			GetComponentInChildren<TimeIntervalForInstructor>().PlaySpecial();
		}
	}
}
