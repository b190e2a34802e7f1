/*
 * Shows a modal offer of one discounted weapon or item pack with a 30-second countdown, and
 * handles buying it with gold or diamonds. DecideDiscountItem picks the offer and its discounted
 * price, OnGUI draws the board and routes the buy button to BuyWeapon or BuyItemPack, and the
 * TimeCounting coroutine closes the panel when the time runs out. isPause stops the countdown
 * while a money or purchase board is open and is cleared again by the close messages. Closing, by
 * any route, re-enables sliding in SelectLevelGUI and disables this component, which stops its
 * OnGUI.
 */
using UnityEngine;
using System.Collections;

public class ItemDiscount : MonoBehaviour {
	public Texture2D texBoardBg;
	public Texture2D texCloseIcon;
	public Texture2D texDiscountIcon;
	public Texture2D texGoldIcon;
	public Texture2D texDiamondIcon;
	public Texture2D texMask;
	
	public GUISkin skin;
	
	public bool isPause = false;
	public bool showWeaponDiscount;
	/// <summary>
	/// Chance, from 0 to 1, of showing the weapon when a pack is also on offer.
	/// </summary>
	public float weaponDiscountRate = 0.25f;
	
	/// <summary>
	/// Seconds left on the countdown; TimeCounting ticks it down and OnGUI shows it.
	/// </summary>
	private int leftSecond = 30;
	private string strGunPower;
	private WeaponData discountWeapon;
	private ItemPackData discountItem;

	/// <summary>
	/// Price after the discount, set by DecideDiscountItem for whichever offer is shown and charged
	/// by both buy methods.
	/// </summary>
	private int discountPrice;
	
	private TextScript script;
	
	private GUIStyle wordStyle;
	private GUIStyle buyStyle;

	// Use this for initialization
	void Start () {
		strGunPower = StaticGameScripts.GetSceneScript("Shop").GetScript("GunPower");
		script = StaticGameScripts.GetSceneScript("Global");
		
		wordStyle = new GUIStyle();
		wordStyle.normal.textColor = Color.white;
		wordStyle.font = skin.font;
		wordStyle.wordWrap = true;
		wordStyle.fontStyle = FontStyle.Bold;
		
		buyStyle = new GUIStyle(skin.GetStyle("btnBuyItem"));
		// Font size and top padding of the skin's button style are rescaled through CsGUI.CY so
		// the button text fits at any screen height.
		buyStyle.fontSize = (int)CsGUI.CY(buyStyle.fontSize);
		buyStyle.padding.top = (int)CsGUI.CY(buyStyle.padding.top);

		// The offer is chosen on Start and again on each Show.
		DecideDiscountItem();
	}
	
	void OnGUI()
	{
		// A lower depth draws this GUI above OnGUI code with a higher depth.
		GUI.depth = -9 ;
		GUI.skin = skin;
		
		// The three masks cover the screen except the top strip between x 100 and 650, which stays
		// visible.
		GUI.DrawTexture(CsGUI.CRect(0, 56, 1024, 712, UIRelative.AllRelative), texMask);
		GUI.DrawTexture(CsGUI.CRect(0, 0, 100, 56, UIRelative.AllRelative), texMask);
		GUI.DrawTexture(CsGUI.CRect(650, 0, 374, 56, UIRelative.AllRelative), texMask);
		
		GUI.DrawTexture(CsGUI.CRect(85, 65, 849, 646, UIRelative.AllRelative), texBoardBg);

		// wordStyle is shared by every label and keeps its last size, alignment and color, so each
		// label sets what it needs first; the seconds label and "s" below reuse size 35 from the
		// TimeLeft label.
		wordStyle.fontSize = (int)CsGUI.CY(50);
		wordStyle.alignment = TextAnchor.UpperCenter;
		wordStyle.normal.textColor = Color.green;
		GUI.Label(CsGUI.CRect(370, 82, 280, 60, UIRelative.AllRelative), script.GetScript("Discount"), wordStyle);
		
		wordStyle.fontSize = (int)CsGUI.CY(35);
		wordStyle.alignment = TextAnchor.UpperLeft;
		wordStyle.normal.textColor = Color.white;
		GUI.Label(CsGUI.CRect(140, 180, 200, 40, UIRelative.AllRelative), script.GetScript("TimeLeft"), wordStyle);
		
		wordStyle.normal.textColor = Color.red;
		wordStyle.alignment = TextAnchor.UpperCenter;
		GUI.Label(CsGUI.CRect(140, 220, 50, 40, UIRelative.AllRelative), leftSecond.ToString(), wordStyle);
		wordStyle.normal.textColor = Color.white;
		wordStyle.alignment = TextAnchor.UpperLeft;
		GUI.Label(CsGUI.CRect(190, 220, 50, 40, UIRelative.AllRelative), "s", wordStyle);
		
		if (GUI.Button(CsGUI.CRect(835, 82, 85, 85, UIRelative.AllRelative), string.Empty, "btnOptions"))
		{
			ClosePanel();
			GuideManager.Instance.OnEnterSelectLevelScene();
		}
		GUI.DrawTexture(CsGUI.CRect(852, 100, 52, 52, UIRelative.AllRelative), texCloseIcon);
		
		if (GUI.Button(CsGUI.CRect(367, 578, 200, 50, UIRelative.AllRelative), script.GetScript("Buy"), buyStyle))
		{
			if (showWeaponDiscount)
				BuyWeapon(discountWeapon);
			else
				BuyItemPack(discountItem);
		}
		
		GUI.DrawTexture(CsGUI.CRect(665, 475, 75, 65, UIRelative.AllRelative), texDiscountIcon);
		
		if (showWeaponDiscount)
			DrawDiscountWeapon();
		else
			DrawDiscountItem();
		
		// These invisible buttons cover the same areas as the masks and come after the real
		// buttons, so those still get their clicks first while any other click in these areas is
		// used up here instead of reaching GUI behind the board.
		GUI.Button(CsGUI.CRect(0, 56, 1024, 712, UIRelative.AllRelative), string.Empty, "Label");
		GUI.Button(CsGUI.CRect(0, 0, 100, 56, UIRelative.AllRelative), string.Empty, "Label");
		GUI.Button(CsGUI.CRect(650, 0, 374, 56, UIRelative.AllRelative), string.Empty, "Label");
	}
	
