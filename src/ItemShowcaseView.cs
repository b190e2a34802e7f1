/*
 * Draws one column of the item shop: up to two boxes with an item's art, price, owned count, and
 * buy or equip buttons. IDs above 2100 are treated as packs (ItemPackData), which carry a level
 * lock and a list of contents. Buying runs BuyItem and then StoreItem. BuyItem charges gold or
 * diamonds in PlayerStoreData. StoreItem grants the goods, then either equips a single item on its
 * first copy or tells the shop about a pack purchase. commonData must be set and LoadTexture run
 * before drawing.
 */
using UnityEngine;

public class ItemShowcaseView : ITouchSlidePanelView
{
    public ShopGUI commonData;
    public ItemShowcaseView(ItemData up, ItemData down)
    {
        itemTex = new Texture2D[2];
        itemData = new ItemData[2];
        itemData[0] = up;
        itemData[1] = down;
    }
    /// <summary>
    /// Slot 1 is null, so OnDrawView draws only the upper box.
    /// </summary>
    public ItemShowcaseView(ItemData up)
    {
        itemTex = new Texture2D[2];
        itemData = new ItemData[2];
        itemData[0] = up;
        itemData[1] = null;
    }
    #region ITouchSlidePanelView Members

    public float Width
    {
        get { return CsGUI.CX(260); }
    }

    public float Height
    {
        get { return 400; }
    }

    public void LoadTexture()
    {
        // Textures come from Resources/Item as bg_ plus ItemID. A null slot keeps its texture
        // null.
        if (itemData[0] != null)
            itemTex[0] = Resources.Load("Item/bg_" + itemData[0].ItemID, typeof(Texture2D)) as Texture2D;
        if (itemData[1] != null)
            itemTex[1] = Resources.Load("Item/bg_" + itemData[1].ItemID, typeof(Texture2D)) as Texture2D;
    }

    public void OnDrawView(float startX, float startY, bool buttonActive = true)
    {
        float posX = startX/CsGUI.XRate;
        DrawSellBox(posX, 10, 0, buttonActive);
        if (itemData[1] != null)
        {
            DrawSellBox(posX, 260, 1, buttonActive);
        }
    }

    #endregion

