/*
 * Draws one column of the shop's gun panel: up to two weapon boxes stacked at y 10 and y 260, each
 * showing the weapon art, its state and its action buttons. LoadTexture must run before drawing so
 * the background textures exist, and OnDrawView is then called on every GUI pass with the column's
 * x. Each box reads ownership, level and gold from PlayerStoreData and writes selection and gun
 * changes back through the shared ShopGUI in commonData, which must be assigned before the first
 * draw. Weapons the current character cannot use are still drawn, but they get a mask, and their
 * buy or equip buttons point to a recommended character instead.
 */
using UnityEngine;

public class GunShowcaseView : ITouchSlidePanelView
{
    /// <summary>
    /// Shared shop state and assets, such as frames, icons, styles, sounds and selected IDs. Every
    /// draw dereferences it, so it has to be set after construction.
    /// </summary>
    public ShopGUI commonData;
    /// <summary>
    /// Two-weapon column: index 0 fills the upper box and index 1 the lower one. Both texture slots
    /// stay empty until LoadTexture runs.
    /// </summary>
    public GunShowcaseView(WeaponData up, WeaponData down)
    {
        weaponTex = new Texture2D[2];
        weaponData = new WeaponData[2];
        weaponData[0] = up;
        weaponData[1] = down;
    }
    /// <summary>
    /// Single-weapon column. Slot 1 stays null, and OnDrawView checks for that to skip the lower
    /// box.
    /// </summary>
    public GunShowcaseView(WeaponData up)
    {
        weaponTex = new Texture2D[2];
        weaponData = new WeaponData[2];
        weaponData[0] = up;
        weaponData[1] = null;
    }
    #region ITouchSlidePanelView Members

    public float Width
    {
        // The width goes through CsGUI.CX so it scales with the screen, while Height stays a fixed
        // 400.
        get { return CsGUI.CX(260); }
    }

    public float Height
    {
        get { return 400; }
    }

    public void LoadTexture()
    {
        // Backgrounds are looked up under Resources/Shop as bg_ plus the model name. A null slot
        // leaves its texture null.
        if (weaponData[0] != null)
            weaponTex[0] = Resources.Load("Shop/bg_" + weaponData[0].modelName, typeof(Texture2D)) as Texture2D;
        if (weaponData[1] != null)
            weaponTex[1] = Resources.Load("Shop/bg_" + weaponData[1].modelName, typeof(Texture2D)) as Texture2D;
    }

    public void OnDrawView(float startX, float startY, bool buttonActive = true)
    {
        // Converts startX by CsGUI.XRate into the same units as the fixed offsets passed to
        // CsGUI.CRect below.
        float posX = startX/CsGUI.XRate;
        DrawWeaponSellBox(posX, 10, 0, buttonActive);
        if (weaponData[1] != null)
        {
            // The lower box sits 250 units below the upper one (y 10 to y 260).
            DrawWeaponSellBox(posX, 260, 1, buttonActive);
        }
    }

    #endregion


