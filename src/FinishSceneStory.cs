/*
 * Shows a story screen. A black backdrop, a framed scene picture chosen by sceneID and a player
 * picture sit under story text that scrolls upward in a clipped area beneath a mask texture.
 * Continue loads the SelectLevel scene.
 */
using UnityEngine;

public class FinishSceneStory : MonoBehaviour {
	public Texture2D texPlayers;
	public Texture2D texSceneFrame;

	public Texture2D texMask;

	public GUISkin mySkin;

	public int sceneID;

	private float height;

	private Texture2D texScene;
	private Texture2D texBlack;


	private GUIStyle buttonStyle;
	private GUIStyle storyScriptStyle;

	void Start () {
		buttonStyle = new GUIStyle(mySkin.GetStyle("btnSelectGame"));
		// Padding and font size are scaled by CsGUI.CY to match the screen.
		buttonStyle.padding.top = (int)CsGUI.CY(buttonStyle.padding.top);
		buttonStyle.fontSize = (int)CsGUI.CY(buttonStyle.fontSize);
		
		storyScriptStyle = new GUIStyle(mySkin.GetStyle("labTip"));
		storyScriptStyle.fontSize = (int)CsGUI.CY(storyScriptStyle.fontSize);
		storyScriptStyle.alignment = TextAnchor.LowerCenter;

		texScene = Resources.Load("Story/bg_customs scene_"+sceneID) as Texture2D;

		// A 1x1 black texture that is stretched over the whole screen as the backdrop.
		texBlack = new Texture2D(1,1);
		texBlack.SetPixel(0,0,Color.black);
		texBlack.Apply();

		height = 200.0f;
	}

	void Update () {
		// Moves the text up 2 units per frame from 200 to -130, which takes 165 frames, so the
		// scroll speed follows the frame rate.
		if (height>(-130)) {
			height -= 2;
		}
	}
	
	void OnGUI () {
		GUI.depth = -100;
		GUI.skin = mySkin;
		
		GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),texBlack);
		GUI.DrawTexture(CsGUI.CRect(60,23,490,678,UIRelative.AllRelative),texSceneFrame);
		GUI.DrawTexture(CsGUI.CRect(64,26,483,672,UIRelative.AllRelative),texScene);
		GUI.DrawTexture(CsGUI.CRect(60,200,512,423,UIRelative.AllRelative),texPlayers);
		// The area clips the label, so text placed at height+300 shows only where it falls inside
		// the 510-unit-high area.
		GUILayout.BeginArea(CsGUI.CRect(600,0,400,510,UIRelative.AllRelative));
		GUI.Label(CsGUI.CRect(0,height+300,400,300,UIRelative.AllRelative),StaticGameScripts.GetSceneScript("Story").GetScript("Story"+sceneID),storyScriptStyle);
		GUILayout.EndArea();
		GUI.DrawTexture(CsGUI.CRect(600,360,410,150,UIRelative.AllRelative),texMask,ScaleMode.StretchToFill);

		if (GUI.Button(CsGUI.CRect(770, 635, 206, 89, UIRelative.AllRelative),
					   StaticGameScripts.GetSceneScript("Story").GetScript("Continue"),buttonStyle)) {
			Application.LoadLevel("SelectLevel");
		}
	}
}
