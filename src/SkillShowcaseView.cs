/*
 * Draws one column of the skill shop for the selected character: up to two boxes with the skill
 * icon, name, level and a buy or upgrade button. The character's current level in the skill, 0
 * when not learned, decides which price, requirement and button show. Each of these is read from
 * SkillData for level nowLevel + 1. Purchases and upgrades are delegated to
 * commonData.UpgradeSkill, and a first purchase also equips the skill when that succeeds.
 * commonData must be set and LoadTexture called before drawing.
 */
using UnityEngine;

public class SkillShowcaseView : ITouchSlidePanelView
{
    public ShopGUI commonData;
    public SkillShowcaseView(SkillData up, SkillData down)
    {
        skillTex = new Texture2D[2];
        skillData = new SkillData[2];
        skillData[0] = up;
        skillData[1] = down;
    }
    /// <summary>
    /// Slot 1 is null, so OnDrawView draws only the upper box.
    /// </summary>
    public SkillShowcaseView(SkillData up)
    {
        skillTex = new Texture2D[2];
        skillData = new SkillData[2];
        skillData[0] = up;
        skillData[1] = null;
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
        // Icons load from Resources/Skill as bg_ plus SkillID plus _128.
        if (skillData[0] != null)
            skillTex[0] = Resources.Load("Skill/bg_" + skillData[0].SkillID + "_128", typeof(Texture2D)) as Texture2D;
        if (skillData[1] != null)
            skillTex[1] = Resources.Load("Skill/bg_" + skillData[1].SkillID + "_128", typeof(Texture2D)) as Texture2D;
    }

    public void OnDrawView(float startX, float startY, bool buttonActive = true)
    {
        float posX = startX/CsGUI.XRate;
        DrawSellBox(posX, 10, 0, buttonActive);
        if (skillData[1] != null)
        {
            DrawSellBox(posX, 260, 1, buttonActive);
        }
    }

    #endregion

