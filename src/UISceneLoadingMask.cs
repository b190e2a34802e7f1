/*
 * Full-screen loading overlay. OnGUI blocks input with an invisible button and dims the screen
 * with one half-transparent black pixel stretched over it. It also shows a loading text and spins
 * two gears from a timer. Show sets the text and enables the component, and its coroutine advances
 * the timer until the component is disabled.
 */
using UnityEngine;
using System.Collections;

public class UISceneLoadingMask : MonoBehaviour {
	
	public Texture2D texBigGear;
	public Texture2D texSmallGear;
	private Texture2D texMask;
	private float time;
	
	private GUIStyle loadingFontStyle;
	private string loading;
	
	void Start () 
	{
		texMask = new Texture2D(1, 1, TextureFormat.ARGB32, false);
		texMask.SetPixel(0, 0, new Color(0, 0, 0, 0.5f));
		texMask.Apply();
		
		loadingFontStyle = new GUIStyle();
		loadingFontStyle.fontSize = (int)CsGUI.CY(30);
		loadingFontStyle.fontStyle = FontStyle.Bold;
		loadingFontStyle.normal.textColor = Color.green;
		loadingFontStyle.alignment = TextAnchor.UpperRight;
	}

	void OnGUI () 
	{
		// Lower depth draws on top of other OnGUI scripts, so the mask covers them.
		GUI.depth = -300;
		GUI.Button(new Rect(0, 0, Screen.width, Screen.height), string.Empty, "Label");
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), texMask);
		
		GUI.Label(CsGUI.CRect(700, 650, 150, 90, UIRelative.AllRelative), loading, loadingFontStyle);
        
		Matrix4x4 oldMatrix = GUI.matrix;
		// At time t the big gear turns 60t degrees and the small one -120t, twice as fast in the
		// opposite direction. Each pivot is its texture's centre: big gear 855 plus half its 90
		// width, 610 plus 45.
		GUIUtility.RotateAroundPivot(time*60, new Vector2(CsGUI.CX(855) + CsGUI.CY(45), CsGUI.CY(655)));
		GUI.DrawTexture(CsGUI.CRect(855, 610, CsGUI.CY(90), CsGUI.CY(90), UIRelative.PositionRelative), texBigGear);
		// Restoring the saved matrix keeps each rotation from affecting later drawing.
		GUI.matrix = oldMatrix;
		
		GUIUtility.RotateAroundPivot(-time*120, new Vector2(CsGUI.CX(855) + CsGUI.CY(102), CsGUI.CY(623)));
        GUI.DrawTexture(new Rect(CsGUI.CX(855) + CsGUI.CY(80), CsGUI.CY(600), CsGUI.CY(43), CsGUI.CY(46)), texSmallGear);
        GUI.matrix = oldMatrix;
	}
	
	public void Show(string word = null)
	{
		if(word == null)
		{
			loading = StaticGameScripts.GetSceneScript("MainMenu").GetScript("Loading");
		}
		else
		{
			loading = word;
		}
		enabled = true;
		StartCoroutine(ProcessTime());
	}
	
	IEnumerator ProcessTime()
	{
		time = 0;
		// The loop stops once the component is disabled, and the next Show resets time to zero.
		while(enabled)
		{
			time += Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
	}
}
