/*
 * Runs the shop scene. It places and rotates the player's character model, draws a four-category
 * storefront (weapons, skills, items and innates) with immediate-mode GUI, and applies purchases,
 * upgrades and equipment changes to PlayerStoreData. Start builds the GUI styles, the paged
 * showcase panels and two drag-and-drop package boards, and hands this component to the showcase
 * views and boards as commonData. OnGUI then redraws every frame from shared selection state: the
 * category and the selected weapon, skill, item and innate IDs. Dialogs go through CommonInfoBroad
 * and MoneyPurchasePanel, and their results return through OnInfoBoardYes and OnInfoBoardBack,
 * which pair with CanSlide to freeze and release the visible showcase.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class ShopGUI : MonoBehaviour
{
    /// <summary>
    /// Active storefront tab. Its int value also sets the tab highlight position and is the
    /// GUI.Window ID, which lets DrawShowCase switch on it. LoadShowCases overwrites it at its end
    /// with the scene's default category.
    /// </summary>
    public ShopCategory category = ShopCategory.Weapon;
    /// <summary>
    /// Weapon list for the selected character, fetched in Start.
    /// </summary>
    [HideInInspector]
    public List<WeaponData> characterWeaponData;

    /// <summary>
    /// Status component of the tagged Player object, looked up in Start; it stays null when no such
    /// object exists.
    /// </summary>
    [HideInInspector]
    public CharacterStatus charStatus;

    public Transform playerPosition;
    public GameObject player;
    /// <summary>
    /// True while a single touch that began in the left model area is dragging; Update turns its
    /// horizontal motion into rotation.
    /// </summary>
    private bool rotateModel = false;

    public GUISkin mySkin;//全局皮肤
    public GUISkin topMenuSkin;

    /// <summary>
    /// Render target shown in the left area on the weapon tab, drawn with ScaleAndCrop.
    /// </summary>
    public RenderTexture wardrobeTex;//显示区域目标纹理

    public Texture2D leftFrame;

    public Texture2D showcaseBg;

    public Texture2D infoBg;
    public Texture2D weaponFrame;
    public Texture2D cantUseMark;
    public Texture2D selectedFrame;
    public Texture2D skillSelectedFrame;
    public Texture2D skillIconFrame;
    public Texture2D enablePageIcon;
    public Texture2D disablePageIcon;
    public Texture2D enableTag;
    public Texture2D disableTag;
    public Texture2D lockIcon;
    /// <summary>
    /// Indexed by category number. CategorySelection reads entries 0 to 4 of onNormalCategoryIcons
    /// and entries 1 to 4 of normalCategoryIcons.
    /// </summary>
    public Texture2D[] normalCategoryIcons;
    public Texture2D[] onNormalCategoryIcons;

    public Texture2D[] weaponGradeIcon;
    public Texture2D barBackground;
    public Texture2D attackBar,rateBar,armBar;

    public Texture2D diamondCategoryIcon;

    public Texture innateAttrBg;

    /// <summary>
    /// The button and label styles below are copied from mySkin in Start and passed through
    /// CsGUI.CY. They are public, so code holding this component as commonData can draw with them.
    /// </summary>
    [HideInInspector]
    public GUIStyle buyItemStyle;

    [HideInInspector]
    public GUIStyle operateItemStyle;

    [HideInInspector]
    public GUIStyle goldPriceStyle;

    [HideInInspector]
    public GUIStyle diamondPriceStyle;

    [HideInInspector]
    public GUIStyle gunInfoStyle;

    [HideInInspector]
    public GUIStyle skillInfoStyle;

    [HideInInspector]
    public GUIStyle skillLevelStyle;

    [HideInInspector]
    public GUIStyle skillNameStyle;

    [HideInInspector]
    public GUIStyle canUseAlterStyle;

    GUIStyle innateTextStyle;

    /// <summary>
    /// Selected IDs per tab. The info board reads them every frame, and the public equip, buy and
    /// upgrade methods change them.
    /// </summary>
    [HideInInspector]
    public int selectedGunID = 0;

    [HideInInspector]
    public int selectedSkillID = 0;

    [HideInInspector]
    public int selectedItemID = 0;

    [HideInInspector]
    public int selectedInnateID = 0;

    /// <summary>
    /// Set by OnUseInvalideGun, passed to the hero selection scene on confirm, and reset to zero on
    /// Back.
    /// </summary>
    int recommendWeaponCharID = 0;//推荐武器的角色Id


    public Texture2D backIcon;
    public Texture2D goldIcon;
    public Texture2D diamondIcon;
    public Texture2D gradeIcon;
    public Texture2D expBar;
    public Texture2D expBarEnd;
    GUIStyle optionStyle;
    GUIStyle numberBgStyle;
    GUIStyle levelNumStyle;
    GUIStyle gradeNumStyle;

    [HideInInspector]
	public GUIStyle infoMessageStyle;

    [HideInInspector]
    public TextScript scripts;

    TextScript attrPanelScripts;
    TextScript itemInfoScripts;

    /// <summary>
    /// Skill description cache keyed by SkillID * 10 + level, created lazily by GetSkillDescribe
    /// and SetSkillDescribe.
    /// </summary>
    Dictionary<int, StringBuilder> skillDescribe;
    
    /// <summary>
    /// Base rectangle for the six attribute lines. DrawCharAttribute copies it and steps down by
    /// attributeHeight before each line.
    /// </summary>
    private Rect attributePos = CsGUI.CRect(45, 80, 200, 40, UIRelative.AllRelative);
    float attributeHeight = CsGUI.CY(45);

    /// <summary>
    /// One string per attribute line, rebuilt every frame while the innate tab is shown.
    /// </summary>
    string[] attributeStr = new string[6];

    /// <summary>
    /// One paged panel per category, built in LoadShowCases. Only the panel of the current category
    /// is drawn and toggled by CanSlide.
    /// </summary>
    [HideInInspector]
    public HorizontalTouchSlidePanel weaponShowcasePanel;
    [HideInInspector]
    public HorizontalTouchSlidePanel skillShowcasePanel;
    [HideInInspector]
    public HorizontalTouchSlidePanel itemShowcasePanel;
    [HideInInspector]
    public HorizontalTouchSlidePanel innateShowcasePanel;

    /// <summary>
    /// Drag-and-drop places on the left side: five skill places and two item places, filled in
    /// Start from the character's outfit and item package.
    /// </summary>
    PackageBoard skillPackageBoard;
    PackageBoard itemPackageBoard;

    public AudioClip adiWeaponUpgrade;
    public AudioClip adiSuitup;
    public AudioClip adiPurchase;
    public AudioClip adiExit;

    /// <summary>
    /// Snaps the tagged Player object onto the playerPosition anchor and resets its scale, so the
    /// model stands in place before Start runs.
    /// </summary>
    void Awake()
    {
        this.player = GameObject.FindGameObjectWithTag("Player");
        if (this.player != null)
        {
            this.player.transform.position = this.playerPosition.position;
            this.player.transform.rotation = this.playerPosition.rotation;
            this.player.transform.localScale = new Vector3(1f, 1f, 1f);
        }
    }

    
    /// <summary>
    /// Builds everything the first OnGUI needs. selectedGunID must be set before LoadShowCases
    /// runs, because a default weapon passed in from another scene goes through ChangeGun, which
    /// compares against the weapon type of selectedGunID.
    /// </summary>
    void Start()
    {
        this.characterWeaponData = StaticGameData.GetCharacterWeaponData(PlayerStoreData.Instance.selectedCharID);
        selectedGunID = PlayerStoreData.Instance.SelectedChar.outfit.currentGunID;
        selectedItemID = 2001;
        // Opens on the first skill listed for this character, so that list must hold at least one
        // entry.
        selectedSkillID = StaticGameData.CharSkillData[PlayerStoreData.Instance.SelectedChar.charID][0].SkillID;
        GameObject pObj = GameObject.FindGameObjectWithTag("Player");
        if (pObj != null)
        {
            this.charStatus = pObj.GetComponent<CharacterStatus>();
            // Plays the idle clip named by PlayerAnimation on the model's legacy animation
            // component.
            pObj.animation.Play(pObj.GetComponent<PlayerAnimation>().idle.name);
        }

        // Each style is a copy made with the GUIStyle copy constructor, so later edits, such as
        // the per-frame font and colour changes in DrawInfoBoard, leave mySkin unchanged.
        buyItemStyle = new GUIStyle(mySkin.GetStyle("btnBuyItem"));
        buyItemStyle.padding.top = (int)CsGUI.CY(buyItemStyle.padding.top);
        buyItemStyle.fontSize = (int)CsGUI.CY(buyItemStyle.fontSize);

        operateItemStyle = new GUIStyle(mySkin.GetStyle("btnOperateItem"));
        operateItemStyle.padding.top = (int)CsGUI.CY(operateItemStyle.padding.top);
        operateItemStyle.fontSize = (int)CsGUI.CY(operateItemStyle.fontSize);


        goldPriceStyle = new GUIStyle(mySkin.GetStyle("labGoldPrice"));
        goldPriceStyle.fontSize = (int)CsGUI.CY(goldPriceStyle.fontSize);

        diamondPriceStyle = new GUIStyle(mySkin.GetStyle("labDiamondPrice"));
        diamondPriceStyle.fontSize = (int)CsGUI.CY(diamondPriceStyle.fontSize);

        gunInfoStyle = new GUIStyle(mySkin.GetStyle("labGunInfo"));
        gunInfoStyle.fontSize = (int)CsGUI.CY(gunInfoStyle.fontSize);
        
        skillInfoStyle = new GUIStyle(mySkin.GetStyle("labSkillInfo"));
        skillInfoStyle.fontSize = (int)CsGUI.CY(20);

        skillLevelStyle = new GUIStyle(mySkin.GetStyle("labSkillLevel"));
        skillLevelStyle.fontSize = (int)CsGUI.CY(skillLevelStyle.fontSize);

        skillNameStyle = new GUIStyle(mySkin.GetStyle("labSkillName"));
        skillNameStyle.fontSize = (int)CsGUI.CY(skillNameStyle.fontSize);


        // Built from scratch and shared by the innate info text and the attribute list; each of
        // these sets its own size and colour before drawing.
        innateTextStyle = new GUIStyle();
        innateTextStyle.font = mySkin.font;
        innateTextStyle.fontSize = (int)CsGUI.CY(35);
        innateTextStyle.fontStyle = FontStyle.Bold;
        innateTextStyle.normal.textColor = Color.green;


        // Dialog message style. Rich text and word wrap let the scripted texts span the message
        // box.
        infoMessageStyle = new GUIStyle();
        infoMessageStyle.font = mySkin.font;
        infoMessageStyle.fontSize = (int)CsGUI.CY(30);
        infoMessageStyle.normal.textColor = Color.white;
        infoMessageStyle.alignment = TextAnchor.MiddleCenter;
        infoMessageStyle.fontStyle = FontStyle.Bold;
        infoMessageStyle.richText = true;
        infoMessageStyle.wordWrap = true;

        canUseAlterStyle = new GUIStyle(mySkin.GetStyle("labCanUse"));
        canUseAlterStyle.fontSize = (int)CsGUI.CY(canUseAlterStyle.fontSize);


        optionStyle = new GUIStyle(topMenuSkin.GetStyle("btnOption"));
        optionStyle.padding.top = (int)CsGUI.CY(optionStyle.padding.top);
        optionStyle.padding.bottom = (int)CsGUI.CY(optionStyle.padding.bottom);

        numberBgStyle = new GUIStyle(topMenuSkin.GetStyle("labNumber"));
        numberBgStyle.fontSize = (int)CsGUI.CY(35);
        numberBgStyle.padding.top = (int)CsGUI.CY(numberBgStyle.padding.top);
        numberBgStyle.padding.right = (int)CsGUI.CY(numberBgStyle.padding.right);

        gradeNumStyle = new GUIStyle();
        gradeNumStyle.font = mySkin.font;
        gradeNumStyle.fontStyle = FontStyle.Bold;
        gradeNumStyle.fontSize = (int)CsGUI.CY(35);
        gradeNumStyle.padding.top = (int)CsGUI.CY(numberBgStyle.padding.top);
        gradeNumStyle.padding.right = (int)CsGUI.CY(numberBgStyle.padding.right);
        gradeNumStyle.normal.textColor = Color.white;

        levelNumStyle = new GUIStyle(topMenuSkin.GetStyle("labLevelNum"));
        levelNumStyle.fontSize = (int)CsGUI.CY(levelNumStyle.fontSize);

        // Text tables looked up by key or index: shop strings, attribute names and item
        // descriptions.
        scripts = StaticGameScripts.GetSceneScript("Shop");
        attrPanelScripts = StaticGameScripts.GetSceneScript("AttrPanel");
        itemInfoScripts = StaticGameScripts.GetSceneScript("ItemDescribe");
        LoadShowCases();

        // Positions of the five skill places. Places 0 and 1 are locked on the board. EquipSkill
        // fills places 0 and 1 with skills whose SkillType is not 1, and places 2 to 4 with type 1
        // skills.
        Vector2[] startPlaces = new Vector2[5] { 
            new Vector2(CsGUI.CX(240), CsGUI.CY(154)),
            new Vector2(CsGUI.CX(105), CsGUI.CY(154)),
            new Vector2(CsGUI.CX(280), CsGUI.CY(265)),
            new Vector2(CsGUI.CX(175), CsGUI.CY(320)),
            new Vector2(CsGUI.CX(96), CsGUI.CY(411)),
        };
        skillPackageBoard = new PackageBoard(startPlaces);
        skillPackageBoard.commonData = this;
        skillPackageBoard.LockPlace(0);
        skillPackageBoard.LockPlace(1);
        // Outfit skill entries above 5000 are placed as skills; lower values count as empty,
        // matching the empty test in EquipSkill.
        for (int i = 0; i < 5; i++)
        {
            if (PlayerStoreData.Instance.SelectedChar.outfit.currentSkill[i] > 5000)
            {
                skillPackageBoard.AddItem(new DragableSkill(StaticGameData.GetSkillData(
                    PlayerStoreData.Instance.SelectedChar.outfit.currentSkill[i]), true), i);
            }
        }

        //ItemPackage
        Vector2[] itemStartPlaces = new Vector2[2] { 
            new Vector2(CsGUI.CX(190), CsGUI.CY(180)),
            new Vector2(CsGUI.CX(190), CsGUI.CY(360))
        };
        itemPackageBoard = new PackageBoard(itemStartPlaces);
        itemPackageBoard.commonData = this;
        // The item package is refreshed before it is read. Entries above 1000 are placed, and
        // EquipItem treats values below 1000 as empty.
        PlayerStoreData.Instance.RefreshItemPack();
        for (int i = 0; i < 2; i++)
        {
            if (PlayerStoreData.Instance.itemPackage[i] > 1000)
            {
                itemPackageBoard.AddItem(new DragableEquipment(StaticGameData.GetItem(
                    PlayerStoreData.Instance.itemPackage[i])), i);
            }
        }

        // The guide is notified only after the boards and panels exist.
        GuideManager.Instance.OnEnterShop();
    }

    /// <summary>
    /// Builds the four paged panels, two entries per page view, and picks each panel's starting
    /// page. A default category and item ID left in GlobalPlayerInfo.shopSceneInfo by the previous
    /// scene decide the opening tab and selection. The item ID is reset to zero once read, so it
    /// applies to a single visit.
    /// </summary>
    void LoadShowCases()
    {
        List<ITouchSlidePanelView> sliders = new List<ITouchSlidePanelView>();
        int defaultGunPage = 0;
        int currentGunId = PlayerStoreData.Instance.SelectedChar.outfit.currentGunID;
        GlobalPlayerInfo globalData = GameObject.Find("GlobalData").GetComponent<GlobalPlayerInfo>();
        // A weapon requested by another scene becomes the selection. It is put on the model only
        // when the player can use it; otherwise it is only highlighted in the showcase.
        if (globalData.shopSceneInfo.defaultCategory == ShopCategory.Weapon && globalData.shopSceneInfo.defaultItemID != 0)
        {
            currentGunId = globalData.shopSceneInfo.defaultItemID;
            globalData.shopSceneInfo.defaultItemID = 0;
            if (PlayerStoreData.Instance.CanUseGun(currentGunId))
            {
                ChangeGun(StaticGameData.GetWeaponData(currentGunId));
            }
            selectedGunID = currentGunId;
        }

        // Pairs weapons into views and records which page holds the current gun. Example with five
        // weapons: the views are [0,1], [2,3] and [4], and a gun at list index 3 gives j = 2 and
        // page 1. A lone last weapon gets a one-entry view.
        for (int j = 0; j < StaticGameData.WeaponDataList.Count; j += 2)
        {
            GunShowcaseView gsView = null;
            if (currentGunId == StaticGameData.WeaponDataList[j].id ||
            ((j + 1 < StaticGameData.WeaponDataList.Count) && (currentGunId == StaticGameData.WeaponDataList[j + 1].id)))
            {
                defaultGunPage = j / 2;
            }
            if (StaticGameData.WeaponDataList.Count - j > 1)
            {
                gsView = new GunShowcaseView(StaticGameData.WeaponDataList[j], StaticGameData.WeaponDataList[j + 1]);
            }
            else
            {
                gsView = new GunShowcaseView(StaticGameData.WeaponDataList[j]);
            }

            gsView.commonData = this;
            sliders.Add(gsView);
        }
        // Textures are loaded after all views are built.
        foreach (GunShowcaseView gunSlider in sliders)
        {
            gunSlider.LoadTexture();
        }
        weaponShowcasePanel = new HorizontalTouchSlidePanel(CsGUI.CRect(388, 179, 636, 550, UIRelative.AllRelative), sliders, 0, 300);
        // If the chosen page is the last view, it is moved back by one; for example, page 2 of
        // three views becomes page 1.
        if (defaultGunPage == sliders.Count - 1)
        {
            defaultGunPage = sliders.Count - 2;
        }
        weaponShowcasePanel.CurrentIndex = defaultGunPage;

        // Skill views use the same pairing over the selected character's skills, and this panel
        // always opens at its first page.
        sliders = new List<ITouchSlidePanelView>();
        List<SkillData> skillList = StaticGameData.CharSkillData[PlayerStoreData.Instance.selectedCharID];
        for (int j = 0; j < skillList.Count; j += 2)
        {
            SkillShowcaseView skillView = null;
            if (skillList.Count - j > 1)
            {
                skillView = new SkillShowcaseView(skillList[j], skillList[j + 1]);
            }
            else
            {
                skillView = new SkillShowcaseView(skillList[j]);
            }
            skillView.commonData = this;
            skillView.LoadTexture();
            sliders.Add(skillView);
        }
        skillShowcasePanel = new HorizontalTouchSlidePanel(CsGUI.CRect(388, 179, 636, 550, UIRelative.AllRelative), sliders, 0, 300);

        sliders = new List<ITouchSlidePanelView>();
        List<ItemData> itemList = StaticGameData.ItemList;
        List<ItemPackData> itemPackList = StaticGameData.ItemPackList;
        // Item packs are appended after the plain items, so both share one showcase. DrawInfoBoard
        // reads ItemPackMap for selected IDs of 2100 and up.
        foreach (ItemPackData pack in itemPackList) itemList.Add(pack);
        selectedItemID = itemList[0].ItemID;
        // A default item from another scene replaces the first item as the selection and sets the
        // starting page below.
        if (globalData.shopSceneInfo.defaultCategory == ShopCategory.Package && globalData.shopSceneInfo.defaultItemID != 0)
        {
            selectedItemID = globalData.shopSceneInfo.defaultItemID;
            globalData.shopSceneInfo.defaultItemID = 0;
        }
        defaultGunPage = 0;
        // Same pairing as the weapons, with defaultGunPage reused for the item page.
        for (int j = 0; j < itemList.Count; j += 2)
        {
            ItemShowcaseView itemView = null;
            if (selectedItemID == itemList[j].ItemID || (j + 1 < itemList.Count && selectedItemID == itemList[j + 1].ItemID))
                defaultGunPage = j / 2;
            if (itemList.Count - j > 1)
            {
                itemView = new ItemShowcaseView(itemList[j], itemList[j + 1]);
            }
            else
            {
                itemView = new ItemShowcaseView(itemList[j]);
            }
            itemView.commonData = this;
            itemView.LoadTexture();
            sliders.Add(itemView);
        }
        itemShowcasePanel = new HorizontalTouchSlidePanel(CsGUI.CRect(388, 179, 636, 550, UIRelative.AllRelative), sliders, 0, 300);
        itemShowcasePanel.CurrentIndex = defaultGunPage;

        sliders = new List<ITouchSlidePanelView>();
        // Each innate view is built from the innate data at the player's current level for that
        // innate.
        PlayerStoreData ps = PlayerStoreData.Instance;
        List<int> innateList = StaticGameData.InnateList;
        selectedInnateID = innateList[0];
        for (int j = 0; j < innateList.Count; j += 2)
        {
            InnateShowcaseView innateView = null;
            if (innateList.Count - j > 1)
	        {
                innateView = new InnateShowcaseView(StaticGameData.GetInnate(innateList[j], ps.GetInnateLvl(innateList[j])), StaticGameData.GetInnate(innateList[j+1], ps.GetInnateLvl(innateList[j+1])));
	        }
            else
            {
                innateView = new InnateShowcaseView(StaticGameData.GetInnate(innateList[j], ps.GetInnateLvl(innateList[j])));
            }
            innateView.commonData = this;
            innateView.LoadTexture();
            sliders.Add(innateView);
        }
        innateShowcasePanel = new HorizontalTouchSlidePanel(CsGUI.CRect(388, 179, 636, 550, UIRelative.AllRelative), sliders, 0, 300);
        category = GameObject.Find("GlobalData").GetComponent<GlobalPlayerInfo>().shopSceneInfo.defaultCategory;
    }

    /// <summary>
    /// Turns one-finger drags over the left model area into rotation about the vertical axis. The
    /// touch count is checked before touches[0] is read, and rotation stops once the finger lifts
    /// or leaves the area.
    /// </summary>
    private void Update()
    {
        if (rotateModel && Input.touchCount < 1)
        {
            rotateModel = false;
        }
        if (rotateModel)
        {
            // Uses the negative x delta, so dragging right by 10 pixels turns the model by -10
            // degrees about Vector3.up. The anchor turns too, so a model rebuilt by ChangeGun,
            // which copies the anchor's rotation, keeps the same angle.
            Quaternion deltaRotation = Quaternion.AngleAxis(-Input.touches[0].deltaPosition.x, Vector3.up);
            player.transform.rotation *= deltaRotation;
            playerPosition.rotation *= deltaRotation;

            if (Input.touchCount < 1)
            {
                rotateModel = false;
            }
            else if (!CsGUI.CRect(0, 130, 280, 500, UIRelative.AllRelative).Contains(Input.touches[0].position))
            {
                rotateModel = false;
            }


        }
        // Only a touch that begins inside the area starts rotation; a finger sliding in from
        // elsewhere does not.
        if (Input.touchCount == 1 && Input.touches[0].phase == TouchPhase.Began)
        {
            if (CsGUI.CRect(0, 130, 280, 500, UIRelative.AllRelative).Contains(Input.touches[0].position))
            {
                rotateModel = true;
            }
        }
    }

    /// <summary>
    /// Draws back to front each frame: the left-side content for the current tab, the showcase
    /// backdrop and tabs, the info board, the showcase window, the page dots and finally the top
    /// bar.
    /// </summary>
    void OnGUI()
    {
        GUI.skin = mySkin;
        // With GUI.depth 20, OnGUI scripts that use a lower depth draw above the shop.
        GUI.depth = 20;
        GUI.DrawTexture(CsGUI.CRect(0, 74, 389, 442, UIRelative.AllRelative), innateAttrBg);

        switch (category)
        {
            case ShopCategory.Weapon:
                GUI.DrawTexture(new Rect(-CsGUI.CX(55), CsGUI.CY(36), CsGUI.CX(490), CsGUI.CY(490)), wardrobeTex, ScaleMode.ScaleAndCrop, false, 1);
                break;
            case ShopCategory.Skill:
                this.skillPackageBoard.Draw(new Rect(CsGUI.CX(5), CsGUI.CY(79), CsGUI.CX(350), CsGUI.CY(420)));
                break;
            case ShopCategory.Package:
                this.itemPackageBoard.Draw(new Rect(CsGUI.CX(5), CsGUI.CY(79), CsGUI.CX(350), CsGUI.CY(420)));
                break;
            case ShopCategory.Innate:
                DrawCharAttribute();
                break;
        }

        // 25 strips, each 27 units wide, tile the showcase background from x 389 to 1064.
        for (int i = 0; i < 25; i++)
        {
            GUI.DrawTexture(CsGUI.CRect(389 + 27 * i, 151, 27, 620, UIRelative.AllRelative), showcaseBg);
        }

        GUI.DrawTexture(CsGUI.CRect(334, 145, 55, 625, UIRelative.AllRelative), leftFrame);
        CategorySelection();


        DrawInfoBoard();

        // The window ID equals the category number, and DrawShowCase switches on it to draw the
        // matching panel.
        GUI.Window((int)category, CsGUI.CRect(388, 179, 642, 550, UIRelative.AllRelative), DrawShowCase, string.Empty, "wndShowcase");
        switch (category)
        {
            case ShopCategory.Weapon:
                DrawPageIcon(weaponShowcasePanel);
                break;
            case ShopCategory.Skill:
                DrawPageIcon(skillShowcasePanel);
                break;
            case ShopCategory.Package:
                DrawPageIcon(itemShowcasePanel);
                break;
            case ShopCategory.Innate:
                DrawPageIcon(innateShowcasePanel);
                break;
        }

        DrawTopMenu();
    }

    /// <summary>
    /// Top bar with the exit button, gold and diamond counters with buy buttons, and the level and
    /// experience bar. GUI.skin switches to topMenuSkin for the named styles and back to mySkin at
    /// the end, so later drawing keeps the main skin.
    /// </summary>
    void DrawTopMenu()
    {
        GUI.skin = topMenuSkin;
        if (GUI.Button(CsGUI.CRect(5, 5, 97, 97, UIRelative.AllRelative), string.Empty, optionStyle))
        {
            PlayButtonSound(adiExit);
			GuideManager.Instance.OnExitShop();

            // The model may hold a previewed gun. If the selection differs from the equipped gun,
            // the equipped one is put back on, so the model leaves the shop holding the equipped
            // gun.
            if (selectedGunID != PlayerStoreData.Instance.SelectedChar.outfit.currentGunID)
            {
                ChangeGun(StaticGameData.GetWeaponData(PlayerStoreData.Instance.SelectedChar.outfit.currentGunID));
            }

            // Data is saved before the async load starts. lastLevelName is read for the load and
            // only then set to Shop, so the next scene can return here.
            GameObject.Find("GlobalData").SendMessage("SaveData");
            GetComponent<UISceneLoadingMask>().Show(null);
            Application.LoadLevelAsync(GameObject.Find("GlobalData").GetComponent<GlobalPlayerInfo>().lastLevelName);
            GameObject.Find("GlobalData").GetComponent<GlobalPlayerInfo>().lastLevelName = "Shop";
        }
        GUI.DrawTexture(CsGUI.CRect(25, 29, 56, 49, UIRelative.AllRelative), backIcon);

        GUI.Label(CsGUI.CRect(125, 3, 213, 52, UIRelative.AllRelative), PlayerStoreData.Instance.Gold.ToString("N0"), numberBgStyle);
        GUI.DrawTexture(CsGUI.CRect(100, 0, 55, 58, UIRelative.AllRelative), goldIcon);
        GUI.Label(CsGUI.CRect(410, 3, 213, 52, UIRelative.AllRelative), PlayerStoreData.Instance.Diamond.ToString("N0"), numberBgStyle);
        GUI.DrawTexture(CsGUI.CRect(380, 0, 61, 59, UIRelative.AllRelative), diamondIcon);
        GUI.Label(CsGUI.CRect(690, 3, 213, 52, UIRelative.AllRelative), string.Empty, numberBgStyle);

        // Fraction of the current level's experience, pinned to 1 at MaxLevel. Example: 50 of 200
        // exp gives 0.25, a bar 47.75 units long with its end cap at x 747.75, and the label 25%.
        float progress = PlayerStoreData.Instance.Level == CsConst.MaxLevel ?
            1f:(float)PlayerStoreData.Instance.Exp / (float)StaticGameData.GetLevelExp(PlayerStoreData.Instance.Level);
        
        float endPos = 191 * progress;
        GUI.DrawTexture(CsGUI.CRect(700, 4, endPos, 40, UIRelative.AllRelative), expBar, ScaleMode.StretchToFill);
        GUI.DrawTexture(CsGUI.CRect(700 + endPos, 4, 6, 40, UIRelative.AllRelative), expBarEnd);
        GUI.DrawTexture(CsGUI.CRect(670, 0, 58, 56, UIRelative.AllRelative), gradeIcon);
        GUI.Label(CsGUI.CRect(688, 17, 20, 15, UIRelative.AllRelative), PlayerStoreData.Instance.Level.ToString(), levelNumStyle);
        GUI.Label(CsGUI.CRect(770, 3, 50, 52, UIRelative.AllRelative), 
            PlayerStoreData.Instance.Level == CsConst.MaxLevel ? "Max" : ((int)(progress * 100) + "%"), gradeNumStyle);

        // Either the small buy icon or the whole counter opens the purchase panel; the transparent
        // Label-styled button makes the counter clickable. CanSlide(false) disables the current
        // showcase, and OnPurchasePanelClose enables it again.
        if (GUI.Button(CsGUI.CRect(320, 10, 30, 30, UIRelative.AllRelative), string.Empty, "btnBuy") ||
            GUI.Button(CsGUI.CRect(125, 3, 213, 52, UIRelative.AllRelative), string.Empty, "Label"))
        {
            GetComponent<MoneyPurchasePanel>().ShowBuyGold();
            CanSlide(false);
        }
        if (GUI.Button(CsGUI.CRect(600, 10, 30, 30, UIRelative.AllRelative), string.Empty, "btnBuy") ||
            GUI.Button(CsGUI.CRect(410, 3, 213, 52, UIRelative.AllRelative), string.Empty, "Label"))
        {
            GetComponent<MoneyPurchasePanel>().ShowBuyDiamond();
            CanSlide(false);
        }

        if (GUI.Button(CsGUI.CRect(690, 3, 213, 52, UIRelative.AllRelative), string.Empty, "Label"))
        {
        }

        GUI.skin = mySkin;
    }

    /// <summary>
    /// Details of the current tab's selection in the lower left. skillInfoStyle is shared and
    /// changed in place, so each branch sets size and colour before drawing, and the weapon branch
    /// resets the colour to white when done.
    /// </summary>
    void DrawInfoBoard()
    {
        GUI.DrawTexture(CsGUI.CRect(0, 478, 387, 293, UIRelative.AllRelative), infoBg);
        switch (category)
        {
            case ShopCategory.Weapon:
                skillInfoStyle.fontSize = (int)CsGUI.CY(25);
                WeaponData selectedGun = StaticGameData.GetWeaponData(selectedGunID);
                GUI.Label(CsGUI.CRect(40, 550, 300, 45, UIRelative.AllRelative), selectedGun.WeaponName, skillInfoStyle);
                // The selected gun's power is read at the grade the player owns, or grade 0 if the
                // gun is not owned. It is compared with the equipped gun at that gun's own grade:
                // green when higher, red when lower, white when equal.
                int selectedGunGrade = 0;
                int currentGunPower = StaticGameData.GetWeaponData(PlayerStoreData.Instance.SelectedChar.outfit.currentGunID).power[
                    PlayerStoreData.Instance.GetGun(PlayerStoreData.Instance.SelectedChar.outfit.currentGunID).grade];
                CharacterArmData selectedGunData = PlayerStoreData.Instance.GetGun(selectedGunID);
                if (selectedGunData != null)
                {
                    selectedGunGrade = selectedGunData.grade;
                }
                skillInfoStyle.fontSize = (int)CsGUI.CY(30);
                skillInfoStyle.normal.textColor = Color.white;
                GUI.Label(CsGUI.CRect(40, 600, 230, 45, UIRelative.AllRelative), scripts.GetScript("GunPower") + ": ", skillInfoStyle);
                if (currentGunPower < selectedGun.power[selectedGunGrade])
                {
                    skillInfoStyle.normal.textColor = Color.green;
                }
                else if (currentGunPower > selectedGun.power[selectedGunGrade])
                {
                    skillInfoStyle.normal.textColor = Color.red;
                }
                GUI.Label(CsGUI.CRect(200, 600, 230, 45, UIRelative.AllRelative), selectedGun.power[selectedGunGrade].ToString(), skillInfoStyle);
                
                // Next-grade power is shown only for owned guns whose grade + 1 is below 7.
                // Example: an owned grade 2 gun also shows power[3].
                if (selectedGunData != null && selectedGunGrade + 1 < 7)
                {
                    skillInfoStyle.normal.textColor = Color.white;
                    GUI.Label(CsGUI.CRect(40, 650, 230, 30, UIRelative.AllRelative), scripts.GetScript("NextLevel") + ": ", skillInfoStyle);
                    if (currentGunPower < selectedGun.power[selectedGunGrade + 1])
                    {
                        skillInfoStyle.normal.textColor = Color.green;
                    }
                    else if (currentGunPower > selectedGun.power[selectedGunGrade + 1])
                    {
                        skillInfoStyle.normal.textColor = Color.red;
                    }
                    GUI.Label(CsGUI.CRect(200, 650, 230, 45, UIRelative.AllRelative), selectedGun.power[selectedGunGrade + 1].ToString(), skillInfoStyle);
                }
                skillInfoStyle.normal.textColor = Color.white;
                break;
            case ShopCategory.Skill:
                skillInfoStyle.fontSize = (int)CsGUI.CY(20);
                SkillData selectedSkill = StaticGameData.GetSkillData(selectedSkillID);
                if (StaticGameData.GetSkillData(selectedSkillID) != null)
                {
                    skillInfoStyle.normal.textColor = Color.green;

                    CharacterSkillData skillData = PlayerStoreData.Instance.SelectedChar.GetSkill(selectedSkillID);
                    // A skill not yet learned is described at level 1. The next-level lines appear
                    // only while the level is below MaxSkillLv.
                    int skillLevel = skillData != null ? skillData.skillLevel : 1;

                    GUI.Label(CsGUI.CRect(50, 530, 200, 25, UIRelative.AllRelative), StaticGameData.GetSkillData(selectedSkillID).SkillName + " Lv " + skillLevel, skillInfoStyle);
                    skillInfoStyle.normal.textColor = Color.white;
                    GUI.Label(CsGUI.CRect(50, 555, 270, 75, UIRelative.AllRelative),
                        GetSkillDescribe(selectedSkill, skillLevel)
                        , skillInfoStyle);

                    if (skillLevel < selectedSkill.MaxSkillLv)
                    {
                        skillInfoStyle.normal.textColor = Color.green;
                        GUI.Label(CsGUI.CRect(50, 630, 200, 25, UIRelative.AllRelative),
                            StaticGameData.GetSkillData(selectedSkillID).SkillName + " Lv " + (skillLevel + 1), skillInfoStyle);
                        skillInfoStyle.normal.textColor = Color.white;
                        GUI.Label(CsGUI.CRect(50, 655, 270, 75, UIRelative.AllRelative),
                              GetSkillDescribe(selectedSkill, skillLevel + 1), skillInfoStyle);
                    }
                }
                break;
            case ShopCategory.Package:
                skillInfoStyle.fontSize = (int)CsGUI.CY(20);
                // IDs below 2100 take their text from the item description table under the key Des
                // plus the ID, for example Des2001. Higher IDs use the pack's own Describe.
                if (this.selectedItemID < 2100)
                {
                    GUI.Label(CsGUI.CRect(40, 550, 300, 280, UIRelative.AllRelative),
                          itemInfoScripts.GetScript("Des" + this.selectedItemID), skillInfoStyle);
                }
                else
                {
                    GUI.Label(CsGUI.CRect(40, 550, 300, 280, UIRelative.AllRelative),
                          StaticGameData.ItemPackMap[selectedItemID].Describe, skillInfoStyle);
                }
                break;
            case ShopCategory.Innate:
                // Two labels share one rectangle. The green label holds the name and headings
                // separated by blank lines, and the white label starts with a newline so its text
                // fills the gaps between the headings.
                if (selectedInnateID > 0)
                {
                    PlayerStoreData ps = PlayerStoreData.Instance;
                    // Level 0 means not learned, and isMaxLvl holds when GetNextInnateLvl returns
                    // the current level. In either case only the next-level data is shown. The
                    // displayed level is 1 before the innate is learned.
                    bool isBelowFirstLvl = ps.GetInnateLvl(selectedInnateID) == 0;
                    bool isMaxLvl = ps.GetInnateLvl(selectedInnateID) == ps.GetNextInnateLvl(selectedInnateID);
                    
                    InnateData currentInnate = StaticGameData.GetInnate(selectedInnateID, ps.GetInnateLvl(selectedInnateID));
                    InnateData nextInnate = StaticGameData.GetInnate(selectedInnateID, ps.GetNextInnateLvl(selectedInnateID));
                    int displayCurrentLvl = isBelowFirstLvl ? 1 : currentInnate.InnateLV;
                    
                    innateTextStyle.fontSize = (int)CsGUI.CY(20);
					innateTextStyle.normal.textColor = Color.green;
                    GUI.Label(CsGUI.CRect(45, 535, 300, 280, UIRelative.AllRelative), nextInnate.InnateName + " Lv" + (displayCurrentLvl) + "\n\n" + 
						(isBelowFirstLvl || isMaxLvl ? string.Empty : (scripts.GetScript("NextLevel") + "\n\n")) + 
						scripts.GetScript("InnateReq"), innateTextStyle);
                    innateTextStyle.normal.textColor = Color.white;
                    if (isBelowFirstLvl || isMaxLvl)
                    {
                        GUI.Label(CsGUI.CRect(45, 535, 300, 280, UIRelative.AllRelative), "\n" + nextInnate.InnateDes + "\n\n" +
							scripts.GetScript("InnateCharLvl") + " : " + nextInnate.NeedCharLV +
							"\n" + scripts.GetScript("InnateReqGold") + " : " + nextInnate.Gold + "\n" +
							scripts.GetScript("InnateCD") + " : " + CsUtil.GetFullStrBySeconds(nextInnate.InnateCDTime), innateTextStyle);
                    }
                    else
                    {
                        GUI.Label(CsGUI.CRect(45, 535, 300, 280, UIRelative.AllRelative), "\n" + currentInnate.InnateDes + "\n\n" +
							nextInnate.InnateDes + "\n\n" +
							scripts.GetScript("InnateCharLvl") + " : " + nextInnate.NeedCharLV +
							"\n" + scripts.GetScript("InnateReqGold") + " : " + nextInnate.Gold + "\n" +
							scripts.GetScript("InnateCD") + " : " + CsUtil.GetFullStrBySeconds(nextInnate.InnateCDTime), innateTextStyle);
                    }
                }

                break;
        }


    }

    /// <summary>
    /// Returns the cached description of a skill at a level, building it on first use. The key is
    /// SkillID * 10 + level; for example, skill 5003 at level 2 gives 50032.
    /// </summary>
    string GetSkillDescribe(SkillData skillData, int level)
    {
        if (this.skillDescribe == null)
        {
            this.skillDescribe = new Dictionary<int, StringBuilder>();
        }
        if (!this.skillDescribe.ContainsKey(skillData.SkillID * 10 + level))
        {
            SetSkillDescribe(skillData, level);
        }
        return this.skillDescribe[skillData.SkillID * 10 + level].ToString();
    }
    /// <summary>
    /// Rebuilds one cache entry. Any old entry is removed first because Dictionary.Add throws on a
    /// duplicate key. Skills with a nonzero SkillType get a cooldown line from script 9 with the
    /// time in seconds. The level description follows after a newline, so type 0 text starts with
    /// an empty line.
    /// </summary>
    void SetSkillDescribe(SkillData skillData, int level)
    {
        if (this.skillDescribe == null)
        {
            this.skillDescribe = new Dictionary<int, StringBuilder>();
        }
        if (this.skillDescribe.ContainsKey(skillData.SkillID * 10 + level))
        {
            this.skillDescribe.Remove(skillData.SkillID * 10 + level);
        }
        StringBuilder s = new StringBuilder();
        if (skillData.SkillType != 0)
        {
            s.Append(scripts.GetScript(9) + " : " + skillData.GetCdTime(level) + "s");
        }
        s.Append("\n" + StaticGameData.GetSkillData(skillData.SkillID).GetDescribe(level));
        this.skillDescribe.Add(skillData.SkillID * 10 + level, s);
    }

    /// <summary>
    /// Lists six character attributes; line i pairs attribute-panel script i with the value for
    /// CharAttr i + 1. rect is a copy of the Rect struct, so stepping its y leaves attributePos
    /// unchanged. Because y is stepped before each label, the first line sits one attributeHeight
    /// below attributePos.
    /// </summary>
    void DrawCharAttribute()
    {
        innateTextStyle.normal.textColor = Color.white;
        innateTextStyle.fontSize = (int)CsGUI.CY(35);
		Rect rect = attributePos;
        for (int i = 0; i < attributeStr.Length; ++i)
        {
            attributeStr[i] = attrPanelScripts.GetScript(i) + InnateManager.GetAttrStrById((CharAttr)(i+1));
            rect.y += attributeHeight;
            GUI.Label(rect, attributeStr[i], innateTextStyle);
        }
    }

    /// <summary>
    /// Draws tabs 4 down to 0 so that lower tabs overlap higher ones, then draws the selected tab
    /// last, on top. Tab i sits at x 360 + 123 * i; for example, tab 2 is at 606.
    /// </summary>
    void CategorySelection()
    {
        for (int i = 4; i >= 0; i--)
        {
            if ((int)category != i)
            {
                GUI.DrawTexture(CsGUI.CRect(360 + i * 123, 88, 183, 64, UIRelative.AllRelative), disableTag);
            }
            if (i != 0)
            {
                // GUI.Toggle returns true every frame while the tab is on, so the extra test stops
                // the selected tab from re-running the guide callback each frame.
                if (GUI.Toggle(CsGUI.CRect(380 + i * 123, 88, 123, 64, UIRelative.AllRelative), (int)category == i, string.Empty, "noneToggle") && (int)category != i)
                {
                    category = (ShopCategory)i;
					GuideManager.Instance.OnSelectShopCategory();
                }
                GUI.DrawTexture(CsGUI.CRect(445 - onNormalCategoryIcons[i].width * 0.5f + i * 123, 85, onNormalCategoryIcons[i].width, onNormalCategoryIcons[i].height, UIRelative.AllRelative), normalCategoryIcons[i]);
            }
            else
            {
                // Tab 0 has no toggle. Its area holds the diamond icon, whose button below opens
                // the diamond purchase panel.
                GUI.Label(CsGUI.CRect(380 + i * 123, 88, 123, 64, UIRelative.AllRelative), string.Empty, "noneToggle");
            }
        }

        GUI.DrawTexture(CsGUI.CRect(360 + (int)category * 123, 78, 176, 114, UIRelative.AllRelative), enableTag);
        GUI.DrawTexture(CsGUI.CRect(435 - onNormalCategoryIcons[(int)category].width * 0.5f + (int)category * 123, 88,
            onNormalCategoryIcons[(int)category].width, onNormalCategoryIcons[(int)category].height, UIRelative.AllRelative), onNormalCategoryIcons[(int)category]);

        GUI.DrawTexture(CsGUI.CRect(390, 93, 65, 63, UIRelative.AllRelative), diamondCategoryIcon);
        if (GUI.Button(CsGUI.CRect(380, 93, 85, 63, UIRelative.AllRelative), string.Empty, "Label"))
        {
            GetComponent<MoneyPurchasePanel>().ShowBuyDiamond();
            CanSlide(false);
        }
    }

    /// <summary>
    /// Window callback; i is the window ID passed from OnGUI, which is the category number.
    /// </summary>
    void DrawShowCase(int i)
    {
        switch (i)
        {
            case (int)ShopCategory.Weapon:
                weaponShowcasePanel.OnDraw();
                break;
            case (int)ShopCategory.Skill:
                skillShowcasePanel.OnDraw();
                break;
            case (int)ShopCategory.Package:
                itemShowcasePanel.OnDraw();
                break;
            case (int)ShopCategory.Innate:
                innateShowcasePanel.OnDraw();
                break;
        }
    }

    /// <summary>
    /// Centres one dot per page around x 670, with 55 units between dots. Example with 4 pages: the
    /// start is 560 and the dots sit at 560, 615, 670 and 725.
    /// </summary>
    void DrawPageIcon(HorizontalTouchSlidePanel panel)
    {
        float startPos = 670 - 55 * panel.TotalPage * 0.5f;
        for (int i = 0; i < panel.TotalPage; i++)
        {
            GUI.DrawTexture(CsGUI.CRect(startPos + i * 55, 726, 22, 22, UIRelative.AllRelative),
                (i == panel.CurrentPage) ? enablePageIcon : disablePageIcon);
        }
    }

    /// <summary>
    /// Puts a weapon on the displayed model. If it has the same weapon type as the gun of
    /// selectedGunID, the existing model is changed. Otherwise the model is destroyed and rebuilt
    /// under the character name plus the weapon type, placed on the anchor and kept across scene
    /// loads. Callers update selectedGunID only after this call, as BuyGun does, because the
    /// comparison needs the old selection.
    /// </summary>
    public void ChangeGun(WeaponData weaponData)
    {
        if (StaticGameData.GetWeaponData(selectedGunID).weaponType == weaponData.weaponType)
        {
            this.player = CharacterModelManager.ChangeSameTypeGun(this.player, weaponData);
        }
        else
        {
            string characterName = PlayerStoreData.Instance.SelectedChar.charName + "-" + weaponData.weaponType;
            Destroy(this.player);
            this.player = CharacterModelManager.CreateNewCharacter(characterName, weaponData);
            this.player.transform.position = this.playerPosition.position;
            this.player.transform.rotation = this.playerPosition.rotation;

            DontDestroyOnLoad(this.player);
        }
        Debug.Log(" player.GetComponent<Weapon>().gunTransforms=" + player.GetComponent<Weapon>().gunTransforms.Length);
        // Plays the second AudioSource on the first gun transform, so the weapon needs at least
        // one gun transform carrying two AudioSources.
        player.GetComponent<Weapon>().gunTransforms[0].GetComponents<AudioSource>()[1].Play();
        
    }

    /// <summary>
    /// payType 0 charges gold and any other value charges diamonds. On success the price, at least
    /// 1, is deducted, and the gun is recorded, shown, selected and equipped, then counted and
    /// reported. Otherwise a not-enough-money dialog for that currency opens.
    /// </summary>
    public void BuyGun(WeaponData weaponData)
    {
		GuideManager.Instance.OnBuyGun();
        if (weaponData.payType == 0)
        {
            if (PlayerStoreData.Instance.Gold >= weaponData.Price)
            {
                PlayButtonSound(adiPurchase);
                PlayerStoreData.Instance.Gold -= Mathf.Max(1, weaponData.Price);
                PlayerStoreData.Instance.BuyGun(weaponData.id);
                ChangeGun(weaponData);
                selectedGunID = weaponData.id;
                PlayerStoreData.Instance.SelectedChar.outfit.currentGunID = weaponData.id;
                
                Counter.OnGetWeapon();
                MobclickAgent.OnBuyWeapon(weaponData.id, weaponData.WeaponName, weaponData.weaponType);
            }
            else
            {
                ShowNotEnoughMoneyBroad(true);
            }
        }
        else
        {
            if (PlayerStoreData.Instance.Diamond >= weaponData.Price)
            {
                PlayButtonSound(adiPurchase);
                PlayerStoreData.Instance.Diamond -= Mathf.Max(1, weaponData.Price);
                PlayerStoreData.Instance.BuyGun(weaponData.id);
                ChangeGun(weaponData);
                selectedGunID = weaponData.id;
                PlayerStoreData.Instance.SelectedChar.outfit.currentGunID = weaponData.id;
                
                Counter.OnGetWeapon();
                MobclickAgent.OnBuyWeapon(weaponData.id, weaponData.WeaponName, weaponData.weaponType);
            }
            else
            {
                ShowNotEnoughMoneyBroad(false);
            }
        }
    }

    /// <summary>
    /// Finds the first place whose outfit entry is below 5000 within the range for the skill's type
    /// and adds the skill there: SkillType 1 uses places 2 to 4, and other types use places 0 and
    /// 1.
    /// </summary>
    public void EquipSkill(int skillID)
    {
        PlayButtonSound(adiSuitup);
        this.selectedSkillID = skillID;
        SkillData skillData = StaticGameData.GetSkillData(skillID);
        DragableSkill equipSkill = new DragableSkill(skillData, skillData.SkillType == 1);
        int emptyIndex = 0;
        if (skillData.SkillType == 1)
        {
            emptyIndex = 2;
            for (; emptyIndex < 5; emptyIndex++)
            {
                if (PlayerStoreData.Instance.SelectedChar.outfit.currentSkill[emptyIndex] < 5000) break;
            }
        }
        else
        {
            emptyIndex = 0;
            for (; emptyIndex < 2; emptyIndex++)
            {
                if (PlayerStoreData.Instance.SelectedChar.outfit.currentSkill[emptyIndex] < 5000) break;
            }
        }
        this.skillPackageBoard.AddItem(equipSkill, emptyIndex);
    }

    /// <summary>
    /// UseGold(level) picks the currency for this level. Returns true after paying and upgrading,
    /// or false after opening the matching not-enough-money dialog. The skill becomes the selection
    /// either way, so the info board shows it.
    /// </summary>
    public bool UpgradeSkill(SkillData skillData, int level)
    {
		GuideManager.Instance.OnTryUpgradeSkill();
        this.selectedSkillID = skillData.SkillID;
        if (skillData.UseGold(level))
        {
            if (PlayerStoreData.Instance.Gold >= skillData.GetUpgradePrice(level))
            {
                PlayerStoreData.Instance.Gold -= Mathf.Max(1, skillData.GetUpgradePrice(level));
                PlayerStoreData.Instance.SelectedChar.UpgradeSkill(skillData.SkillID, level);
                
                return true;
            }
            ShowNotEnoughMoneyBroad(true);
            return false;
        }
        else
        {
            if (PlayerStoreData.Instance.Diamond >= skillData.GetUpgradePrice(level))
            {
                PlayerStoreData.Instance.Diamond -= Mathf.Max(1, skillData.GetUpgradePrice(level));
                PlayerStoreData.Instance.SelectedChar.UpgradeSkill(skillData.SkillID, level);
                
                return true;
            }
            ShowNotEnoughMoneyBroad(false);
            return false;
        }
    }

    /// <summary>
    /// Uses the first item place below 1000. When both places hold items, the new item goes to
    /// place 0.
    /// </summary>
    public void EquipItem(int itemID)
    {
        PlayButtonSound(adiSuitup);
        this.selectedItemID = itemID;
        ItemData itemData = StaticGameData.GetItem(itemID);
        DragableEquipment equipItem = new DragableEquipment(itemData);
        int emptyIndex = 0;
        for (; emptyIndex < 2; emptyIndex++)
        {
            if (PlayerStoreData.Instance.itemPackage[emptyIndex] < 1000) break;
        }

        if (emptyIndex < 2)
        {
            this.itemPackageBoard.AddItem(equipItem, emptyIndex);
        }
        else
        {
            this.itemPackageBoard.AddItem(equipItem, 0);
        }
    }

    /// <summary>
    /// Clears only the first place holding itemID, both in PlayerStoreData and on the board.
    /// </summary>
    public void UnloadItem(int itemID)
    {
        for (int i = 0; i < 2; i++)
        {
            if (PlayerStoreData.Instance.itemPackage[i] == itemID)
            {
                PlayerStoreData.Instance.itemPackage[i] = 0;
                this.itemPackageBoard.RemoveItem(i);
                break;
            }
        }
    }

    /// <summary>
    /// Opens the dialog drawn by ShowNeedCheess. Confirming it switches to the item tab with item
    /// 2006 selected, as handled in OnInfoBoardYes.
    /// </summary>
    public void NotReachLevelAquire()
    {
        this.gameObject.GetComponent<CommonInfoBroad>().ShowInfoBroad(Board.ITEM_RECOMMENDCHEESS, ShowNeedCheess, this.scripts.GetScript("Buy"), this.scripts.GetScript("Back"));
    }

    /// <summary>
    /// Remembers the suggested character, so that confirming sends the player to the hero selection
    /// scene with that character preselected.
    /// </summary>
    public void OnUseInvalideGun(int recommendCharID)
    {
        this.recommendWeaponCharID = recommendCharID;
        this.gameObject.GetComponent<CommonInfoBroad>().ShowInfoBroad(Board.SWITCH_CHARACTER, ShowSwitchCharacter, this.scripts.GetScript("Switch"), this.scripts.GetScript("Back"));
    }

    /// <summary>
    /// Single-button dialog describing the selected pack. Sliding stays off until OK reaches
    /// OnInfoBoardYes.
    /// </summary>
    public void PurchaseItemPack()
    {
        this.gameObject.GetComponent<CommonInfoBroad>().ShowInfoBroad(Board.PURCHASE_PACK, ShowPurchaseItemPack, this.scripts.GetScript("OK"));
        CanSlide(false);
    }

    /// <summary>
    /// Acts on the confirm button of the dialog identified by boardID.
    /// </summary>
    void OnInfoBoardYes(Board boardID)
    {
        if (boardID == Board.NEED_GOLD)
        {
            this.gameObject.GetComponent<MoneyPurchasePanel>().ShowBuyGold();
        }
        else if (boardID == Board.NEED_DIAMOND)
        {
            this.gameObject.GetComponent<MoneyPurchasePanel>().ShowBuyDiamond();
        }
        else if (boardID == Board.NEED_DIAMOND_TO_BUY_GOLD)
        {
            // OnNotEnoughDiamond deactivated the purchase panel for this dialog; here the diamond
            // shop is shown and the panel reactivated.
            this.gameObject.GetComponent<MoneyPurchasePanel>().ShowBuyDiamond();
            this.gameObject.GetComponent<MoneyPurchasePanel>().SetActive(true);
        }
        else if (boardID == Board.INNATE_REQDIAMOND)
        {
            // Cooldown removal goes ahead only when enough diamonds are held; otherwise the
            // diamond shortage dialog follows.
            if (PlayerStoreData.Instance.Diamond < InnateManager.DiamondToRemoveCD)
            {
                ShowNotEnoughMoneyBroad(false);
            }
            else
            {
                InnateManager.RemoveCD();
				GuideManager.Instance.OnEnsureCancelInnateCD();
            }
        }
        else if (boardID == Board.ITEM_RECOMMENDCHEESS)
        {
            this.category = ShopCategory.Package;
            this.selectedItemID = 2006;
            // Page index 1 covers positions 2 and 3 of the item showcase list.
            this.itemShowcasePanel.CurrentIndex = 1;
        }
        else if (boardID == Board.SWITCH_CHARACTER)
        {
            GameObject.Find("GlobalData").GetComponent<GlobalPlayerInfo>().selectCharSceneInfo.defaultCharID = this.recommendWeaponCharID;
            Application.LoadLevel("SelectHero");
        }
        else if (boardID == Board.PURCHASE_PACK)
        {
            CanSlide(true);
        }
    }

    /// <summary>
    /// Sliding is restored only when the MoneyPurchasePanel component is disabled, so a dialog
    /// closed over an open purchase panel leaves the showcase frozen.
    /// </summary>
    void OnInfoBoardBack(Board id)
    {
        if(! this.gameObject.GetComponent<MoneyPurchasePanel>().enabled)
        {
            CanSlide(true);
        }
        if (id == Board.SWITCH_CHARACTER)
        {
            this.recommendWeaponCharID = 0;
            // Backing out also clears the preselected character handed to the hero selection
            // scene.
            GameObject.Find("GlobalData").GetComponent<GlobalPlayerInfo>().selectCharSceneInfo.defaultCharID = 0;
        }
        else if (id == Board.NEED_DIAMOND_TO_BUY_GOLD)
        {
            this.gameObject.GetComponent<MoneyPurchasePanel>().SetActive(true);
        }
    }

    /// <summary>
    /// Freezes the showcase and opens a Buy/Back dialog for the missing currency. Buy leads to the
    /// matching purchase panel through OnInfoBoardYes.
    /// </summary>
    public void ShowNotEnoughMoneyBroad(bool isGold)
    {
        CanSlide(false);
        if (isGold)
        {
            this.gameObject.GetComponent<CommonInfoBroad>().ShowInfoBroad(Board.NEED_GOLD, ShowNeedGold, this.scripts.GetScript("Buy"), this.scripts.GetScript("Back"));
        }
        else
        {
            this.gameObject.GetComponent<CommonInfoBroad>().ShowInfoBroad(Board.NEED_DIAMOND, ShowNeedDiamond, this.scripts.GetScript("Buy"), this.scripts.GetScript("Back"));
        }
    }

    /// <summary>
    /// Content callbacks passed to ShowInfoBroad; they share one message rectangle and
    /// infoMessageStyle.
    /// </summary>
    void ShowSwitchCharacter()
    {
        GUI.Label(CsGUI.CRect(245, 250, 525, 175, UIRelative.AllRelative), this.scripts.GetScript("SwitchCharacter"), infoMessageStyle);
    }

    void ShowNeedDiamond()
    {
        GUI.Label(CsGUI.CRect(245, 250, 525, 175, UIRelative.AllRelative), this.scripts.GetScript("NoDiamond"), infoMessageStyle);
    }
    void ShowNeedGold()
    {
        GUI.Label(CsGUI.CRect(245, 250, 525, 175, UIRelative.AllRelative), this.scripts.GetScript("NoGold"), infoMessageStyle);
    }
    void ShowNeedCheess()
    {
        GUI.Label(CsGUI.CRect(245, 250, 525, 175, UIRelative.AllRelative), this.scripts.GetScript("NoLevel"), infoMessageStyle);
        // Shows the texture at the Resources path Item/bg_2006 beside the message.
        GUI.DrawTexture(CsGUI.CRect(680, 340, 100, 100, UIRelative.AllRelative), Resources.Load("Item/bg_2006") as Texture2D);
    }
    
    void ShowPurchaseItemPack()
    {
        // Reads the pack by selectedItemID, so the selection must be a key of ItemPackMap while
        // this dialog is open.
        GUI.Label(CsGUI.CRect(245, 265, 525, 175, UIRelative.AllRelative), 
            this.scripts.GetScript("GainPack") + StaticGameData.ItemPackMap[this.selectedItemID].Describe, infoMessageStyle);
    }
    /// <summary>
    /// Replaces the purchase panel with a diamond shortage dialog. The panel is deactivated here,
    /// and both Buy and Back reactivate it in OnInfoBoardYes and OnInfoBoardBack.
    /// </summary>
    void OnNotEnoughDiamond()
    {
        this.gameObject.GetComponent<CommonInfoBroad>().ShowInfoBroad(Board.NEED_DIAMOND_TO_BUY_GOLD, ShowNeedDiamond, this.scripts.GetScript("Buy"), this.scripts.GetScript("Back"));
        this.gameObject.GetComponent<MoneyPurchasePanel>().SetActive(false);
        CanSlide(false);
    }

    /// <summary>
    /// Releases the showcase that was frozen when the purchase panel opened.
    /// </summary>
    void OnPurchasePanelClose()
    {
        CanSlide(true);
    }

    /// <summary>
    /// Turns sliding of the current category's panel on or off. Only that panel changes, so if the
    /// tab changes between freezing and releasing, the first panel keeps its state.
    /// </summary>
    public void CanSlide(bool canSlide)
    {
        switch (this.category)
        {
            case ShopCategory.Weapon:
                this.weaponShowcasePanel.Active = canSlide;
                break;
            case ShopCategory.Skill:
                this.skillShowcasePanel.Active = canSlide;
                break;
            case ShopCategory.Package:
                this.itemShowcasePanel.Active = canSlide;
                break;
            case ShopCategory.Innate:
                this.innateShowcasePanel.Active = canSlide;
                break;
        }
    }
    /// <summary>
    /// Plays the clip once through the SoundFXController on this object.
    /// </summary>
    public void PlayButtonSound(AudioClip clip)
    {
        GetComponent<SoundFXController>().PlayOneShot(clip);
    }
}