    void DrawSellBox(float posX, float posY, int i, bool buttonActive)
    {
        // The icon is drawn first, with a frame 2 units larger around it, and then the card frame
        // on top.
        GUI.DrawTexture(CsGUI.CRect(posX + 60, posY + 20, 128, 128, UIRelative.AllRelative), skillTex[i]);
        GUI.DrawTexture(CsGUI.CRect(posX + 58, posY + 18, 132, 132, UIRelative.AllRelative), commonData.skillSelectedFrame);
		GUI.Label(CsGUI.CRect(posX + 5, posY + 8, 250, 180, UIRelative.AllRelative), skillData[i].SkillName, commonData.skillNameStyle);
        GUI.DrawTexture(CsGUI.CRect(posX + 0, posY + 0, 260, 258, UIRelative.AllRelative), commonData.weaponFrame);
        if (commonData.selectedSkillID == skillData[i].SkillID)
        {
            GUI.DrawTexture(CsGUI.CRect(posX, posY + 4, 250, 176, UIRelative.AllRelative), commonData.selectedFrame);
        }
        // Tapping the card selects the skill only when it is not already selected and input is
        // active.
        if (GUI.Button(CsGUI.CRect(posX, posY, 250, 180, UIRelative.AllRelative), string.Empty, "btnWeaponPreview")
            && commonData.selectedSkillID != skillData[i].SkillID  && buttonActive)
        {
            if (Input.touchCount == 0 || Mathf.Abs(Input.touches[0].deltaPosition.x) < 10)          // 避免滑动关闭按钮的问题
                commonData.selectedSkillID = skillData[i].SkillID;
        }

        int nowLevel = 0;
        // Levels come from the currently selected character, so switching characters changes what
        // each box shows.
        CharacterSkillData charSkillData = PlayerStoreData.Instance.SelectedChar.GetSkill(skillData[i].SkillID);
        if (charSkillData != null)
        {
            nowLevel = charSkillData.skillLevel;
        }

        // At level 0 the box shows the price and currency of level 1. UseGold picks the gold icon
        // and style; otherwise diamond is used.
        if (nowLevel == 0)
        {
            GUI.DrawTexture(CsGUI.CRect(posX + 10, posY + 148, 30, 30, UIRelative.AllRelative), skillData[i].UseGold(1)?commonData.goldIcon:commonData.diamondIcon);
            GUI.Label(CsGUI.CRect(posX + 45, posY + 150, 100, 30, UIRelative.AllRelative), skillData[i].GetUpgradePrice(1).ToString(), skillData[i].UseGold(1)?commonData.goldPriceStyle:commonData.diamondPriceStyle);
            
            // When the player level needed for the next skill level exceeds the player's level,
            // the button shows script 12 with that level and only reports the shortfall.
            if (skillData[i].GetUpgradeLv(nowLevel + 1) > PlayerStoreData.Instance.Level)
            {
                if (GUI.Button(CsGUI.CRect(posX + 45, posY + 190, 164, 55, UIRelative.AllRelative), commonData.scripts.GetScript(12) + skillData[i].GetUpgradeLv(nowLevel + 1), commonData.buyItemStyle))
                {
                    commonData.NotReachLevelAquire();
                }
            }
            else if (GUI.Button(CsGUI.CRect(posX + 45, posY + 190, 164, 55, UIRelative.AllRelative), commonData.scripts.GetScript(0), commonData.buyItemStyle) && buttonActive)
            {
                // EquipSkill runs only when UpgradeSkill reports success, so a failed first
                // purchase equips nothing.
                if (commonData.UpgradeSkill(skillData[i], nowLevel + 1))
                    commonData.EquipSkill(skillData[i].SkillID);
            }
        }
        else
        {
            // The price shown is for the next level. For example, nowLevel 3 below MaxSkillLv 5
            // shows the cost of level 4.
            GUI.Label(CsGUI.CRect(posX + 185, posY + 150, 100, 30, UIRelative.AllRelative), "Lv:" + nowLevel, commonData.skillLevelStyle);
            if (nowLevel == skillData[i].MaxSkillLv)
            {
                // At MaxSkillLv a disabled label replaces the button and no price is drawn.
                // GUI.enabled is restored after the branch.
                GUI.enabled = false;
                GUI.Label(CsGUI.CRect(posX + 45, posY + 190, 164, 55, UIRelative.AllRelative), commonData.scripts.GetScript(11), commonData.buyItemStyle);
            }
            else
            {
                GUI.DrawTexture(CsGUI.CRect(posX + 10, posY + 148, 30, 30, UIRelative.AllRelative), skillData[i].UseGold(nowLevel + 1) ? commonData.goldIcon : commonData.diamondIcon);
                GUI.Label(CsGUI.CRect(posX + 45, posY + 150, 100, 30, UIRelative.AllRelative), skillData[i].GetUpgradePrice(nowLevel + 1).ToString(), skillData[i].UseGold(nowLevel + 1) ? commonData.goldPriceStyle : commonData.diamondPriceStyle);
                if (skillData[i].GetUpgradeLv(nowLevel + 1) > PlayerStoreData.Instance.Level)
                {
                    if (GUI.Button(CsGUI.CRect(posX + 45, posY + 190, 164, 55, UIRelative.AllRelative), commonData.scripts.GetScript(12) + skillData[i].GetUpgradeLv(nowLevel + 1), commonData.buyItemStyle))
                    {
                        commonData.NotReachLevelAquire();
                    }
                }
                else if (GUI.Button(CsGUI.CRect(posX + 45, posY + 190, 164, 55, UIRelative.AllRelative), commonData.scripts.GetScript(2), commonData.buyItemStyle) && buttonActive)
                {
                    // Upgrading a skill that is already owned does not re-equip it.
                    commonData.UpgradeSkill(skillData[i], nowLevel + 1);
                }
            }
            GUI.enabled = true;
        }
        
    }
    /// <summary>
    /// Parallel two-slot arrays: skillTex[i] is the icon for skillData[i].
    /// </summary>
    private Texture2D[] skillTex;
    private SkillData[] skillData;
}
