/*
 * Draws a top bar with gold, diamonds, level, experience and life that slides down from above the
 * screen and persists across scene loads. Update eases topY to 0, and every element is placed from
 * topY, so the bar moves as one. Values are read from PlayerStoreData each frame; small buttons
 * beside them change gold, diamonds and level directly, and an optional back button loads the
 * level named in GlobalPlayerInfo.
 */
using UnityEngine;

public class TopMenuGUI : MonoBehaviour 
{	
	public Texture2D infoBg;
	public Texture2D goldIcon;
	public Texture2D diamondIcon;
	public Texture2D expIcon;
	public Texture2D lifeIcon;
	public Texture2D expValueBar;//max 146
	public Texture2D expValueBarEnd;
	public Texture2D lifeValueBar;//max 387
	public Texture2D lifeValueBarEnd;
	public GUISkin mySkin;
	public string backSceneName;
	public bool showBack = false;

	private GUIStyle numberStyle;
	private GUIStyle levelStyle;	
	private GlobalPlayerInfo playerInfo;
	private float topY;
	private bool slideIn = true;
	
	void Awake()
	{
		// Starts 100 design units above the top edge, hidden until Update slides it in.
		topY = -CsGUI.CY(100);
	}
	
	void Start()
	{
		playerInfo = GameObject.Find ("GlobalData").GetComponent<GlobalPlayerInfo>();

		//custom styles
		numberStyle = new GUIStyle();
		numberStyle.normal.textColor = Color.white;
		numberStyle.fontSize = (int)CsGUI.CY(25);
		numberStyle.fontStyle = FontStyle.Bold;
		levelStyle = new GUIStyle();
		levelStyle.normal.textColor = Color.white;
		levelStyle.fontSize = (int)CsGUI.CY(15);
		levelStyle.fontStyle = FontStyle.Bold;
		levelStyle.alignment = TextAnchor.UpperCenter;

		// Kept across scenes, so Start and this style setup run once per instance.
		DontDestroyOnLoad(gameObject);
	}

	void Update()
	{
		if(slideIn)
			if(CsGUI.SlideIntoPosition(ref topY, 0))
				slideIn = false;
	}
	
	void OnGUI()
	{
		GUI.skin = mySkin;
		GUI.depth = 10;
		//draw background
		GUI.DrawTexture(CsGUI.CRect(685, topY, 256, 57), infoBg);
		GUI.DrawTexture(CsGUI.CRect(480, topY, 256, 57), infoBg);
		GUI.DrawTexture(CsGUI.CRect(275, topY, 256, 57), infoBg);
		GUI.DrawTexture(CsGUI.CRect(70, topY, 256, 57), infoBg);
		//update exp and life bar
		float expRatio = 100 * PlayerStoreData.Instance.Exp / StaticGameData.GetLevelExp(PlayerStoreData.Instance.Level);
		float expValueWidth = 1.43f * expRatio;//146/102=1.43
		GUI.DrawTexture(CsGUI.CRect(547, topY + 6, expValueWidth, 32), expValueBar, ScaleMode.StretchToFill);
		GUI.DrawTexture(CsGUI.CRect(547 + expValueWidth, topY + 6, 22, 32), expValueBarEnd);
		// The life bar is drawn at a fixed width of 150 and is tied to no player value.
		GUI.DrawTexture(CsGUI.CRect(750, topY + 6, 150, 32), lifeValueBar, ScaleMode.StretchToFill);
		GUI.DrawTexture(CsGUI.CRect(900, topY + 6, 22, 32), lifeValueBarEnd);
		//draw icon
		GUI.DrawTexture(CsGUI.CRect(109, topY + 2, 40, 40), goldIcon);
		GUI.DrawTexture(CsGUI.CRect(318, topY + 2, 40, 40), diamondIcon);
		GUI.DrawTexture(CsGUI.CRect(524, topY + 1, 47, 46), expIcon);
		GUI.DrawTexture(CsGUI.CRect(727, topY + 0, 43, 50), lifeIcon);

		numberStyle.alignment = TextAnchor.UpperRight;	
		//show gold and diamond count
		GUI.Label(CsGUI.CRect(150, topY + 9, 130, 25), PlayerStoreData.Instance.Gold.ToString(), numberStyle);
		GUI.Label(CsGUI.CRect(355, topY + 9, 130, 25), PlayerStoreData.Instance.Diamond.ToString(), numberStyle);
		//show level
		GUI.contentColor = Color.black;
		// The level is drawn twice, black then white 2 units up and left, giving a drop shadow.
		GUI.Label(CsGUI.CRect(536, topY + 16, 20, 20), PlayerStoreData.Instance.Level.ToString(), levelStyle);
		GUI.contentColor = Color.white;
		GUI.Label(CsGUI.CRect(534, topY + 14, 20, 20), PlayerStoreData.Instance.Level.ToString(), levelStyle);
		//show exp
		GUI.Label(CsGUI.CRect(570, topY + 10, 80, 25), expRatio + "%", numberStyle);

		//btnBuyMoney
		if(GUI.Button(CsGUI.CRect(272, topY, 50, 50), string.Empty, "noneButton")
			|| GUI.Button(CsGUI.CRect(285, topY+10, 24, 24), string.Empty, "btnBuyMoney"))
		{
			// Each counter has an invisible 50 by 50 button with a 24 by 24 icon button over it; a
			// click on either runs the block.
			PlayerStoreData.Instance.Gold += 5000;
		}

		if(GUI.Button(CsGUI.CRect(477, topY, 50, 50), string.Empty, "noneButton")
			|| GUI.Button(CsGUI.CRect(490, topY+10, 24, 24), string.Empty, "btnBuyMoney"))
		{
			PlayerStoreData.Instance.Diamond += 10;
		}

		if(GUI.Button(CsGUI.CRect(682, topY, 50, 50), string.Empty, "noneButton") 
			|| GUI.Button(CsGUI.CRect(695, topY+10, 24, 24), string.Empty, "btnBuyMoney"))
		{
			PlayerStoreData.Instance.Level++;
		}
		//mail for test
		if(GUI.Button(CsGUI.CRect(887, topY, 50, 50), string.Empty, "noneButton")
			|| GUI.Button(CsGUI.CRect(900, topY + 10, 24, 24), string.Empty, "btnBuyMoney"))
		{
		}

		// The && skips drawing the back button entirely while showBack is false.
		if(showBack && GUI.Button(CsGUI.CRect(-5, 0, 120, 83), string.Empty, "btnBack"))
		{
			Application.LoadLevel(playerInfo.lastLevelName);
		}
	}
}
