/*
 * Shows a modal settings panel that grows from the point (947, 76) to the rect given to Popup over
 * 0.2 seconds, then shows music and sound sliders that write into GlobalPlayerInfo each frame.
 * While enabled, a full-screen mask blocks controls beneath, and a click outside the panel starts
 * the reverse shrink, after which the component disables itself and sends OnPanelClose.
 * animatePopup, shared by OnGUI and both coroutines, hides the contents and blocks a second close
 * while either animation runs.
 */
using UnityEngine;
using System.Collections;

public class SettingPanel : MonoBehaviour 
{
	public Texture2D texSettingPanel;
	public GUISkin settingSkin;
	public HorizontalSlider musicSlider;
	public HorizontalSlider soundSlider;
	

	private GlobalPlayerInfo globalData;
	private TextScript text;
	private GUIStyle titleStyle;
	private GUIStyle settingStyle;
	private Rect targetPanelRect;
	private Rect panelRect;
	private bool animatePopup = false;//show or hide animation is still running

	void Start()
	{
		globalData = GameObject.Find ("GlobalData").GetComponent<GlobalPlayerInfo>();
		
		text = StaticGameScripts.GetSceneScript("Setting");
		
		//title style
		titleStyle = new GUIStyle();
		titleStyle.font = settingSkin.font;
		titleStyle.normal.textColor = Color.white;
		titleStyle.fontSize = (int)CsGUI.CY(55);
		titleStyle.fontStyle = FontStyle.Bold;
		titleStyle.alignment = TextAnchor.UpperCenter;

		//volumn style
		settingStyle = new GUIStyle();
		settingStyle.font = settingSkin.font;
		settingStyle.normal.textColor = Color.white;
		settingStyle.fontSize = (int)CsGUI.CY(40);
		settingStyle.fontStyle = FontStyle.Bold;
	}
	
	void OnGUI()
	{
		GUI.skin = settingSkin;
		// Lower depth draws on top, so this panel sits above the top bar at depth 10.
		GUI.depth = -10;
		//A mask layer refuse all operation when this window is on top
		GUI.Label(new Rect(0, 0, Screen.width, Screen.height), string.Empty, "btnMask");
		//draw backgroud
		GUI.DrawTexture(panelRect, texSettingPanel);
		//when animation is done, display all items
		if(!animatePopup)
		{
			// Positions inside the area are relative to panelRect's corner, so labels and sliders
			// move with the panel.
			GUILayout.BeginArea(panelRect);
			//tile label
			GUI.Label(CsGUI.CRect(152, 60, 190, 60), text.GetScript("Setting"), titleStyle);
			//music label
			GUI.contentColor = Color.blue;
			GUI.Label(CsGUI.CRect(115, 150, 120, 60), text.GetScript("Music"), settingStyle);
			//sound effct
			GUI.contentColor = Color.red;
			GUI.Label(CsGUI.CRect(115, 230, 120, 60), text.GetScript("Sound"), settingStyle);
			
			//music slider
			GUI.contentColor = Color.white;
			globalData.MusicVol = musicSlider.Draw(CsGUI.CRect(215, 170, 181, 13), 0, 1, globalData.MusicVol, 
				new Vector2(CsGUI.CX(85), CsGUI.CX(85)));
			//sound slider
			globalData.SoundVol = soundSlider.Draw(CsGUI.CRect(215, 250, 181, 13), 0, 1, globalData.SoundVol,
				new Vector2(CsGUI.CX(85), CsGUI.CX(85)));
			GUILayout.EndArea();
		}
		//stop droping transparent clip to lower layer
		GUI.Button(CsGUI.CRect(265, 150, 495, 394), string.Empty, "Label");
		//raw close button
		if(GUI.Button(new Rect(0, 0, Screen.width, Screen.height), string.Empty, "Label"))
			if(!animatePopup)
			{
				// A click inside the panel is taken by the panel-sized button drawn just before,
				// so only clicks outside reach this one; setting the flag first stops repeated
				// clicks from starting a second shrink.
				animatePopup = true;
				StartCoroutine(ShrenkIn());
				
			}
	}
	/// <summary>
	/// ignite this component
	/// </summary>
	public void Popup(Rect rect)
	{
		//play pop animation
		panelRect = new Rect();
		targetPanelRect = rect;
		// OnGUI runs only while the component is enabled, so this makes the panel appear; ShrenkIn
		// turns it off again.
		this.enabled = true;
		animatePopup = true;
		StartCoroutine(AnimatePanelBg());
		SendMessage("OnShowPanel", SendMessageOptions.DontRequireReceiver);
	}
	
	IEnumerator AnimatePanelBg()
	{
		float animateTime = 0.2f;
		while(animateTime > 0)
		{
			animateTime -= Time.deltaTime;
			if(animateTime < 0)
			{
				panelRect = targetPanelRect;
				animatePopup = false;
				break;
			}
			// Progress runs from 0 to 1: after 0.05 s, 0.15 s remain and t = 1 - 0.15/0.2 = 0.25;
			// when time runs out the rect snaps to its exact target.
			panelRect = CsGUI.LerpRect(CsGUI.CRect(947, 76, 0, 0), targetPanelRect, 1
				- (animateTime / 0.2f));
			yield return new WaitForEndOfFrame();
		}
	}
	
	IEnumerator ShrenkIn()
	{
		float animateTime = 0.2f;
		while(animateTime > 0)
		{
			animateTime -= Time.deltaTime;
			if(animateTime < 0)
			{
				panelRect = targetPanelRect;
				this.enabled = false;
				animatePopup = false;
				break;
			}
			panelRect = CsGUI.LerpRect(targetPanelRect, CsGUI.CRect(947, 76, 0, 0), 1
				- (animateTime / 0.2f));
			yield return new WaitForEndOfFrame();
		}
		// Sent after the loop, once the component has been disabled.
		SendMessage("OnPanelClose", SendMessageOptions.DontRequireReceiver);
	}
}