	public void Show()
	{
		// Zeroes the player's playTimeInSec in GlobalData before the offer is shown.
		GameObject.Find("GlobalData").GetComponent<GlobalPlayerInfo>().playTimeInSec = 0;
		// Started by name so that StopCoroutine("TimeCounting") in ClosePanel can stop it.
		StartCoroutine("TimeCounting");		
		enabled = true;
		// If no offer is found, DecideDiscountItem calls ClosePanel, which undoes the enable and
		// the coroutine start above.
		DecideDiscountItem();
		isPause = false;
		leftSecond = 30;
	}
	
	void DrawDiscountWeapon()
	{
		// The board image is loaded by path from Resources, "Shop/bg_" plus the model name, on
		// every OnGUI call.
		GUI.DrawTexture(CsGUI.CRect(260, 230, 400, 288, UIRelative.AllRelative), Resources.Load("Shop/bg_" + discountWeapon.modelName) as Texture2D);
		wordStyle.fontSize = (int)CsGUI.CY(35);
		wordStyle.alignment = TextAnchor.MiddleCenter;
		wordStyle.normal.textColor = Color.white;
		GUI.Label(CsGUI.CRect(260, 490, 400, 80, UIRelative.AllRelative), discountWeapon.WeaponName, wordStyle);
		
		wordStyle.normal.textColor = Color.red;
		wordStyle.fontSize = (int)CsGUI.CY(45);
		wordStyle.alignment = TextAnchor.MiddleCenter;
		GUI.Label(CsGUI.CRect(660, 220, 160, 50, UIRelative.AllRelative), strGunPower, wordStyle);
		
		wordStyle.normal.textColor = Color.green;
		wordStyle.fontSize = (int)CsGUI.CY(60);
		wordStyle.alignment = TextAnchor.MiddleCenter;
		GUI.Label(CsGUI.CRect(615, 280, 250, 60, UIRelative.AllRelative), "+" + discountWeapon.power[0], wordStyle);

		// Icon is diamond when payType is 1 and gold otherwise; the original price is shown in
		// red, the percent off in green and the discounted price in white.
		GUI.DrawTexture(CsGUI.CRect(670, 430 - 15, 66, 66, UIRelative.AllRelative), (discountWeapon.payType == 1) ? texDiamondIcon : texGoldIcon);
		wordStyle.fontSize = (int)CsGUI.CY(50);
		wordStyle.alignment = TextAnchor.MiddleLeft;
		wordStyle.normal.textColor = Color.red;
		GUI.Label(CsGUI.CRect(740, 430 - 15, 200, 60, UIRelative.AllRelative), discountWeapon.Price.ToString(), wordStyle);
		wordStyle.normal.textColor = Color.green;
		GUI.Label(CsGUI.CRect(740, 480, 200, 60, UIRelative.AllRelative), "-" + discountWeapon.discount + "%", wordStyle);
		GUI.DrawTexture(CsGUI.CRect(670, 545, 66, 66, UIRelative.AllRelative), (discountWeapon.payType == 1) ? texDiamondIcon : texGoldIcon);
		wordStyle.normal.textColor = Color.white;
		GUI.Label(CsGUI.CRect(740, 545, 200, 60, UIRelative.AllRelative), discountPrice.ToString(), wordStyle);
	}
	
