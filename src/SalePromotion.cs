/*
 * Offers the player either an unowned, stronger weapon or a random on-sale item on a promotion
 * board, before a battle or after a failed one. BeforeBattleSell and FailedBattleSell load their
 * own caption strings, run DecidePromoteItem, then pass CommonInfoBroad a board ID, a drawing
 * callback and two button captions. The callbacks draw from the chosen forSaleWeapon or
 * forSaleItem and the cached strings, sharing one GUIStyle. OnInfoBoardYes and OnInfoBoardBack
 * take the board ID and either open the shop on the offer or return to battle.
 */
using UnityEngine;
using System.Collections.Generic;

public class SalePromotion : MonoBehaviour
{
	public Font font;
	public Texture2D texGoldIcon;
	public Texture2D texDiamondIcon;
	/// <summary>
	/// Compared with Random.value, which spans 0 to 1 inclusive, so 0.75 offers a qualifying weapon
	/// roughly three times in four and 1 offers it every time.
	/// </summary>
	public float promoteWeaponRate = 0.75f;
	/// <summary>
	/// Shared by every label in both callbacks, so each label sets colour, size and alignment first
	/// instead of inheriting what the previous label left.
	/// </summary>
	private GUIStyle labelStyle;
	//what to show
	private string strTryThis;
	private string strStart;
	private string strBuy;
	private string strGunPower;
	private string strItemName;
	private string strItemDescribe;
	//sale item
	private WeaponData forSaleWeapon;
	private ItemData forSaleItem;
	
	void Awake()
	{
		labelStyle = new GUIStyle();
		labelStyle.normal.textColor = Color.white;
		labelStyle.font = font;
		labelStyle.fontStyle = FontStyle.Bold;
		//CsGUI dependency
		strGunPower = StaticGameScripts.GetSceneScript("Shop").GetScript("GunPower");
		strBuy = StaticGameScripts.GetSceneScript("Global").GetScript("Buy");
	}

	public void BeforeBattleSell()
	{
		//CsGUI dependency
		strStart = StaticGameScripts.GetSceneScript("Global").GetScript("Start");
		strTryThis = StaticGameScripts.GetSceneScript("Global").GetScript("TryThis");
		
		DecidePromoteItem();
		// forSaleWeapon stays null when no weapon qualifies, and the item board is used regardless
		// of the roll.
		if(forSaleWeapon != null && Random.value <= promoteWeaponRate)
		{
			GetComponent<CommonInfoBroad>().ShowPromoteBroad(Board.WEAPON_PROMOTION, new CommonInfoBroad.ShowInfoFunc(ShowWeaponPromotion), strBuy, strStart);
		}
		else//sell an item
		{
			//CsGUI dependency
			strItemDescribe = StaticGameScripts.GetSceneScript("ItemDescribe").GetScript("Des" + forSaleItem.ItemID);
			// Keys are built from the item ID, so ID 3 gives "Des3" and "Name3"; the weapon branch
			// needs no lookup because WeaponData carries its own name and description.
			strItemName = StaticGameScripts.GetSceneScript("ItemDescribe").GetScript("Name" + forSaleItem.ItemID);
			GetComponent<CommonInfoBroad>().ShowPromoteBroad(Board.ITEM_PROMOTION, new CommonInfoBroad.ShowInfoFunc(ShowItemPromotion), strBuy, strStart);
		}
	}
	
	public void FailedBattleSell()
	{
		//CsGUI dependency
		strStart = StaticGameScripts.GetSceneScript("Global").GetScript("GiveUp");
		strTryThis = StaticGameScripts.GetSceneScript("Global").GetScript("HaveTrouble");

		DecidePromoteItem();
		if(forSaleWeapon != null && Random.value <= promoteWeaponRate)
		{
			// Same selection as BeforeBattleSell, but with the FAIL board IDs and the give-up
			// texts.
			GetComponent<CommonInfoBroad>().ShowPromoteBroad(Board.WEAPON_PROMOTION_FAIL, new CommonInfoBroad.ShowInfoFunc(ShowWeaponPromotion), strBuy, strStart);
		}
		else
		{
			//CsGUI dependency
			strItemDescribe = StaticGameScripts.GetSceneScript("ItemDescribe").GetScript("Des" + forSaleItem.ItemID);
			strItemName = StaticGameScripts.GetSceneScript("ItemDescribe").GetScript("Name" + forSaleItem.ItemID);
			GetComponent<CommonInfoBroad>().ShowPromoteBroad(Board.ITEM_PROMOTION_FAIL, new CommonInfoBroad.ShowInfoFunc(ShowItemPromotion), strBuy, strStart);
		}
	}
	