    void DrawSellBox(float posX, float posY, int i, bool buttonActive)
    {
        // A UnityEngine.Object tests false when missing, so an item without art skips the icon
        // instead of drawing nothing.
        if (itemTex[i])
            GUI.DrawTexture(CsGUI.CRect(posX + 60, posY + 25, 128, 128, UIRelative.AllRelative), itemTex[i]);
		GUI.Label(CsGUI.CRect(posX + 5, posY + 8, 250, 180, UIRelative.AllRelative), itemData[i].ItemName, commonData.skillNameStyle);
        GUI.DrawTexture(CsGUI.CRect(posX + 0, posY + 0, 260, 258, UIRelative.AllRelative), commonData.weaponFrame);
        if (commonData.selectedItemID == itemData[i].ItemID)
        {
            GUI.DrawTexture(CsGUI.CRect(posX, posY + 4, 250, 176, UIRelative.AllRelative), commonData.selectedFrame);
        }
        // A preview click selects the item only when it is not already selected and input is
        // active.
        if (GUI.Button(CsGUI.CRect(posX, posY, 250, 180, UIRelative.AllRelative), string.Empty, "btnWeaponPreview")
            && commonData.selectedItemID != itemData[i].ItemID  && buttonActive)
        {
            if (Input.touches[0].deltaPosition.x < 10)          // 避免滑动关闭按钮的问题
                commonData.selectedItemID = itemData[i].ItemID;
        }

        /// 装备状态
        CharacterItemData charItem = PlayerStoreData.Instance.GetItem(itemData[i].ItemID);
        // An item the player already holds shows Buy on the left and an equip toggle on the right.
        // An unheld item gets a single centred Buy button.
        if (charItem != null)
        {
            if (GUI.Button(CsGUI.CRect(posX + 7, posY + 190, 120, 55, UIRelative.AllRelative), commonData.scripts.GetScript("Buy"), commonData.buyItemStyle) && buttonActive)
            {
                BuyItem(itemData[i]);
            }
        }
        /// 购买状态
        else
        {
            // IDs above 2100 are cast to ItemPackData. Their levelLock gates the Buy button.
            if (itemData[i].ItemID > 2100)
            {
                ItemPackData data = itemData[i] as ItemPackData;
                // A pack above the player's level shows the mask, the lock icon and a "NeedLevel"
                // button that only reports the requirement.
                if (data.levelLock > PlayerStoreData.Instance.Level)                // 锁定状态
                {
                    GUI.Label(CsGUI.CRect(posX + 0, posY + 0, 250, 180, UIRelative.AllRelative), string.Empty, "btnMask");
                    GUI.DrawTexture(CsGUI.CRect(posX + 85, posY + 45, 91, 113, UIRelative.AllRelative), commonData.lockIcon);
                    if (GUI.Button(CsGUI.CRect(posX + 62, posY + 190, 140, 55, UIRelative.AllRelative), commonData.scripts.GetScript("NeedLevel") + data.levelLock, commonData.buyItemStyle) && buttonActive)
                    {
                        commonData.NotReachLevelAquire();
                    }
                }
                else if (GUI.Button(CsGUI.CRect(posX + 67, posY + 190, 120, 55, UIRelative.AllRelative), commonData.scripts.GetScript("Buy"), commonData.buyItemStyle) && buttonActive)
                {
                    BuyItem(itemData[i]);
                }
            }
            else if (GUI.Button(CsGUI.CRect(posX + 67, posY + 190, 120, 55, UIRelative.AllRelative), commonData.scripts.GetScript("Buy"), commonData.buyItemStyle) && buttonActive)
            {
                BuyItem(itemData[i]);
            }
        }

        /// 价格显示
        if (itemData[i].BuyType == 0)
        {
            // BuyType 0 shows the gold icon and any other value shows diamond. The amount uses
            // goldPriceStyle either way.
            GUI.DrawTexture(CsGUI.CRect(posX + 10, posY + 148, 30, 30, UIRelative.AllRelative), commonData.goldIcon);
            
        }
        else
        {
            GUI.DrawTexture(CsGUI.CRect(posX + 10, posY + 148, 30, 30, UIRelative.AllRelative), commonData.diamondIcon);
        }
        GUI.Label(CsGUI.CRect(posX + 45, posY + 150, 100, 30, UIRelative.AllRelative), itemData[i].Price.ToString(), commonData.goldPriceStyle);
        /// 数量显示
        if (charItem != null)
        {
            GUI.Label(CsGUI.CRect(posX + 180, posY + 150, 100, 30, UIRelative.AllRelative), "X " + charItem.number, commonData.skillLevelStyle);
            GUI.enabled = true;
            // hasPack is true when the item's ID already appears in the itemPackage slots. It
            // chooses script 13 with UnloadItem, or script 1 with EquipItem.
            bool hasPack = false;
            for (int k = 0; k != PlayerStoreData.Instance.itemPackage.Length; ++k)
            {
                int id = PlayerStoreData.Instance.itemPackage[k];
                if (id == itemData[i].ItemID)
                {
                    hasPack = true;
                    break;
                }
            }

            if (GUI.Button(CsGUI.CRect(posX + 130, posY + 190, 120, 55, UIRelative.AllRelative), commonData.scripts.GetScript(hasPack ? 13 : 1), commonData.operateItemStyle) && buttonActive)
            {
                if (!hasPack)
                {
                    commonData.EquipItem(itemData[i].ItemID);
                }
                else
                {
                    commonData.UnloadItem(itemData[i].ItemID);
                }
            }
            GUI.enabled = true;
        }
    }
    /// <summary>
    /// Selects the item, then charges by BuyType: 0 from Gold, any other value from Diamond.
    /// Mathf.Max makes a zero price still cost 1. A shortfall opens the not-enough-money board
    /// (true for gold, false for diamonds) and grants nothing.
    /// </summary>
    void BuyItem(ItemData itemData)
    {
        commonData.selectedItemID = itemData.ItemID;

        if (itemData.BuyType == 0)
        {
            if (PlayerStoreData.Instance.Gold >= itemData.Price)
            {
                commonData.PlayButtonSound(commonData.adiPurchase);
                PlayerStoreData.Instance.Gold -= Mathf.Max(1, itemData.Price);
                StoreItem(itemData);
            }
            else
            {
                commonData.ShowNotEnoughMoneyBroad(true);
            }
        }
        else
        {
            if (PlayerStoreData.Instance.Diamond >= itemData.Price)
            {
                commonData.PlayButtonSound(commonData.adiPurchase);
                PlayerStoreData.Instance.Diamond -= Mathf.Max(1, itemData.Price);
                StoreItem(itemData);
            }
            else
            {
                commonData.ShowNotEnoughMoneyBroad(false);
            }
        }
    }

    /// <summary>
    /// Reports the purchase through MobclickAgent, then grants it. For a pack, each element with an
    /// ID above 2000 is added as an item with its count, and every other element is added as a gun.
    /// After that, the shop is told through PurchaseItemPack.
    /// </summary>
    void StoreItem(ItemData itemData)
    {
        MobclickAgent.OnBuyItemInShop(itemData.ItemID, itemData.ItemName);
        if (itemData.ItemID > 2100)
        {
            ItemPackData pack = itemData as ItemPackData;
            foreach (PackElement element in pack.elements)
            {
                if (element.elemID > 2000)
                {
                    PlayerStoreData.Instance.BuyItem(element.elemID, element.num);
                }
                else
                {
                    PlayerStoreData.Instance.BuyGun(element.elemID);
                }
            }
            commonData.PurchaseItemPack();
        }
        else
        {
            PlayerStoreData.Instance.BuyItem(itemData.ItemID, 1);
            /// 自动装备
            if (PlayerStoreData.Instance.GetItem(itemData.ItemID).number == 1)
            {
                // A count of exactly 1 after adding one means this is the first copy, so it is
                // equipped. Later copies only raise the count.
                commonData.EquipItem(itemData.ItemID);
            }
        }
    }

    /// <summary>
    /// Parallel two-slot arrays indexed like the boxes: 0 is upper, 1 is lower.
    /// </summary>
    private Texture2D[] itemTex;
    private ItemData[] itemData;
}
