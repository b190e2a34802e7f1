/*
 * Plays the intro camera clip for the current map and shows mission text for the play mode while
 * the clip runs. PlayCameraAnimation picks a warning string by mode, plays the clip named "Camera
 * Animation" plus the map id, and turns on a skip button drawn in OnGUI. When the clip ends or
 * skip is pressed, scene info is hidden through GameStartOnLoad, IsShowWarn is sent to this
 * GameObject, and the component is destroyed. On skip, destroying the component also stops the
 * pending OnPlayDone coroutine. If no matching clip exists, IsShowWarn is sent at once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CameraAnimationManager : MonoBehaviour {
	
	public GUISkin mySkin = null;
	public List<AnimationClip> cameraAn;
	private GlobalPlayerInfo globalPlayer;
	private int mapid;
	public float length = 0.0f;
	public string warnWords;
	public GamePlayMode mapType;
	private AnimationClip animationClip;
	public Texture showbg_Chinese;
	public Texture showbg_English;
	
	bool drawButton = false;
	
	public float timeInterval;

	public float x = 0f;
	public float y = 0f;
	public float z;
	public float w;
	
	Rect Range;
	
	public float btnx = 0f;
	public float btny = 0f;
	
	private Texture showbg;
	
	private GUIStyle skipButtonStyle;

	// Use this for initialization
	void Start () {
		// Needs a "GlobalData" object with GlobalPlayerInfo. The map id and language are read once
		// here and later used by PlayCameraAnimation.
		globalPlayer = GameObject.Find("GlobalData").GetComponent<GlobalPlayerInfo>();
		mapid = globalPlayer.currentMapID;
		warnWords = string.Empty;
		if (globalPlayer.Language == ScriptLanguage.Chinese) {
			showbg = showbg_Chinese;
		} else {
			showbg = showbg_English;
		}
		
		btnx = 840f;
		btny = 625f;
		
		drawButton = false;
		
		timeInterval = 12f;

		x = 845f;
		y = 645f;
		// z and w are read from the texture chosen for the language, so that texture must be
		// assigned.
		z = showbg.width;
		w = showbg.height;
		
		skipButtonStyle = new GUIStyle(mySkin.GetStyle ("btnOperateItem"));
		skipButtonStyle.fontSize = (int)CsGUI.CY(skipButtonStyle.fontSize);
		skipButtonStyle.padding.top = 0;
		skipButtonStyle.alignment = TextAnchor.MiddleCenter;
	}
	
	void OnGUI() {
        if (drawButton) {
			if (GUI.Button(CsGUI.CRect(845, 670, 120f, 55f, UIRelative.AllRelative),
                StaticGameScripts.GetSceneScript("LoadingDescribe").GetScript("CollectWordClick"), skipButtonStyle)) {
                animation.Stop();
                DestroyButton();
				Camera.mainCamera.GetComponent<GameStartOnLoad>().DisplayShowWarn();
                SendMessage("IsShowWarn",SendMessageOptions.DontRequireReceiver);
                Destroy(this);
            }
		}
	}
	
	
	
    /// <summary>
    /// Modes with no case, including Defend, leave warnWords unchanged, which after Start means
    /// empty. DestroyObj and KillZombie share one text.
    /// </summary>
    private void GetIsplayBySceneType(GamePlayMode maptype) {
		mapType = maptype;
		switch (maptype) {
		case GamePlayMode.DestroyObj:
			warnWords = StaticGameScripts.GetSceneScript("LoadingDescribe").GetScript("WarnKillZombie");
		    break;
		case GamePlayMode.KillZombie:
			warnWords = StaticGameScripts.GetSceneScript("LoadingDescribe").GetScript("WarnKillZombie");
		    break;
		case GamePlayMode.Escape:
			warnWords = StaticGameScripts.GetSceneScript("LoadingDescribe").GetScript("WarnEscape");
		    break;
		case GamePlayMode.Escort:
			warnWords = StaticGameScripts.GetSceneScript("LoadingDescribe").GetScript("WarnEscort");
		    break;
		case GamePlayMode.Collect:
			warnWords = StaticGameScripts.GetSceneScript("LoadingDescribe").GetScript("ColletWord01");
            break;
		}
	}
	
    public void PlayCameraAnimation(GamePlayMode maptype) {
		Debug.Log(maptype);
        GetIsplayBySceneType(maptype);
        animationClip = animation.GetClip("Camera Animation" + mapid);
        if (animationClip != null) {
            if (warnWords != string.Empty) {
				if (maptype == GamePlayMode.Collect) {
                    ShowFirstWarn();
				} else {
                    // For modes other than Collect, the text stays up for the length of the clip,
                    // except on map 101 where it is not shown.
                    if (mapid != 101) {
					    Camera.mainCamera.GetComponent<BattleSceneNGUI>().ShowMissionInfo(warnWords, animationClip.length);
                    }
				}
			}
			if (maptype == GamePlayMode.Defend) {
				Camera.mainCamera.GetComponent<DefendMapTypeCheck>().enabled = true;
				DefendTypeShowWordsFirst();
			}
            animation.Play(animationClip.name);
            CreateButton();
            StartCoroutine("OnPlayDone");
        } else {
            SendMessage("IsShowWarn", SendMessageOptions.DontRequireReceiver);
        }
    }
	
	IEnumerator OnPlayDone() {
		yield return new WaitForSeconds(animationClip.length);

		// Destroy takes effect at the end of the frame, so the two calls below still run.
		Destroy(this);
		
		Camera.mainCamera.GetComponent<GameStartOnLoad>().DisplayShowWarn();
		
		SendMessage("IsShowWarn",SendMessageOptions.DontRequireReceiver);
	}
	
	private void CreateButton() {
		drawButton = true;
	}
	
	private void DestroyButton() {
		drawButton = false;
	}
	
	private void ShowFirstWarn() {
		// The first collect text stays for timeInterval minus one second and the second is queued
		// at timeInterval. With the value 12 set in Start, the first text shows for 11 s and the
		// next appears at 12 s.
		Camera.mainCamera.GetComponent<BattleSceneNGUI>().ShowMissionInfo(warnWords, (timeInterval - 1f));
		
		Invoke("ShowTowWarn", timeInterval);
	}
	
	private void ShowTowWarn() {
		// This is a local variable, so the warnWords field keeps the first text.
		string warnWords = StaticGameScripts.GetSceneScript("LoadingDescribe").GetScript("ColletWord02");
		Camera.mainCamera.GetComponent<BattleSceneNGUI>().ShowMissionInfo(warnWords, 2f);
	}
	
	private bool CheckClickRange(Vector2 point) {
		
		Range = CsGUI.CRect(845f, 90f, (float)showbg.width*1.1f, (float)showbg.height*1.1f, UIRelative.AllRelative);
		
		Debug.Log(point);
		
		if(Range.Contains(point)) {
			return true;
		} else {
			return false;
		}
	}
	
	
	private void DefendTypeShowWordsFirst() {
		string warnWords = StaticGameScripts.GetSceneScript("LoadingDescribe").GetScript("defendWord01");
		Camera.mainCamera.GetComponent<BattleSceneNGUI>().ShowMissionInfo(warnWords, 4.0f);
		
		// The second defend text appears 0.7 s after the 4 s first text ends and stays for 8 s.
		Invoke("DefendTypeShowWordsTwo", 4.7f);
	}
	
	private void DefendTypeShowWordsTwo() {
		string warnWords = StaticGameScripts.GetSceneScript("LoadingDescribe").GetScript("defendWord02");
		Camera.mainCamera.GetComponent<BattleSceneNGUI>().ShowMissionInfo(warnWords, 8f);
	}
}