	private void ShowWeaponPromotion()
	{
		// Loaded by model name on each call and stretched into a fixed 330 by 238 rect, whereas
		// the item background keeps its texture size.
		Texture2D texRoleBG = Resources.Load("Shop/bg_" + forSaleWeapon.modelName) as Texture2D;
		//CsGUI dependency:bg_wuqimiao
		GUI.DrawTexture(CsGUI.CRect(160, 190, 330, 238), texRoleBG);
		if(forSaleWeapon.payType == 1)//钻石购买
		{
			GUI.DrawTexture(CsGUI.CRect(155, 350, texDiamondIcon.width, texDiamondIcon.height), texDiamondIcon);
		}
		else
		{
			GUI.DrawTexture(CsGUI.CRect(155, 350, texGoldIcon.width, texGoldIcon.height), texGoldIcon);
		}
		labelStyle.fontSize = (int)CsGUI.CY(35);
		labelStyle.normal.textColor = Color.white;
		labelStyle.alignment = TextAnchor.MiddleLeft;
		//CsGUI dependency:zuanshi
		GUI.Label(CsGUI.CRect(210, 355, 150, 40), forSaleWeapon.Price.ToString(), labelStyle);
		//CsGUI dependency
		labelStyle.normal.textColor = Color.red;
		labelStyle.fontSize = (int)CsGUI.CY(45);
		labelStyle.alignment = TextAnchor.MiddleCenter;
		GUI.Label(CsGUI.CRect(660, 230, 160, 50), strGunPower, labelStyle);
		//weapon power advance
		labelStyle.normal.textColor = Color.green;
		labelStyle.fontSize = (int)CsGUI.CY(60);
		labelStyle.alignment = TextAnchor.MiddleCenter;
		//CsGUI dependency
		GUI.Label(CsGUI.CRect(615, 290, 250, 60), "+" + forSaleWeapon.power[0], labelStyle);
		labelStyle.normal.textColor = Color.white;
		labelStyle.fontSize = (int)CsGUI.CY(35);
		GUI.Label(CsGUI.CRect(350, 390, 324, 40), forSaleWeapon.WeaponName, labelStyle);

		labelStyle.normal.textColor = Color.white;
		labelStyle.fontSize = (int)CsGUI.CY(25);
		labelStyle.alignment = TextAnchor.UpperCenter;
		//CsGUI dependency:name, describe	 
		GUI.Label(CsGUI.CRect(250, 430, 524, 50), forSaleWeapon.WeaponDescribe, labelStyle);
		//try this label
		labelStyle.normal.textColor = Color.red;
		labelStyle.fontSize = (int)CsGUI.CY(80);
		labelStyle.alignment = TextAnchor.MiddleCenter;
		// The headline rotates 15 degrees about the centre of its own rect (468 + 450/2 = 693, 95
		// + 100/2 = 145); restoring the saved matrix keeps later drawing this frame unrotated.
		Matrix4x4 matrixBackup = GUI.matrix;
		GUIUtility.RotateAroundPivot(-15, new Vector2(CsGUI.CX(693), CsGUI.CY(145)));
		//CsGUI dependency
		GUI.Label(CsGUI.CRect(468, 95, 450, 100), strTryThis, labelStyle);
		GUI.matrix = matrixBackup;
	}
	
	private void ShowItemPromotion()
	{
		Texture2D texRoleBG = Resources.Load("Item/bg_" + forSaleItem.ItemID) as Texture2D;
		//CsGUI dependency:bg_wuqimiao
		GUI.DrawTexture(CsGUI.CRect(220, 230, texRoleBG.width, texRoleBG.height), texRoleBG);
		if(forSaleItem.BuyType == 1)//钻石购买
		{
			GUI.DrawTexture(CsGUI.CRect(220, 380, texDiamondIcon.width, texDiamondIcon.height), texDiamondIcon);
		}
		else
		{
			GUI.DrawTexture(CsGUI.CRect(220, 380, texGoldIcon.width, texGoldIcon.height), texGoldIcon);
		}
		labelStyle.fontSize = (int)CsGUI.CY(35);
		labelStyle.normal.textColor = Color.white;
		labelStyle.alignment = TextAnchor.MiddleLeft;
		//CsGUI dependency:zuanshi
		GUI.Label(CsGUI.CRect(280, 385, 150, 40), forSaleItem.Price.ToString(), labelStyle);
		labelStyle.normal.textColor = Color.white;
		labelStyle.fontSize = (int)CsGUI.CY(35);
		labelStyle.alignment = TextAnchor.UpperCenter;
		//CsGUI dependency
		GUI.Label(CsGUI.CRect(500, 250, 324, 40), strItemName, labelStyle);
		
		labelStyle.normal.textColor = Color.white;
		labelStyle.fontSize = (int)CsGUI.CY(25);
		// wordWrap is never reset, so it stays on for the shared style, weapon labels included,
		// once an item board has been drawn.
		labelStyle.wordWrap = true;
		labelStyle.alignment = TextAnchor.UpperCenter;
		//CsGUI dependency:name, describe
		GUI.Label(CsGUI.CRect(500, 300, 324, 100), strItemDescribe, labelStyle);
		//try this label
		labelStyle.normal.textColor = Color.red;
		labelStyle.fontSize = (int)CsGUI.CY(80);
		labelStyle.alignment = TextAnchor.MiddleCenter;
		Matrix4x4 matrixBackup = GUI.matrix;
		GUIUtility.RotateAroundPivot(-15, new Vector2(CsGUI.CX(693), CsGUI.CY(145)));
		//CsGUI dependency
		GUI.Label(CsGUI.CRect(468, 95, 450, 100), strTryThis, labelStyle);
		GUI.matrix = matrixBackup;
	}
	
