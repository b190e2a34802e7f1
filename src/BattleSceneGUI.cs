/*
 * Draws the battle-scene HUD with Unity's immediate-mode GUI: a character portrait, health and
 * experience bars, gold and diamond counters with purchase buttons, a pause button, the ammo
 * readout, and a temporary banner for a new wave or a mission tip. Awake finds the player's
 * CharacterStatus and Weapon, the scene manager and the overlay panel, copies skin styles with
 * font sizes scaled by CsGUI.YRate, and precomputes fixed rectangles and the shop showcase. OnGUI
 * recomputes the level, experience and health percentages on every GUI event, then draws the HUD
 * in a fixed order. Outside callers raise the banners, which Update or a coroutine hides again.
 * Buttons pause the game through the scene manager before opening a panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BattleSceneGUI : MonoBehaviour
{
	public CharacterStatus characterStatus;
	public Weapon weapon;
	private BattleSceneManager sceneManager;
	public OverlayPanelGUI panelGUI;
	public GUISkin mySkin;
	public Texture2D characterInfoBg;
	public Texture2D moneyInfoBg;
	public Texture2D gunInfoBg;
	public Texture2D gradeIcon;
	public Texture2D staminaIcon;
	public Texture2D goldIcon;
	public Texture2D DiamondIcon;
	public Texture2D gradeBarBg;
	public Texture2D gradeValueBar;
	public Texture2D gradeValueBarEnd;
	public Texture2D staminaBarBg;
	public Texture2D staminaValueBar;
	public Texture2D staminaValueBarEnd;
	public Texture2D zombieWaveInfoBg;
	public Texture2D zombieWaveOnIcon;
	public Texture2D zombieWaveOffIcon;
	public Texture2D settingPanelBg;
	/// <summary>
	/// Seconds the new-wave banner stays up, counted by Update in timeCounter.
	/// </summary>
	public float waveInfoShowTime;
	public HorizontalSlider musicSlider;
	public HorizontalSlider soundSlider;
	[HideInInspector]
	public HorizontalTouchSlidePanel shopShowCase;
	public Texture2D texShopBg;
	public Texture2D texShopItemBg;
	public Texture2D texShopNextBtn;
	public Texture texTaskPanelBg;
	public Texture texTaskItemBg;
	
	int level;
	/// <summary>
	/// Integer percentages, normally 0 to 100, that set the width of the bar fills in
	/// DrawCharacterStatus.
	/// </summary>
	int expPercentage;
	int hpPercentage;
	float timeCounter = 0;
	bool showWaveInfo = false;
	bool showMissionInfo = false;
	int finishTime;
	int finishDisplayTime;
	int bestTime;
	int displayStar;
	
	MapData mapData;
	Texture2D[] itemIcons;
	Texture2D gunIcon;
	Texture2D characterHeadIcon;

	[HideInInspector]
	public GlobalPlayerInfo playerInfo;

	private GUIStyle levelStyle;
	private GUIStyle lifeStyle;
	private GUIStyle moneyStyle;
	private GUIStyle expStyle;
	private GUIStyle loaderSizeStyle;
	private GUIStyle bulletNumStyle;
	private GUIStyle waveStyle;
	private GUIStyle settingStyle;
	[HideInInspector]
	public GUIStyle labItemNumStyle;
	[HideInInspector]
	public GUIStyle buyItemBtnStyle;
	[HideInInspector]
	public GUIStyle equipItemBtnStyle;
	
	private GUIStyle infoMessageStyle;

	[HideInInspector]
	public TextScript uiText;
	Rect shopBtnRect;
	Rect charHeadIconRect;
	Rect charInfoBgRect;
	Rect lvValueRect;
	Rect lifeBarBgRect;
	Rect lifeIconRect;
	Rect hpValueRect;
	Rect gradeBarBgRect;
	Rect gradeIconRect;
	Rect expValueRect;
	Rect gunIconRect;
	private int totalWaveNum;
	private int currentWaveIndex;
	
	#region Unity Messages

	void Awake()
	{
		// Needs an object tagged "Player" that carries both CharacterStatus and Weapon.
		characterStatus = GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterStatus>();
		weapon = GameObject.FindGameObjectWithTag("Player").GetComponent<Weapon>();
		sceneManager = GameObject.Find("BattleSceneManager").GetComponent<BattleSceneManager>();
		panelGUI = this.GetComponent<OverlayPanelGUI>();
		
		// Portrait and gun icon load only when a GlobalData object exists; otherwise they stay
		// null and the draw methods skip them.
		if (GameObject.Find("GlobalData"))
		{
			playerInfo = GameObject.Find("GlobalData").GetComponent<GlobalPlayerInfo>();
			characterHeadIcon = Resources.Load("Battle/bg_" + PlayerStoreData.Instance.SelectedChar.charName) as Texture2D;
			gunIcon = Resources.Load("Shop/bg_" + StaticGameData.GetWeaponData(PlayerStoreData.Instance.SelectedChar.outfit.currentGunID).modelName) as Texture2D;
		}
		
		// Each style is copied, so scaling its font size below leaves the shared skin unchanged.
		levelStyle = new GUIStyle(mySkin.GetStyle("labLevel"));
		lifeStyle = new GUIStyle(mySkin.GetStyle("labLife"));
		moneyStyle = new GUIStyle(mySkin.GetStyle("labMoney"));
		expStyle = new GUIStyle(mySkin.GetStyle("labExp"));
		loaderSizeStyle = new GUIStyle(mySkin.GetStyle("labLoaderSize"));
		bulletNumStyle = new GUIStyle(mySkin.GetStyle("labBulletNum"));
		waveStyle = new GUIStyle(mySkin.GetStyle("labZombieWave"));
		settingStyle = new GUIStyle(mySkin.GetStyle("labSettingItem"));
		
		buyItemBtnStyle = new GUIStyle(mySkin.GetStyle("btnBuyItem"));
		equipItemBtnStyle = new GUIStyle(mySkin.GetStyle("btnEquipItem"));

		// Font sizes are multiplied by CsGUI.YRate and truncated, e.g. 24 with a rate of 1.5
		// becomes 36.
		levelStyle.fontSize = (int)(levelStyle.fontSize * CsGUI.YRate);
		lifeStyle.fontSize = (int)(lifeStyle.fontSize * CsGUI.YRate);
		moneyStyle.fontSize = (int)(moneyStyle.fontSize * CsGUI.YRate);
		expStyle.fontSize = (int)(expStyle.fontSize * CsGUI.YRate);
		loaderSizeStyle.fontSize = (int)(loaderSizeStyle.fontSize * CsGUI.YRate);
		bulletNumStyle.fontSize = (int)(bulletNumStyle.fontSize * CsGUI.YRate);
		waveStyle.fontSize = (int)(waveStyle.fontSize * CsGUI.YRate);
		settingStyle.fontSize = (int)(settingStyle.fontSize * CsGUI.YRate);
		buyItemBtnStyle.fontSize = (int)(buyItemBtnStyle.fontSize * CsGUI.YRate);
		equipItemBtnStyle.fontSize = (int)(equipItemBtnStyle.fontSize * CsGUI.YRate);

		labItemNumStyle = new GUIStyle();
		labItemNumStyle.font = mySkin.font;
		labItemNumStyle.alignment = TextAnchor.UpperLeft;
		// Unlike the styles above, this size is fixed at 30 and not scaled.
		labItemNumStyle.fontSize = 30;
		labItemNumStyle.fontStyle = FontStyle.Bold;
		labItemNumStyle.normal.textColor = Color.white;
		
		infoMessageStyle = new GUIStyle();
		infoMessageStyle.font = mySkin.font;
		infoMessageStyle.fontSize = (int)CsGUI.CY(30);
		infoMessageStyle.normal.textColor = Color.white;
		infoMessageStyle.alignment = TextAnchor.MiddleCenter;
		infoMessageStyle.fontStyle = FontStyle.Bold;
		infoMessageStyle.richText = true;
		infoMessageStyle.wordWrap = true;
		
		uiText = StaticGameScripts.GetSceneScript("BattleScene");
		
		List<ITouchSlidePanelView> viewList = new List<ITouchSlidePanelView>();
		
		List<ItemData> itemList = StaticGameData.ItemList;
		foreach (ItemData item in itemList)
		{
			BattleShopShowcaseView view = new BattleShopShowcaseView(item);
			view.LoadTexture();
			viewList.Add(view);
		}
		
		shopShowCase = new HorizontalTouchSlidePanel(CsGUI.CRect(60f, 400f, 900f, 240f, UIRelative.AllRelative), viewList, 10, 400);
		
		// Fixed rectangles are computed once here; bar fills whose width depends on a percentage
		// are built on every draw in DrawCharacterStatus.
		shopBtnRect = CsGUI.CRect(433f, 720f, 158f, 48f, UIRelative.AllRelative);
		charHeadIconRect = CsGUI.CRect(14f, 15f, 102f, 78f, UIRelative.AllRelative);
		charInfoBgRect = CsGUI.CRect(0f, 0f, 376f, 104f, UIRelative.AllRelative);
		lvValueRect = CsGUI.CRect(36f, 76f, 70f, 25f, UIRelative.AllRelative);
		lifeBarBgRect = CsGUI.CRect(134f, 24f, 146f, 26f, UIRelative.AllRelative);
		lifeIconRect = CsGUI.CRect(124f, 23f, 33f, 30f, UIRelative.AllRelative);
		hpValueRect = CsGUI.CRect(170f, 26f, 80f, 26f, UIRelative.AllRelative);
		gradeBarBgRect = CsGUI.CRect(136f, 55f, 139f, 17f, UIRelative.AllRelative);
		gradeIconRect = CsGUI.CRect(121f, 51f, 31f, 30f, UIRelative.AllRelative);
		expValueRect = CsGUI.CRect(170f, 55f, 80f, 17f, UIRelative.AllRelative);
		gunIconRect = CsGUI.CRect(880f, 0f, 144f, 104f, UIRelative.AllRelative);
	}
	
	void Update()
	{
		// The timer runs only while the banner shows and is reset on hide, so the next banner gets
		// the full time; a second ShowNewWaveInfo call while the banner is up does not restart the
		// count.
		if (showWaveInfo == true)
		{
			timeCounter += Time.deltaTime;
			if (timeCounter > waveInfoShowTime)
			{
				showWaveInfo = false;
				timeCounter = 0;
			}
		}
	}
	
	void OnGUI()
	{
		GUI.skin = mySkin;
		GUI.depth = 0;
		
		// The mission tip takes precedence over the wave banner; both are drawn before the HUD, so
		// HUD elements are painted over them.
		if (showMissionInfo == true)
		{
			DrawMissionInfo();
		}
		else if (showWaveInfo == true )
		{
			DrawWaveInfo();
		}

		level = PlayerStoreData.Instance.Level;
		// Multiplying before the integer division keeps precision: Exp 250 of a 1000-point level
		// gives 25000 / 1000 = 25.
		expPercentage = PlayerStoreData.Instance.Exp * 100 / StaticGameData.GetLevelExp(level);
		// E.g. 37 of 120 HP gives 3700 / 120 = 30.
		hpPercentage = characterStatus.CurrentHp * 100 / characterStatus.MaxHp;
		
		DrawCharacterInfo();
		DrawCharacterStatus();
		DrawMiddleInfoPanel();
		DrawGunInfo();
		
		if (GUI.Button(shopBtnRect, string.Empty, "btnShop"))
		{
			// The shop opens only with exactly one active touch, so a press made while another
			// finger is down is ignored.
			if (Input.touchCount == 1)
			{
				GuideManager.Instance.OnEnterBattleShop();
				sceneManager.PauseGame(true, 0f);
				panelGUI.ShowPanel(PanelType.Shop);
			}
		}
	}
	
	private void DrawCharacterInfo()
	{
		if (characterHeadIcon)
		{
			GUI.DrawTexture(charHeadIconRect, characterHeadIcon);
		}
		
		GUI.DrawTexture(charInfoBgRect, characterInfoBg);
		GUI.Label(lvValueRect, "LV " + level, levelStyle);
	}
	
	private void DrawCharacterStatus()
	{
		GUI.DrawTexture(lifeBarBgRect, staminaBarBg, ScaleMode.StretchToFill);
		// The fill is 1.4 layout units per percent: 100% gives 140 of the 146-wide background, 30%
		// gives 42, and the 6-wide end cap then starts at 134 + 42 = 176.
		GUI.DrawTexture(CsGUI.CRect(134f, 24f, 1.4f * hpPercentage, 26f, UIRelative.AllRelative), staminaValueBar, ScaleMode.StretchToFill);
		GUI.DrawTexture(CsGUI.CRect(134f + 1.4f * hpPercentage, 24f, 6f, 26f, UIRelative.AllRelative), staminaValueBarEnd);
		GUI.DrawTexture(lifeIconRect, staminaIcon);
		GUI.Label(hpValueRect, characterStatus.CurrentHp.ToString(), lifeStyle);
		
		GUI.DrawTexture(gradeBarBgRect, gradeBarBg, ScaleMode.StretchToFill);
		// Experience uses 1.26 units per percent: at 50% the fill is 63 wide and the end cap
		// starts at 136 + 63 = 199.
		GUI.DrawTexture(CsGUI.CRect(136f, 55f, 1.26f * expPercentage, 17f, UIRelative.AllRelative), gradeValueBar, ScaleMode.StretchToFill);
		GUI.DrawTexture(CsGUI.CRect(136f + 1.26f * expPercentage, 55f, 23f, 17f, UIRelative.AllRelative), gradeValueBarEnd);
		GUI.DrawTexture(gradeIconRect, gradeIcon);
		GUI.Label(expValueRect, expPercentage + "%", expStyle);
	}
	
	private void DrawMiddleInfoPanel()
	{
		GUI.DrawTexture(CsGUI.CRect(350.0f, 0.0f, 213f, 52f, UIRelative.AllRelative), moneyInfoBg);
		GUI.DrawTexture(CsGUI.CRect(328f, 0f, 55f, 58f, UIRelative.AllRelative), goldIcon);
		GUI.Label(CsGUI.CRect(374f, 10f, 165f, 25f, UIRelative.AllRelative), PlayerStoreData.Instance.Gold.ToString(), moneyStyle);
		
		// The small add button always opens the gold purchase; tapping the counter area, an
		// invisible button in "Label" style, works only while the player is alive. Because ||
		// short-circuits, the second button is not evaluated on an event where the first was
		// clicked.
		if (GUI.Button(CsGUI.CRect(542f, 12f, 24f, 24f, UIRelative.AllRelative), string.Empty, "btnAddMoney") ||
			(GUI.Button(CsGUI.CRect(350.0f, 0.0f, 213f, 52f, UIRelative.AllRelative), string.Empty, "Label") && characterStatus.alive == true))
		{
			sceneManager.PauseGame(true, 0f);
			this.GetComponent<MoneyPurchasePanel>().ShowBuyGold();
		}
		
		GUI.DrawTexture(CsGUI.CRect(578f, 0f, 213f, 52f, UIRelative.AllRelative), moneyInfoBg);
		GUI.DrawTexture(CsGUI.CRect(562f, 0f, 55f, 58f, UIRelative.AllRelative), DiamondIcon);
		GUI.Label(CsGUI.CRect(614f, 10f, 160f, 25f, UIRelative.AllRelative), PlayerStoreData.Instance.Diamond.ToString(), moneyStyle);
		
		if (GUI.Button(CsGUI.CRect(774f, 12f, 24f, 24f, UIRelative.AllRelative), string.Empty, "btnAddMoney") ||
			(GUI.Button(CsGUI.CRect(578f, 0f, 213f, 52f, UIRelative.AllRelative), string.Empty, "Label") && characterStatus.alive == true))
		{
			sceneManager.PauseGame(true, 0f);
			this.GetComponent<MoneyPurchasePanel>().ShowBuyDiamond();
		}
		
		// The pause icon is only a label; the hit area is the larger 80×80 invisible multi-touch
		// button around it, and pausing needs a living player.
		GUI.Label(CsGUI.CRect(797f, 0f, 52f, 52f, UIRelative.AllRelative), string.Empty, "btnPause");
		if (CsGUI.MultiTouchButton(CsGUI.CRect(782f, 0f, 80f, 80f, UIRelative.AllRelative), string.Empty, "noneButton"))
		{
			if (characterStatus.alive == true)
			{
				sceneManager.PauseGame(true, 0f);
				panelGUI.ShowPanel(PanelType.Pause);
			}
		}
	}
	
	private void DrawGunInfo()
	{
		if (gunIcon) GUI.DrawTexture(gunIconRect, gunIcon);
		
		// Shows the current rounds and the capacity side by side, e.g. "12" then "/30".
		GUI.Label(CsGUI.CRect(900f, 80f, 80f, 30f, UIRelative.AllRelative), "/" + weapon.LoaderSize.ToString(), loaderSizeStyle);
		GUI.Label(CsGUI.CRect(820f, 80f, 80f, 30f, UIRelative.AllRelative), weapon.CurrentLoaderSize.ToString(), bulletNumStyle);
	}
	
	private void DrawWaveInfo()
	{
		DrawSkullPanel(320f, 390f);
		GUI.Label(CsGUI.CRect(410f, 450f, 230f, 60f, UIRelative.AllRelative), StaticGameScripts.GetSceneScript("BattleScene").GetScript("NewWave"), waveStyle);
	}
	
	private void DrawMissionInfo()
	{
		GUI.DrawTexture(CsGUI.CRect(320f, 390f, 428f, 162f, UIRelative.AllRelative), zombieWaveInfoBg);
		// The tip key is "Tips" followed by the current map ID, e.g. map 3 gives "Tips3".
		GUI.Label(CsGUI.CRect(410f, 455f, 230f, 60f, UIRelative.AllRelative),
				  StaticGameScripts.GetSceneScript("Task").GetScript("Tips" + sceneManager.playerData.currentMapID), infoMessageStyle);
	}
	
	private void DrawSkullPanel(float lx,float ly)
	{
		GUI.DrawTexture(CsGUI.CRect(lx, ly, 428f, 162f, UIRelative.AllRelative), zombieWaveInfoBg);
		if (playerInfo.currentGameMode == GameMode.ZombieMode)
		{
			// Wave icons are 35 units wide and centred on x = 536: 5 waves give a width of 175 and
			// a first icon at 448.5. Icons at an index up to currentWaveIndex are lit, so index 0
			// lights one icon.
			float iconNumWidth = totalWaveNum * 35;
			float iconPosX = 536f - (iconNumWidth * 0.5f);
			for (int i = 0; i < totalWaveNum; i++)
			{
				if (i > currentWaveIndex)
				{
					GUI.DrawTexture(CsGUI.CRect(iconPosX, ly + 139f, 35f, 39f, UIRelative.AllRelative), zombieWaveOffIcon);
				}
				else
				{
					GUI.DrawTexture(CsGUI.CRect(iconPosX, ly + 139f, 35f, 39f, UIRelative.AllRelative), zombieWaveOnIcon);
				}
				iconPosX += 35;
			}
		}
	}
	#endregion
	
	#region Public Functions
	/// <summary>
	/// Each call starts its own two-second coroutine; with overlapping calls, whichever finishes
	/// first hides the tip.
	/// </summary>
	public void ShowMissionTip()
	{
		StartCoroutine(ShowTemporaryTip());
	}
	
	IEnumerator ShowTemporaryTip()
	{
		showMissionInfo = true;
		yield return new WaitForSeconds(2.0f);
		showMissionInfo = false;
	}

	/// <summary>
	/// Stores the wave counts that DrawSkullPanel reads to light the wave icons.
	/// </summary>
	public void ShowNewWaveInfo(int currentWaveIndex, int totalWaveNum)
	{
		showWaveInfo = true;
		this.totalWaveNum = totalWaveNum;
		this.currentWaveIndex = currentWaveIndex;
	}

	/// <summary>
	/// Same formula as OnGUI, which recomputes these on every GUI event, so values set here hold
	/// only until the next draw.
	/// </summary>
	public void OnExpChange()
	{
		level = PlayerStoreData.Instance.Level;
		expPercentage = PlayerStoreData.Instance.Exp * 100 / StaticGameData.GetLevelExp(level);
	}

	public void OnHealthChange()
	{
		hpPercentage = characterStatus.CurrentHp * 100 / characterStatus.MaxHp;
	}
	
	#endregion
}
