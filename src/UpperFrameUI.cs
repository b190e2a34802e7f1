/*
 * Draws a menu screen's top frame on each OnGUI: back, settings, achievement, lucky-wheel and
 * daily sign buttons, gold and diamond counters with buy buttons, and a level and experience bar.
 * Start builds copies of the skin's styles, decides whether signing is still open today, and
 * subscribes to the store's gold and diamond change events, which OnDestroy removes again. Several
 * buttons pass work to other components on the same GameObject through GetComponent or
 * SendMessage. OnShowPanel and OnPanelClose toggle a full-screen blocker so the frame ignores
 * clicks while a panel is open.
 */
using UnityEngine;

public class UpperFrameUI : MonoBehaviour
{
	public GUISkin mySkin;

	public Texture2D frameBg;

	public Texture2D backIcon;

	public Texture2D settingIcon;

	public Texture2D signIcon;

	public Texture2D signIcon2;

	public Texture2D trophyIcon;

	public Texture2D gambleIcon;

	public Texture2D goldIcon;

	public Texture2D diamondIcon;

	public Texture2D gradeIcon;

	public Texture2D expBar;

	public Texture2D expBarEnd;

	public AudioClip adiBack;

	private GUIStyle optionStyle;

	private GUIStyle numberBgStyle;

	private GUIStyle levelNumStyle;

	private GUIStyle gradeNumStyle;

	private Texture texSign;

	/// <summary>
	/// Whether the sign button is clickable; cleared in Start when a sign already happened today,
	/// and after the button is pressed.
	/// </summary>
	private bool bSignEnable = true;

	private float lastSignTexTime;

	private float signTexInterval = 0.6f;

	private bool isButtonActive = true;

	/// <summary>
	/// Cached copies of the store's gold and diamond, updated through the change events rather than
	/// read on each OnGUI.
	/// </summary>
	private int gold;

	private int diamond;

	private void Start()
	{
		// Styles are copied with new GUIStyle so the padding and font changes below don't alter
		// the skin's shared styles.
		optionStyle = new GUIStyle(mySkin.GetStyle("btnOption"));
		optionStyle.padding.top = (int)CsGUI.CY(optionStyle.padding.top);
		optionStyle.padding.bottom = (int)CsGUI.CY(optionStyle.padding.bottom);
		numberBgStyle = new GUIStyle(mySkin.GetStyle("labNumber"));
		numberBgStyle.fontSize = (int)CsGUI.CY(35f);
		gradeNumStyle = new GUIStyle();
		gradeNumStyle.font = mySkin.font;
		gradeNumStyle.fontSize = (int)CsGUI.CY(35f);
		gradeNumStyle.fontStyle = FontStyle.Bold;
		gradeNumStyle.padding.top = (int)CsGUI.CY(numberBgStyle.padding.top);
		gradeNumStyle.padding.right = (int)CsGUI.CY(numberBgStyle.padding.right);
		gradeNumStyle.normal.textColor = Color.white;
		levelNumStyle = new GUIStyle(mySkin.GetStyle("labLevelNum"));
		levelNumStyle.fontSize = (int)CsGUI.CY(levelNumStyle.fontSize);
		// Today is the fetched time shifted back three hours, so the sign day turns over at 03:00
		// on that clock; a stored sign time with the same day of year closes signing.
		System.DateTime dateTime = NetTime.NTPTimeClient.GetInternetTime().AddHours(-3.0);
		if (PlayerStoreData.Instance.lastSignTime != string.Empty)
		{
			System.DateTime dateTime2 = System.DateTime.Parse(PlayerStoreData.Instance.lastSignTime);
			if (dateTime2.DayOfYear == dateTime.DayOfYear)
			{
				bSignEnable = false;
			}
		}
		texSign = signIcon;
		lastSignTexTime = Time.time;
		gold = PlayerStoreData.Instance.Gold;
		diamond = PlayerStoreData.Instance.Diamond;
		// The subscriptions keep the counters current; OnDestroy must remove both handlers so the
		// store stops calling into a destroyed component.
		PlayerStoreData.Instance.onDiamondChanged += SetDiamond;
		PlayerStoreData.Instance.onGoldChanged += SetGold;
	}

	private void OnDestroy()
	{
		PlayerStoreData.Instance.onDiamondChanged -= SetDiamond;
		PlayerStoreData.Instance.onGoldChanged -= SetGold;
	}

	private void SetGold(int value)
	{
		gold = value;
	}

	private void SetDiamond(int value)
	{
		diamond = value;
	}

