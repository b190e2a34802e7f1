/*
 * Draws one column of the innate-talent shop: up to two boxes, each showing an innate at its
 * current level along with the cost and requirements of the next level. DrawSellBox takes the
 * innate by ref, so a successful upgrade replaces the stored upper or lower entry with the
 * next-level data, and the following frame shows the new level. Upgrades go through InnateManager,
 * which also runs a cooldown. While the cooldown is running, the button shows a countdown and
 * opens a diamond prompt instead of upgrading. LoadTexture must run first, and commonData must be
 * set before drawing.
 */
using UnityEngine;

public class InnateShowcaseView : ITouchSlidePanelView
{
    public ShopGUI commonData;
    public InnateShowcaseView(InnateData up, InnateData down)
    {
        innateDataUp = up;
        innateDataDown = down;
    }
    /// <summary>
    /// Leaves innateDataDown null, so only the upper box is drawn.
    /// </summary>
    public InnateShowcaseView(InnateData up)
    {
        innateDataUp = up;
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
        // Textures load as plain Texture under Resources/Innate as bg_ plus InnateID. A null entry
        // leaves its texture unset.
        if (innateDataUp != null)
            innateTexUp = Resources.Load("Innate/bg_" + innateDataUp.InnateID, typeof(Texture)) as Texture;
        if (innateDataDown != null)
            innateTexDown = Resources.Load("Innate/bg_" + innateDataDown.InnateID, typeof(Texture)) as Texture;
    }

    public void OnDrawView(float startX, float startY, bool buttonActive = true)
    {
        float posX = startX/CsGUI.XRate;
        // Passing the field by ref lets an upgrade inside DrawSellBox overwrite innateDataUp
        // itself.
        DrawSellBox(posX, 10, ref innateDataUp, innateTexUp, buttonActive);
        if (innateDataDown != null)
        {
            DrawSellBox(posX, 260, ref innateDataDown, innateTexDown, buttonActive);
        }
    }

    #endregion

