/*
 * Draws one item card in a sliding shop panel: background, icon, name, price with a gold or
 * diamond icon, owned count, and a buy button and an equip/unequip button that call back into
 * OverlayPanelGUI. commonData must be set and LoadTexture called before OnDrawView, since drawing
 * reads both without null checks.
 */
using UnityEngine;

public class BattleShopShowcaseView : ITouchSlidePanelView {
	public OverlayPanelGUI commonData = null;
	public Texture2D itemTex = null;
	public ItemData itemData = null;
	
	public BattleShopShowcaseView (ItemData data)
	{
		itemData = data;
	}
	
	#region ITouchSlidePanelView Members

	public float Width {
		get {
			// The card size is given in design units and scaled by CsGUI.
			return CsGUI.CX(255f);
		}
	}

	public float Height {
		get {
			return CsGUI.CY(230f);
		}
	}

	public void OnDrawView (float startX, float startY, bool buttonActive = true) {
		// startX arrives scaled, so dividing by XRate brings the offset back to the design units
		// that CRect takes; startY is used as is.
		float fOffX = startX / CsGUI.XRate;

		GUI.DrawTexture(CsGUI.CRect(fOffX + 20, startY + 0, 214, 171, UIRelative.AllRelative), commonData.texShopItemBg);
		GUI.DrawTexture(CsGUI.CRect(fOffX + 63, startY + 20, 128, 128, UIRelative.AllRelative), itemTex);
		// The style is shared through commonData, so the size set here, and the size 30 set later,
		// carry over to anything else that uses it.
		commonData.labItemNumStyle.fontSize = (int)CsGUI.CY(20f);
		GUI.Label(CsGUI.CRect(fOffX + 30, startY + 3, 150, 30, UIRelative.AllRelative), itemData.ItemName, commonData.labItemNumStyle);
		// A BuyType of 0 shows the gold icon; any other value shows the diamond icon.
		if (itemData.BuyType == 0) {
			GUI.DrawTexture(CsGUI.CRect(fOffX + 25, startY + 120, 40, 40, UIRelative.AllRelative), commonData.texGold);
		} else {
			GUI.DrawTexture(CsGUI.CRect(fOffX + 25, startY + 120, 40, 40, UIRelative.AllRelative), commonData.texDiamond);
		}
		GUI.Label(CsGUI.CRect(fOffX + 65, startY + 130, 100, 30, UIRelative.AllRelative), itemData.Price.ToString(), commonData.labItemNumStyle);
		commonData.labItemNumStyle.fontSize = (int)CsGUI.CY(30f);
		CharacterItemData item = PlayerStoreData.Instance.GetItem(itemData.ItemID);
		if (item != null) {
			GUI.Label(CsGUI.CRect(fOffX + 180, startY + 125, 60, 40, UIRelative.AllRelative), "X" + item.number, commonData.labItemNumStyle);
		}
		// GUI.Button is evaluated before buttonActive, so the button still draws and takes the
		// click while inactive but does nothing.
		if (GUI.Button(CsGUI.CRect(fOffX +0 , startY + 175, 120, 60, UIRelative.AllRelative), commonData.uiText.GetScript("BuyItem"), commonData.buyItemBtnStyle) && buttonActive) {
			commonData.BuyItem(itemData);
		}
		bool equiped = false;
		// An item counts as equipped when its ID is in itemPackage.
		foreach (int id in PlayerStoreData.Instance.itemPackage) {
			if (id == itemData.ItemID) {
				equiped = true;
				break;
			}
		}
		string btnScript = string.Empty;
		if (item == null) {
			btnScript = commonData.uiText.GetScript("NoItem");
			// Greys out the equip button when the item is not owned; GUI.enabled is reset after it
			// so later GUI stays usable.
			GUI.enabled = false;
		} else {
			if (equiped) {
				btnScript = commonData.uiText.GetScript("Equipped");
			} else {
				btnScript = commonData.uiText.GetScript("EquipItem");
			}
		}
		if (GUI.Button(CsGUI.CRect(fOffX + 130, startY + 175, 120, 60, UIRelative.AllRelative), btnScript, equiped ? commonData.unequipItemBtnStyle : commonData.equipItemBtnStyle) && buttonActive) {
			if (!equiped) {
				commonData.EquipItem(itemData);
				GuideManager.Instance.OnEquipItemInBattle();
			} else {
				commonData.UnloadItem(itemData);
			}
		}
		GUI.enabled = true;
	}

	public void LoadTexture ()
	{
		// Loads the icon by item ID from Resources; the result is null when the asset is missing
		// or is not a Texture2D.
		itemTex = Resources.Load("Item/bg_" + itemData.ItemID) as Texture2D;
	}
	
	#endregion
}