	void BuyWeapon(WeaponData weaponData)
	{
		PlayerStoreData store = PlayerStoreData.Instance;
		// A weapon that is already owned closes the panel without charging.
		if (store.HasGun(weaponData.id))
		{
			ClosePanel();
			return;
		}
		// payType 0 charges gold and any other value charges diamonds.
		if (weaponData.payType == 0)
		{
			if (store.Gold >= discountPrice)
			{
				store.Gold -= discountPrice;
				PlayerStoreData.Instance.BuyGun(weaponData.id);
				Counter.OnGetWeapon();
				
				ClosePanel();
			} else {
				// When funds are short the countdown pauses and the panel stays open; the message
				// argument is true for gold and false for diamonds.
				isPause = true;
				SendMessage("ShowNotEnoughMoneyBroad", true);
			}
		} else {
			if (store.Diamond >= discountPrice)
			{
				store.Diamond -= discountPrice;
				PlayerStoreData.Instance.BuyGun(weaponData.id);
				Counter.OnGetWeapon();
				
				ClosePanel();
			} else {
				isPause = true;
				SendMessage("ShowNotEnoughMoneyBroad", false);
			}
		}
	}
	
	void DrawDiscountItem()
	{
		GUI.DrawTexture(CsGUI.CRect(260, 230, 400, 288, UIRelative.AllRelative), Resources.Load("Item/bg_" + discountItem.ItemID) as Texture2D);
		wordStyle.fontSize = (int)CsGUI.CY(35);
		wordStyle.alignment = TextAnchor.MiddleCenter;
		wordStyle.normal.textColor = Color.white;
		GUI.Label(CsGUI.CRect(260, 490, 400, 80, UIRelative.AllRelative), discountItem.ItemName, wordStyle);
		
		wordStyle.fontSize = (int)CsGUI.CY(40);
		wordStyle.normal.textColor = Color.white;
		wordStyle.alignment = TextAnchor.UpperLeft;
		GUI.Label(CsGUI.CRect(670, 180, 200, 50, UIRelative.AllRelative), script.GetScript("Contains"), wordStyle);
		
		wordStyle.fontSize = (int)CsGUI.CY(25);
		wordStyle.normal.textColor = Color.green;
		// The description inherits the UpperLeft alignment set for the "Contains" label and wraps
		// inside a 400-unit-tall box.
		GUI.Label(CsGUI.CRect(670, 235, 200, 400, UIRelative.AllRelative), discountItem.Describe, wordStyle);
		
		GUI.DrawTexture(CsGUI.CRect(670, 430 - 15, 66, 66, UIRelative.AllRelative), (discountItem.BuyType == 1) ? texDiamondIcon : texGoldIcon);
		wordStyle.fontSize = (int)CsGUI.CY(50);
		wordStyle.alignment = TextAnchor.MiddleLeft;
		wordStyle.normal.textColor = Color.red;
		GUI.Label(CsGUI.CRect(740, 430 - 15, 200, 60, UIRelative.AllRelative), discountItem.Price.ToString(), wordStyle);
		wordStyle.normal.textColor = Color.green;
		GUI.Label(CsGUI.CRect(740, 480, 200, 60, UIRelative.AllRelative), "-" + discountItem.discountRate + "%", wordStyle);
		
		GUI.DrawTexture(CsGUI.CRect(670, 545, 66, 66, UIRelative.AllRelative), (discountItem.BuyType == 1) ? texDiamondIcon : texGoldIcon);
		wordStyle.normal.textColor = Color.white;
		GUI.Label(CsGUI.CRect(740, 545, 200, 60, UIRelative.AllRelative), discountPrice.ToString(), wordStyle);
	}
	
	/// <summary>
	/// BuyType 0 charges gold, any other value charges diamonds, and a short balance pauses the
	/// countdown as in BuyWeapon.
	/// </summary>
	void BuyItemPack(ItemPackData packData)
	{
		PlayerStoreData store = PlayerStoreData.Instance;
		if (packData.BuyType == 0)
		{
			if (store.Gold >= discountPrice)
			{
				store.Gold -= discountPrice;
				StoreItem(packData);			
				ClosePanel();
			} else {
				isPause = true;
				SendMessage("ShowNotEnoughMoneyBroad", true);
			}
		} else {
			if (store.Diamond >= discountPrice)
			{
				store.Diamond -= discountPrice;
				StoreItem(packData);				
				ClosePanel();
			} else {
				isPause = true;
				SendMessage("ShowNotEnoughMoneyBroad", false);
			}
		}
	}
	