    void DrawSellBox(float posX, float posY, ref InnateData data, Texture tex, bool buttonActive)
    {
        GUI.DrawTexture(CsGUI.CRect(posX + 60, posY + 25, 128, 128, UIRelative.AllRelative), tex);
        GUI.DrawTexture(CsGUI.CRect(posX + 58, posY + 23, 132, 132, UIRelative.AllRelative), commonData.skillSelectedFrame);
		GUI.Label(CsGUI.CRect(posX + 5, posY + 7, 250, 180, UIRelative.AllRelative), data.InnateName, commonData.skillNameStyle);
        GUI.DrawTexture(CsGUI.CRect(posX + 0, posY + 0, 260, 258, UIRelative.AllRelative), commonData.weaponFrame);

        if (commonData.selectedInnateID == data.InnateID)
        {
            GUI.DrawTexture(CsGUI.CRect(posX, posY + 4, 250, 176, UIRelative.AllRelative), commonData.selectedFrame);
        }
        if (GUI.Button(CsGUI.CRect(posX, posY, 250, 180, UIRelative.AllRelative), string.Empty, "btnWeaponPreview")
            && commonData.selectedInnateID != data.InnateID  && buttonActive)
        {
            if (Input.touchCount == 0 || Mathf.Abs(Input.touches[0].deltaPosition.x) < 10)          // 避免滑动关闭按钮的问题
                commonData.selectedInnateID = data.InnateID;
        }


        // Next-level data. A null result means the innate is already at its highest level.
        InnateData showData = StaticGameData.GetInnate(data.InnateID, data.InnateLV + 1);
        string btnLabel = string.Empty;

        // nextTime stays 0 in every branch except the last. So the countdown path is reachable
        // only when the level and gold checks pass.
        int nextTime = 0;
        if (showData == null)
        {
            btnLabel = StaticGameScripts.GetSceneScript("Innate").GetScript("MaxLvl");
            // Max level and a character-level shortfall disable the button. A gold shortfall
            // leaves it clickable, so the click reaches the not-enough-money path.
            GUI.enabled = false;
        }
        else if (PlayerStoreData.Instance.Level < showData.NeedCharLV)
        {
            btnLabel = StaticGameScripts.GetSceneScript("Innate").GetScript("ReqLvl") + showData.NeedCharLV;
            GUI.enabled = false;
        }
        else if (showData.PayType != 1 && PlayerStoreData.Instance.Gold < showData.Gold)
        {
            btnLabel = StaticGameScripts.GetSceneScript("Innate").GetScript("ReqGold") + showData.Gold;
        }
        else
        {
            nextTime = InnateManager.GetLeftCDTime();
            if (nextTime == 0)
                btnLabel = commonData.scripts.GetScript("Buy");
            else
                btnLabel = CsUtil.GetFullStrBySeconds(nextTime);            // 倒计时
        }

        if (GUI.Button(CsGUI.CRect(posX + 27, posY + 190, 200, 55, UIRelative.AllRelative), btnLabel, commonData.buyItemStyle) && buttonActive)
        {
            // During the cooldown the click opens the info board with ShowNeedDiamond as its
            // content instead of upgrading.
            if (nextTime != 0)   //  倒计时未完
            {
                GuideManager.Instance.OnLearnInnate();
                commonData.GetComponent<CommonInfoBroad>().ShowInfoBroad(Board.INNATE_REQDIAMOND, ShowNeedDiamond, commonData.scripts.GetScript("Buy"), commonData.scripts.GetScript("Back"), 0);
            }
            else if (InnateManager.Upgrade(data.InnateID, data.InnateLV))
            {
                // Writing through ref replaces the stored innate, so later frames draw the
                // upgraded level and the next cost.
                data = showData;
                GuideManager.Instance.OnLearnInnate();
            }
            else if (showData.PayType == 1)                             // 缺少钻石
            {
                // A failed Upgrade is reported as missing diamonds when the next level's PayType
                // is 1, and as missing gold otherwise.
                commonData.ShowNotEnoughMoneyBroad(false);
            }
            else                                                        // 缺少金币
            {
                commonData.ShowNotEnoughMoneyBroad(true);
            }
        }
        // Restores GUI.enabled after the disabled cases so the price, the level and the next box
        // draw normally.
        GUI.enabled = true;

        /// Price
        if (showData != null)
        {
            // Only the icon depends on the pay type. The amount shown is showData.Gold in both
            // cases.
            if (showData.PayType == 1)
            {
                GUI.DrawTexture(CsGUI.CRect(posX + 10, posY + 150, 30, 30, UIRelative.AllRelative), commonData.diamondIcon);                
            }
            else    // PayType = 0, by gold
            {
                GUI.DrawTexture(CsGUI.CRect(posX + 10, posY + 150, 30, 30, UIRelative.AllRelative), commonData.goldIcon);
            }
            GUI.Label(CsGUI.CRect(posX + 45, posY + 152, 100, 30, UIRelative.AllRelative), showData.Gold.ToString(), commonData.goldPriceStyle);
        }

        /// Level
        GUI.Label(CsGUI.CRect(posX + 160, posY + 152, 100, 30, UIRelative.AllRelative), "Level:" + data.InnateLV, commonData.skillLevelStyle);
    }


    /// <summary>
    /// Content of the cooldown info board, drawn at fixed layout coordinates: the "ReqDiamond" text
    /// and the diamond cost from InnateManager.DiamondToRemoveCD.
    /// </summary>
    void ShowNeedDiamond()
    {
        GUI.Label(CsGUI.CRect(245, 250, 525, 175, UIRelative.AllRelative), StaticGameScripts.GetSceneScript("Innate").GetScript("ReqDiamond"), commonData.infoMessageStyle);
        GUI.DrawTexture(CsGUI.CRect(630, 380, 61, 59, UIRelative.AllRelative), commonData.diamondIcon);
        GUI.Label(CsGUI.CRect(700, 380, 60, 50, UIRelative.AllRelative), "x" + InnateManager.DiamondToRemoveCD, commonData.infoMessageStyle);
    }

    /// <summary>
    /// Upper and lower slots. The data fields are replaced in place on upgrade.
    /// </summary>
    private Texture innateTexUp;
    private Texture innateTexDown;
    private InnateData innateDataUp;
    private InnateData innateDataDown;
}