    void DrawWeaponSellBox(float posX, float posY, int i, bool buttonActive)
    {
        // canUse is read once per box. It decides whether selecting changes the gun, whether the
        // level lock applies, whether buy and equip act or redirect, and whether the final mask is
        // drawn.
        bool canUse = PlayerStoreData.Instance.CanUseGun(weaponData[i].id);
        // Draw order matters: the art goes first, then the card frame, then the selection
        // highlight on top.
        GUI.DrawTexture(CsGUI.CRect(posX + 0, posY + 0, 250, 180, UIRelative.AllRelative), weaponTex[i]);
        GUI.DrawTexture(CsGUI.CRect(posX + 0, posY + 0, 260, 258, UIRelative.AllRelative), commonData.weaponFrame);
        if (commonData.selectedGunID == weaponData[i].id)
        {
            GUI.DrawTexture(CsGUI.CRect(posX, posY + 4, 250, 176, UIRelative.AllRelative), commonData.selectedFrame);
        }
        // The invisible preview button only reacts when this weapon is not already selected and
        // the panel allows input.
        if (GUI.Button(CsGUI.CRect(posX, posY, 250, 180, UIRelative.AllRelative), string.Empty, "btnWeaponPreview")
            && commonData.selectedGunID != weaponData[i].id  && buttonActive)
        {
            // Mouse input has no touches and always passes. A touch that moved 10 or more pixels
            // horizontally this frame is treated as a slide and ignored.
            if (Input.touchCount == 0 || Mathf.Abs(Input.GetTouch(0).deltaPosition.x) < 10)          // 避免滑动关闭按钮的问题
            {
                // The selection is recorded even for an unusable gun, but only a usable gun is
                // swapped in through ChangeGun.
                if (canUse)
                    commonData.ChangeGun(weaponData[i]);
                commonData.selectedGunID = weaponData[i].id;
            }
        }

        // The level lock only shows for usable guns. An unusable locked gun falls through to the
        // owned/unowned branch, and its mask is drawn at the end instead.
        if (weaponData[i].LevelLock > PlayerStoreData.Instance.Level && canUse)	// 未解锁
        {
            GUI.Label(CsGUI.CRect(posX + 0, posY + 0, 250, 180, UIRelative.AllRelative), string.Empty, "btnMask");
            GUI.DrawTexture(CsGUI.CRect(posX + 85, posY + 45, 91, 113, UIRelative.AllRelative), commonData.lockIcon);
            if (GUI.Button(CsGUI.CRect(posX + 62, posY + 190, 140, 55, UIRelative.AllRelative), commonData.scripts.GetScript("NeedLevel") + weaponData[i].LevelLock, commonData.buyItemStyle))
            {
                commonData.NotReachLevelAquire();
            }
        }
        else                                                            // 已解锁
        {
            // GetGun returns the player's owned copy or null. Its grade drives the grade icons and
            // the upgrade price.
            CharacterArmData gun = PlayerStoreData.Instance.GetGun(weaponData[i].id);
            if (gun != null)                                            // 购买过
            {
                int weaponGrade = gun.grade;
                for (int j = 0; j < 3; ++j)
                {
                    // Each of the three icons covers two grades. For example, grade 3 gives
                    // clamp(3)=2, clamp(1)=1 and clamp(-1)=0, and grade 6 shows 2 on all three.
                    int gainIconID = Mathf.Clamp(weaponGrade - 2 * j, 0, 2);
                    GUI.DrawTexture(CsGUI.CRect(posX + 30 + j * 70, posY + 10, 48, 48, UIRelative.AllRelative), commonData.weaponGradeIcon[gainIconID]);
                }

				// The equip button is greyed out when this gun is already the current gun of the
				// selected character.
				if (PlayerStoreData.Instance.SelectedChar.outfit.currentGunID == weaponData[i].id)
				{
					GUI.enabled = false;
				}

                if (GUI.Button(CsGUI.CRect(posX + 7, posY + 190, 120, 55, UIRelative.AllRelative), commonData.scripts.GetScript(1), commonData.operateItemStyle) && buttonActive)
                {
                    // Marks the click as used, so GUI code running later in the same event does
                    // not also react to it.
                    Event.current.Use();
                    if (canUse)
                    {
                        commonData.PlayButtonSound(commonData.adiSuitup);
                        commonData.ChangeGun(weaponData[i]);
                        commonData.selectedGunID = weaponData[i].id;
                        PlayerStoreData.Instance.SelectedChar.outfit.currentGunID = weaponData[i].id; 
                    }
                    else
                    {
                        // An unusable gun sends the player to the character from
                        // GetRecommendCharID instead of equipping it.
                        commonData.OnUseInvalideGun(GetRecommendCharID(weaponData[i].id));
                    }


                }
                GUI.enabled = true;

                // Grade 6 disables the upgrade button and skips the price. GUI.enabled is reset
                // after the button.
                if (gun.grade == 6)
                {
                    GUI.enabled = false;
                }
                else
                {
                    GUI.DrawTexture(CsGUI.CRect(posX + 10, posY + 148, 30, 30, UIRelative.AllRelative), commonData.goldIcon);
                    GUI.Label(CsGUI.CRect(posX + 45, posY + 150, 100, 30, UIRelative.AllRelative), weaponData[i].GetUpgradeGold(gun.grade).ToString(), commonData.goldPriceStyle);
                }
                if (GUI.Button(CsGUI.CRect(posX + 130, posY + 190, 120, 55, UIRelative.AllRelative), commonData.scripts.GetScript(2), commonData.operateItemStyle) && buttonActive)
                {
                    Event.current.Use();
                    // The price for the current grade is checked and then charged. Mathf.Max makes
                    // even a zero price cost 1 gold. The grade rises by one, and the counter and
                    // the guide are notified.
                    if (PlayerStoreData.Instance.Gold >= weaponData[i].GetUpgradeGold(weaponGrade))
                    {
                        commonData.PlayButtonSound(commonData.adiWeaponUpgrade);
                        PlayerStoreData.Instance.Gold -= Mathf.Max(1, weaponData[i].GetUpgradeGold(gun.grade));
                        gun.grade++;
                        Counter.OnWeaponLvlup();
                        GuideManager.Instance.OnUpgradeGun();
                    }
                    else
                    {
                        commonData.ShowNotEnoughMoneyBroad(true);
                    }
                }
                GUI.enabled = true;
            }
            else                                                        // 未购买
            {
                // payType 0 shows the gold icon and style; any other value shows diamond.
                GUI.DrawTexture(CsGUI.CRect(posX + 10, posY + 148, 30, 30, UIRelative.AllRelative), weaponData[i].payType==0?commonData.goldIcon:commonData.diamondIcon);
                GUI.Label(CsGUI.CRect(posX + 45, posY + 150, 100, 30, UIRelative.AllRelative), weaponData[i].Price.ToString(), weaponData[i].payType==0?commonData.goldPriceStyle:commonData.diamondPriceStyle);
                if (GUI.Button(CsGUI.CRect(posX + 67, posY + 190, 120, 55, UIRelative.AllRelative), commonData.scripts.GetScript(0), commonData.buyItemStyle) && buttonActive)
                {
                    Event.current.Use();
                    if (canUse)
                    {
						// Buying is handed to ShopGUI.BuyGun, which handles the cost.
						commonData.BuyGun(weaponData[i]);
                    }
                    else
                    {
                        commonData.OnUseInvalideGun(GetRecommendCharID(weaponData[i].id));
                    }
                }
            }
        }
        // Restores GUI.enabled so a disabled button cannot grey out the mask, the text or the next
        // box.
        GUI.enabled = true;

        // An unusable weapon gets a mask plus text joining the recommended character's name with
        // the Shop "CanUse" script.
        if (!canUse)
        {
            GUI.Label(CsGUI.CRect(posX + 0, posY + 0, 250, 180, UIRelative.AllRelative), string.Empty, "btnMask");
            string recommendChar = StaticGameScripts.GetSceneScript("SelectCharacter").GetScript("CharName" + GetRecommendCharID(weaponData[i].id));
            GUI.Label(CsGUI.CRect(posX + 0, posY + 0, 250, 180, UIRelative.AllRelative),
                                  recommendChar + StaticGameScripts.GetSceneScript("Shop").GetScript("CanUse"),
                                  commonData.canUseAlterStyle);
        }

    }

	/// <summary>
	/// 获取武器推荐角色ID
	/// </summary>
	/// <returns>The recommend char ID.</returns>
	/// <param name="weaponID">Weapon ID.</param>
	private int GetRecommendCharID(int weaponID)
	{
		int recommendCharID;
		// Weapon IDs are grouped by tens. For example, ID 35 gives 35/10 = 3, which maps to
		// character 2. Group 2 and any unlisted group fall to the default of 1.
		switch (weaponID / 10)
		{
		case 0:
			recommendCharID = 1; break;
		case 1:
			recommendCharID = 2; break;
		case 3:
			recommendCharID = 2; break;
		case 4:
			recommendCharID = 2; break;
		case 5:
			recommendCharID = 4; break;
		case 6:
			recommendCharID = 3; break;
		default:
			recommendCharID = 1; break;
		}

		return recommendCharID;
	}

    /// <summary>
    /// Parallel two-slot arrays: weaponTex[i] belongs to weaponData[i].
    /// </summary>
    private Texture2D[] weaponTex;
    private WeaponData[] weaponData;
}
