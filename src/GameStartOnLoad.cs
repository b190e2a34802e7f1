/*
 * Runs the text sequence that follows the intro camera animation, started by the IsShowWarn
 * message that CameraAnimationManager sends. ShowWarnWords clears any old board and shows the
 * target text. After 2 seconds it swaps in the map's tip from the "Task" scripts, and after 2 more
 * it hides the tip. It then queues an extra notice on Collect maps and tells BattleSceneManager
 * that the camera animation has ended.
 */
using UnityEngine;
using System.Collections;

public class GameStartOnLoad : MonoBehaviour {

    private BattleSceneManager battleScene;
    private GlobalPlayerInfo playerData;
	
	// Use this for initialization
	void Start () {
		battleScene = GameObject.Find("BattleSceneManager").GetComponent<BattleSceneManager>();
        
        GameObject.FindGameObjectWithTag("Player").transform.localScale = new Vector3(1, 1, 1);  ///////显示第一视角！！
	}
	
	public void OnShowWarnTex(SceneInfoParams sceneInfo, bool setSize) {
        // Only the text and color are passed on; TimeOut is not used here.
        Camera.mainCamera.GetComponent<BattleSceneNGUI>().ShowSceneInfo(sceneInfo.Manager, sceneInfo.Color, setSize);
    }
	
	public void ShowHeadWord() {
		string WORDS = string.Empty;
        bool setSize = false;
		int time = 0;
		// A first career visit in endless challenge gets the endless target text, the size flag
		// and a 3 s timeout. Every other case gets the current target text for 2 s.
		if(CommonFunction.CheckFirstTimeInCareer() && (GlobalPlayerInfo.Instance.currentGameMode == GameMode.EndlessChallenge))
		{
			setSize = true;
			time = 3;
			WORDS = StaticGameScripts.GetSceneScript("LoadingDescribe").GetScript("EndlessTarget");
		} else {
			time = 2;
			WORDS = StaticGameScripts.GetSceneScript("LoadingDescribe").GetScript("CurrTarget");
		}
        OnShowWarnTex(new SceneInfoParams(WORDS, Color.yellow, time), setSize);
        Invoke("DisplayShowWarn", time);
    }
	
	public void DisplayShowWarn() {
        Camera.mainCamera.GetComponent<BattleSceneNGUI>().DisableSceneInfo();
	}
    
    public void OnShowWarnTexTwo()
    {
        battleScene = GameObject.Find("BattleSceneManager").GetComponent<BattleSceneManager>();  //关卡标签
        int _currentMapID = battleScene.playerData.currentMapID;
        string levelBadge = StaticGameScripts.GetSceneScript("Task").GetScript("Tips" + _currentMapID);
        Camera.mainCamera.GetComponent<BattleSceneNGUI>().ShowSceneInfo(levelBadge, Color.yellow, false);
    }
	
	
	public IEnumerator ShowWarnWords() {
        if (GameObject.Find("boardSprite") != null) {
            Destroy(GameObject.Find("boardSprite"));
            GameObject _labSceneInfo = GameObject.Find("labSceneInfo");
            if (_labSceneInfo != null) {
                _labSceneInfo.GetComponentInChildren<TextMesh>().text = string.Empty;
            }
        }
        
		playerData = GameObject.Find("GlobalData").GetComponent<GlobalPlayerInfo>();

		ShowHeadWord();
        yield return new WaitForSeconds(2f);  //这边注意时间和上面的函数显示要一致
        
        // Without this, the 3 s hide queued by ShowHeadWord would fire one second into the tip
        // text and clear it.
        CancelInvoke("DisplayShowWarn");
        OnShowWarnTexTwo();

		yield return new WaitForSeconds(2f);
        
        DisplayShowWarn();
		
		//===================collet line=============
		if (StaticGameData.GetMapData(playerData.currentMapID).MapType == GamePlayMode.Collect) {
		    StartCoroutine("isEscortType");
		}
		
        // This is reached about 4 seconds after IsShowWarn. The Collect notice runs separately and
        // appears 2 seconds later.
        GameObject.Find("BattleSceneManager").GetComponent<BattleSceneManager>().OnCameraAnimationEnd();
	}
	
	public void IsShowWarn() {
        StartCoroutine("ShowWarnWords");
    }
	
	IEnumerator isEscortType() {
        
        yield return new WaitForSeconds(2f);
        
		string warnEscortStr = StaticGameScripts.GetSceneScript("LoadingDescribe").GetScript("CollectWordFound");
        Camera.mainCamera.GetComponent<BattleSceneNGUI>().ShowMissionInfo(warnEscortStr, 2f);
	}	
}