	private void OnInfoBoardYes(Board boardID)
	{
		// Both weapon boards, failed one included, lead to the shop; this path loads Shop
		// synchronously while the item path uses SelectLevelGUI's async loader.
		if(boardID == Board.WEAPON_PROMOTION || boardID == Board.WEAPON_PROMOTION_FAIL)
		{
			//go to shoppingView
			GlobalPlayerInfo playerInfo = GameObject.Find("GlobalData").GetComponent<GlobalPlayerInfo>();
			playerInfo.lastLevelName = "SelectLevel";
			playerInfo.shopSceneInfo.defaultCategory = ShopCategory.Weapon;
			playerInfo.shopSceneInfo.defaultItemID = forSaleWeapon.id;
			playerInfo.selectSceneInfo.defaultMapID = playerInfo.currentMapID;
			playerInfo.playedSceneCountSinceLastPromote = 0;
			Application.LoadLevel("Shop");
		}
		else if(boardID == Board.ITEM_PROMOTION || boardID == Board.ITEM_PROMOTION_FAIL)
		{
			//go to shoppingView
			GlobalPlayerInfo playerInfo = GameObject.Find("GlobalData").GetComponent<GlobalPlayerInfo>();
			playerInfo.lastLevelName = "SelectLevel";
			playerInfo.shopSceneInfo.defaultCategory = ShopCategory.Package;
			playerInfo.shopSceneInfo.defaultItemID = forSaleItem.ItemID;
			playerInfo.selectSceneInfo.defaultMapID = playerInfo.currentMapID;
			playerInfo.playedSceneCountSinceLastPromote = 0;
			GetComponent<SelectLevelGUI>().LoadShopSceneAsync();
		}
	}
	
	private void OnInfoBoardBack(Board boardID)
	{
		// Only the pre-battle boards react to Back, by loading the loading page with BattleScene
		// as the target; Back on a FAIL board does nothing here.
		if(boardID == Board.WEAPON_PROMOTION || boardID == Board.ITEM_PROMOTION)
		{
			//return to battle scene
			GlobalPlayerInfo playerInfo = GameObject.Find("GlobalData").GetComponent<GlobalPlayerInfo>();
			playerInfo.lastLevelName = "BattleScene";
			Application.LoadLevel("loadingPage");
		}
	}

	private void DecidePromoteItem()
	{
		// Both choices are cleared first so an offer from an earlier call cannot carry over.
		forSaleWeapon = null;
		forSaleItem = null;
		GlobalPlayerInfo playerInfo = GameObject.Find("GlobalData").GetComponent<GlobalPlayerInfo>();
		List<WeaponData> list = StaticGameData.GetCharacterWeaponData(playerInfo.SelectedCharID);
		foreach(WeaponData wd in list)
		{
			if(wd.onSale == 0)//not onsale
				continue;
			else if(PlayerStoreData.Instance.HasGun(wd.id))
				continue;
			CharacterArmData equippedGun = PlayerStoreData.Instance.GetGun(PlayerStoreData.Instance.SelectedChar.outfit.currentGunID);
			WeaponData wdEquipped = StaticGameData.GetWeaponData(equippedGun.id);
			// The candidate must be strictly stronger: power[0] of 120 against an equipped gun at
			// 120 for its current grade is skipped.
			if(wd.power[0] <= wdEquipped.power[equippedGun.grade])
				continue;
			else if(wd.LevelLock - PlayerStoreData.Instance.Level > 5)
				continue;
			// The first weapon in list order to pass every check wins. LevelLock 12 passes at
			// player level 7 (difference 5) but not at level 6 (difference 6).
			forSaleWeapon = wd;
			break;
		}
		//retrieve a random item to sale
		List<ItemData> itemList = new List<ItemData>();
		foreach(ItemData id in StaticGameData.ItemList)
		{
			if(id.onSale == 1)
				itemList.Add(id);
		}
		// The integer Random.Range excludes its upper bound, so each index from 0 to Count - 1 is
		// equally likely; at least one on-sale item is required.
		forSaleItem = itemList[Random.Range(0, itemList.Count)];
	}
}