	void StoreItem(ItemPackData packData)
	{
		foreach (PackElement element in packData.elements)
		{			
			// Elements with an ID above 2000 are stored as items with their count, the rest as
			// guns; for example 2001 goes to BuyItem and 2000 to BuyGun.
			if (element.elemID > 2000)
			{
				PlayerStoreData.Instance.BuyItem(element.elemID, element.num);				
			} else {
				PlayerStoreData.Instance.BuyGun(element.elemID);
			}			
		}
	}
	
	/// <summary>
	/// A weapon qualifies if it is discounted, its base power beats the current gun's power at its
	/// owned grade, it is not owned and the player level meets its lock; only the first match in
	/// the character's shop list is kept.
	/// </summary>
	void DecideDiscountItem()
	{
		discountWeapon = null;
		GlobalPlayerInfo globalData = GameObject.Find("GlobalData").GetComponent<GlobalPlayerInfo>();
		CharacterShopData characterData = StaticGameData.ShopWeapons[globalData.SelectedCharID];
		WeaponData curWeapon = StaticGameData.GetWeaponData(PlayerStoreData.Instance.SelectedChar.outfit.currentGunID);
		int curWeaponPower = curWeapon.power[PlayerStoreData.Instance.GetGun(PlayerStoreData.Instance.SelectedChar.outfit.currentGunID).grade];
		foreach (int gunId in characterData.weapons)
		{
			WeaponData gunData = StaticGameData.GetWeaponData(gunId);			
			if (gunData.discount > 0 && gunData.power[0] > curWeaponPower
				&& !PlayerStoreData.Instance.HasGun(gunId) && PlayerStoreData.Instance.Level >= gunData.LevelLock)
			{
				discountWeapon = gunData;
				break;
			}
		}
		
		var packList = StaticGameData.ItemPackList;
		var newPackList = new System.Collections.Generic.List<ItemPackData>();
		foreach (ItemPackData pack in packList)
		{
			// Packs qualify if discounted and unlocked at the player's level.
			if (pack.discountRate > 0 && pack.levelLock <= PlayerStoreData.Instance.Level)
				newPackList.Add(pack);
		}
		
		// The weapon is shown when it exists and either no pack qualifies or the random roll falls
		// under weaponDiscountRate.
		if (discountWeapon != null && (newPackList.Count == 0 || Random.value < weaponDiscountRate))
		{
			// Example: Price 1000 with discount 30 gives 1000 * 70 / 100 = 700 after truncation to
			// int.
			discountPrice = (int)(discountWeapon.Price * (100 - discountWeapon.discount) / 100.0f);
			showWeaponDiscount = true;
		}
		else
		{
			showWeaponDiscount = false;
			if (newPackList.Count == 0)
			{
				ClosePanel();
				return;
			}
			// One qualifying pack is picked at random; Random.Range with int bounds excludes the
			// upper bound.
			discountItem = newPackList[Random.Range(0, newPackList.Count)];
			discountPrice = (int)(discountItem.Price * (100 - discountItem.discountRate) / 100.0f);
		}
	}
	
	private IEnumerator TimeCounting()
	{
		// Ticks once per second, skipping ticks while paused, so paused time does not count.
		leftSecond = 30;
		while (leftSecond > 0)
		{
			yield return new WaitForSeconds(1.0f);
			if (!isPause)
				leftSecond--;
		}
		// Timing out does the same as ClosePanel, except the coroutine ends by itself.
		GetComponent<SelectLevelGUI>().CanSlide(true);
		enabled = false;
	}
	
	private void ClosePanel()
	{
		StopCoroutine("TimeCounting");
		GetComponent<SelectLevelGUI>().CanSlide(true);
		enabled = false;
	}
	
	/// <summary>
	/// Each of these handlers acts only while the panel is enabled: the first two pause the
	/// countdown, the last two resume it.
	/// </summary>
	private void OnBuyGold() {
		if (enabled)
			isPause = true;
	}
	
	private void OnBuyDiamond() {
		if (enabled)
			isPause = true;
	}
	
	private void OnPurchasePanelClose() {
		if (enabled)
			isPause = false;
	}
	
	private void OnInfoBoardBack(Board id) {
		if (enabled)
			isPause = false;
	}
}