	private void OnGUI()
	{
		GUI.skin = mySkin;
		// Depth -1 draws this frame above OnGUI scripts that have a greater depth.
		GUI.depth = -1;
		if (!isButtonActive)
		{
			// Drawn before every other control, this empty full-screen button takes any click
			// first, so none of the frame's buttons respond while a panel is shown.
			GUI.Button(new Rect(0f, 0f, Screen.width, Screen.height), string.Empty, "Label");
		}
		GUI.DrawTexture(new Rect(0f, 0f, Screen.width, CsGUI.CY(652f)), frameBg);
		if (GUI.Button(CsGUI.CRect(5f, 5f, 97f, 97f, UIRelative.AllRelative), string.Empty, optionStyle))
		{
			GetComponent<SoundFXController>().PlayOneShot(adiBack, 0);
			// SendMessage without options requires a Back receiver on this GameObject and logs an
			// error if none exists.
			SendMessage("Back");
		}
		GUI.DrawTexture(CsGUI.CRect(25f, 29f, 56f, 49f, UIRelative.AllRelative), backIcon);
		if (GUI.Button(CsGUI.CRect(922f, 5f, 97f, 97f, UIRelative.AllRelative), string.Empty, optionStyle))
		{
			GetComponent<SettingPanel>().Popup(CsGUI.CRect(263f, 150f, 495f, 394f, UIRelative.AllRelative));
		}
		GUI.DrawTexture(CsGUI.CRect(945f, 28f, 51f, 52f, UIRelative.AllRelative), settingIcon);
		// GUI.enabled greys out only the sign button and icon and is reset to true right after, so
		// later controls stay usable; a press keeps the button disabled until the next Start.
		GUI.enabled = bSignEnable;
		if (GUI.Button(CsGUI.CRect(922f, 305f, 97f, 97f, UIRelative.AllRelative), string.Empty, optionStyle))
		{
			GetComponent<MenuLayoutPanel>().ShowPanel(MenuPanelID.Sign);
			bSignEnable = false;
		}
		GUI.DrawTexture(CsGUI.CRect(942f, 328f, 56f, 53f, UIRelative.AllRelative), texSign);
		GUI.enabled = true;
		if (GUI.Button(CsGUI.CRect(922f, 105f, 97f, 97f, UIRelative.AllRelative), string.Empty, optionStyle))
		{
			GetComponent<MenuLayoutPanel>().ShowPanel(MenuPanelID.Achieve);
		}
		GUI.DrawTexture(CsGUI.CRect(943f, 130f, 56f, 52f, UIRelative.AllRelative), trophyIcon);
		if (GUI.Button(CsGUI.CRect(922f, 205f, 97f, 97f, UIRelative.AllRelative), string.Empty, optionStyle))
		{
			// Stores "SelectLevel" as lastLevelName before the LuckyWheel scene loads.
			GlobalPlayerInfo.Instance.lastLevelName = "SelectLevel";
			Application.LoadLevel("LuckyWheel");
		}
		GUI.DrawTexture(CsGUI.CRect(942f, 228f, 56f, 53f, UIRelative.AllRelative), gambleIcon);
		// N0 adds group separators and no decimals, e.g. 1234567 shows as 1,234,567 under an
		// English culture.
		GUI.Label(CsGUI.CRect(125f, 3f, 213f, 52f, UIRelative.AllRelative), gold.ToString("N0"), numberBgStyle);
		GUI.DrawTexture(CsGUI.CRect(100f, 0f, 55f, 58f, UIRelative.AllRelative), goldIcon);
		GUI.Label(CsGUI.CRect(410f, 3f, 213f, 52f, UIRelative.AllRelative), diamond.ToString("N0"), numberBgStyle);
		GUI.DrawTexture(CsGUI.CRect(380f, 0f, 61f, 59f, UIRelative.AllRelative), diamondIcon);
		GUI.Label(CsGUI.CRect(690f, 3f, 213f, 52f, UIRelative.AllRelative), string.Empty, numberBgStyle);
		// Level 60 shows a full bar and "Max"; otherwise the rate is Exp over the level's
		// requirement: 300 of 1200 gives 0.25, a bar 47.75 wide with its end cap at x 747.75, and
		// "25%", with the percent truncated.
		float expRate = ((PlayerStoreData.Instance.Level == 60) ? 1f : ((float)PlayerStoreData.Instance.Exp / (float)StaticGameData.GetLevelExp(PlayerStoreData.Instance.Level)));
		float barWidth = 191f * expRate;
		GUI.DrawTexture(CsGUI.CRect(700f, 4f, barWidth, 40f, UIRelative.AllRelative), expBar, ScaleMode.StretchToFill);
		GUI.DrawTexture(CsGUI.CRect(700f + barWidth, 4f, 6f, 40f, UIRelative.AllRelative), expBarEnd);
		GUI.DrawTexture(CsGUI.CRect(670f, 0f, 58f, 56f, UIRelative.AllRelative), gradeIcon);
		GUI.Label(CsGUI.CRect(688f, 17f, 20f, 15f, UIRelative.AllRelative), PlayerStoreData.Instance.Level.ToString(), levelNumStyle);
		GUI.Label(CsGUI.CRect(770f, 3f, 50f, 52f, UIRelative.AllRelative), (PlayerStoreData.Instance.Level == 60) ? "Max" : ((int)(expRate * 100f) + "%"), gradeNumStyle);
		// Either the small buy button or an invisible button over the gold counter sends
		// OnBuyGold; DontRequireReceiver keeps a missing handler silent.
		if (GUI.Button(CsGUI.CRect(323f, 12f, 24f, 24f, UIRelative.AllRelative), string.Empty, "btnBuy") || GUI.Button(CsGUI.CRect(125f, 3f, 213f, 52f, UIRelative.AllRelative), string.Empty, "Label"))
		{
			SendMessage("OnBuyGold", SendMessageOptions.DontRequireReceiver);
		}
		// The same pair for diamonds, sending OnBuyDiamond.
		if (GUI.Button(CsGUI.CRect(603f, 12f, 24f, 24f, UIRelative.AllRelative), string.Empty, "btnBuy") || GUI.Button(CsGUI.CRect(410f, 3f, 213f, 52f, UIRelative.AllRelative), string.Empty, "Label"))
		{
			SendMessage("OnBuyDiamond", SendMessageOptions.DontRequireReceiver);
		}
		if (GUI.Button(CsGUI.CRect(690f, 3f, 213f, 52f, UIRelative.AllRelative), string.Empty, "Label"))
		{
		}
	}

	private void OnShowPanel()
	{
		isButtonActive = false;
	}

	private void OnPanelClose()
	{
		isButtonActive = true;
	}
}
