/*
 * Sina Weibo share button for the battle scene. OnGUI draws the icon as a button, and a click
 * captures the screen at end of frame, pauses the game and posts the shot with a message naming
 * the current scene. Results come back through the platform callbacks. An invalid authorization
 * starts login, and after login the same image is posted again. Cancel, success and any other
 * result each unpause the game, and the other results also log out.
 */
using UnityEngine;
using System.Collections;

public class OpenPlatformShare : MonoBehaviour {

	public Texture2D texSinaIcon;

	private BattleSceneManager sceneManager;
	private GlobalPlayerInfo playerInfo;

	private Texture2D screenShot;
	private string shareInfo;

	private string debug = string.Empty;

	void Awake()
	{
		// Sized once to the screen here, so ReadPixels later fills the whole texture.
		screenShot = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
		playerInfo = GameObject.Find("GlobalData").GetComponent<GlobalPlayerInfo>();
		string sharePrompt = StaticGameScripts.GetSceneScript("BattleScene").GetScript("ShareMsg");

		// currentMapID / 100 picks the localized scene name, for example 10105 gives
		// "SceneName101".
		int currentSceneID = playerInfo.currentMapID / 100;
		shareInfo = string.Format(sharePrompt, StaticGameScripts.GetSceneScript("SelectLevel").GetScript("SceneName" + currentSceneID.ToString()));
		sceneManager = GameObject.Find("BattleSceneManager").GetComponent<BattleSceneManager>();
		
		//sinaweibo
		SinaWeibo.instance.callbackUrl = "https://api.weibo.com/oauth2/default.html";
        SinaWeibo.instance.appKey = "YOUR_APP_KEY";
        SinaWeibo.instance.appSecret = "YOUR_APP_SECRET";
        SinaWeibo.instance.OnCallBack += new OpenPlatformBase.CallBack (OnUpdateReturn);
        SinaWeibo.instance.OnOauthCallBack +=new OpenPlatformBase.OauthCallBack(OnOauthCallback);
	}

	void OnDestroy()
	{
		// Removing with newly created delegates works because delegate equality compares target
		// and method.
		SinaWeibo.instance.OnCallBack -= new OpenPlatformBase.CallBack (OnUpdateReturn);
		SinaWeibo.instance.OnOauthCallBack -= new OpenPlatformBase.OauthCallBack(OnOauthCallback);
	}
	
	void OnGUI()
	{
        GUI.DrawTexture(CsGUI.CRect(10, 120, 64, 64, UIRelative.AllRelative), texSinaIcon);
		GUI.Label(CsGUI.CRect(80, 120, 200, 100, UIRelative.AllRelative), debug);
		
		// An invisible Label-styled button over the icon's rect makes the icon clickable.
		if (GUI.Button(CsGUI.CRect(10, 120, 64, 64, UIRelative.AllRelative), string.Empty, "Label"))
		{
			StartCoroutine(CaptureAndShare());
		}
	}

	private IEnumerator CaptureAndShare()
	{
		// ReadPixels reads the current render target, so waiting for end of frame captures the
		// fully drawn screen.
		yield return new WaitForEndOfFrame();
		screenShot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		screenShot.Apply();
		sceneManager.PauseGame(true, 0);
		SinaWeibo.instance.ShareWithImage(shareInfo, screenShot.EncodeToPNG());
	}

    public void OnOauthCallback()
    {
		// Runs after login and reuses the message and the screenshot from the earlier capture.
		SinaWeibo.instance.ShareWithImage(shareInfo, screenShot.EncodeToPNG());
    }

    public void OnUpdateReturn(UniShare.ResponseResult res)
    {
        debug = res.returnType + " | " + res.description;
        Debug.Log(res.returnType + " | " + res.description);
        if (res.returnType == UniShare.ReturnType.OauthInvalid) {
			SinaWeibo.instance.Authorize();
        }
        else if (res.returnType == UniShare.ReturnType.Cancel) {
			sceneManager.PauseGame(false, 0);
        }
        else if (res.returnType == UniShare.ReturnType.Success) {
            Debug.Log("Success Shared");
			sceneManager.PauseGame(false, 0);
        }
        else {
            Debug.Log("Failed to Share");
            SinaWeibo.instance.Logout();
			sceneManager.PauseGame(false, 0);
        }
    }

}
