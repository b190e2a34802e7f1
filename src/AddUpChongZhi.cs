/*
 * Builds and shows the cumulative-recharge reward panel. Start reads localized labels, converts
 * each DailyGainS1 table row into an AddUpGiftInfo list of reward entries in AllChong, fills the
 * tier buttons in AddUpContents, then shows one tier's rewards in the PrizeLists slots. Tier
 * clicks come in through ShowClickIdGiftBag, which points the get button either at claiming the
 * tier or at opening the ConversionPanel recharge panel. Claiming grants every entry through
 * PlayerStoreData, marks the tier claimed, saves and rebuilds the lists. AllChong, AddUpContents
 * and the PlayerStoreData state arrays all use the same tier index.
 */
using UnityEngine;
using System.Collections.Generic;

public class AddUpChongZhi : MonoBehaviour {
	//奖励展示信息列表
	public List<GameObject>     PrizeLists;
    //累计充值列表
    public List<GameObject>     AddUpContents;
    //去领取按键 
    public GameObject           GetBtn;
    //标题文字
    public UILabel              PanelTitle;
    //副本文字
    public UILabel              PanelDes;
    //副本栏目
    public UILabel              ContentTitle;
    //奖励文字
    public UILabel              JTLab;
    //领取按钮文字
    public UILabel              BtnGetStr;

    //金币图片
    public Texture              GoldPic;
    //钻石道具图片
    public Texture              DfiPic;
    //四个奖励栏目面板
    public List<Texture>        giftIcons;
    //关闭按钮面板
    public GameObject           btnClose;
    //领取奖励
    public GameObject           btnGetGift;
	/// <summary>
	/// One entry per DailyGainS1 row, rebuilt by InstansItemList; the same index selects the tier
	/// in AddUpContents, AddUpGetPrizeStates and PrizeHaveOrNo.
	/// </summary>
	private List<AddUpGiftInfo>	AllChong;							// 累计充值的所有信息
	
	private int					_flagPositionY = 60;
	private int					CommodityIndex;						// 记录当前点击的是哪个钻石
	/// <summary>
	/// Set by ShowClickIdGiftBag and ShowHasNotRetivingGift and read by GetAllChongZhiItem and
	/// ChangeBtnState, so a claim applies to whichever tier was shown last; it stays 0 until one of
	/// those runs.
	/// </summary>
	private int	                ClickID;							// 记录当前点击的是哪个礼包
	
	
	
	/// <summary>
	/// InstansItemList must run first because InitPanelItemByReId indexes AllChong, which is null
	/// until it is built; InitPrizeToolBar reads giftIcons and AddUpGetPrizeStates at every
	/// AddUpContents index, so those must be at least as long.
	/// </summary>
	void Start () {
       UIEventListener.Get(btnClose).onClick = CloseButtonClick;
       BtnGetStr.text   =   StaticGameScripts.GetSceneScript("SignPanel").GetScript("LingQu");
       PanelTitle.text  =   StaticGameScripts.GetSceneScript("SignPanel").GetScript("TitleStr");
       ContentTitle.text =  StaticGameScripts.GetSceneScript("SignPanel").GetScript("AddUpPaneTitle");
       JTLab.text       =   StaticGameScripts.GetSceneScript("SignPanel").GetScript("FreeGet");
		InstansItemList ();	
        //设置按钮label和Icon
		InitPrizeToolBar ();
        InitPanelItemByReId();
	}
	
	void OnDestroy()
	{
		// Clears the preselected tier so the next opening of this panel falls back to the first
		// unclaimed tier.
		PlayerStoreData.Instance.LocateItem = -1;
	}
    // 关闭按钮点击事件
    void CloseButtonClick(GameObject button)
    {
        Destroy(transform.parent.gameObject);
    }

    /// <summary>
    /// 重新开帐时，初始化具体的信息
    /// </summary>
    void InitPanelItemByReId()
    {
       // A tier preselected through LocateItem, as set by the recharge branch below or by
       // ConversionItemScript.SelfClickWithHasPrize, wins if it is still unclaimed; otherwise the
       // first unclaimed tier is shown and selected. When every tier is claimed nothing is shown
       // or selected.
       if (PlayerStoreData.Instance.LocateItem != -1 && !PlayerStoreData.Instance.AddUpGetPrizeStates[PlayerStoreData.Instance.LocateItem])
       {
           InitPanelItem(AllChong[PlayerStoreData.Instance.LocateItem]);
           AddUpContents[PlayerStoreData.Instance.LocateItem].GetComponent<PrizeItemInfo>().SetSelectState();
       }
       else
       {
           for (int i = 0; i < PlayerStoreData.Instance.AddUpGetPrizeStates.Length; i++)
           {
               if (!PlayerStoreData.Instance.AddUpGetPrizeStates[i])
               {
                    InitPanelItem(AllChong[i]);				
                    AddUpContents[i].GetComponent<PrizeItemInfo>().SetSelectState();
                    return;
               }
           }
       }
    }
    /// <summary>
    /// 显示当前的详细信息
    /// </summary>
    void InitPanelItem(AddUpGiftInfo addUpGift)
    {
        int count = 0;
        //具体礼包道具信息
        List<ShouChongItem> ItemLists    = addUpGift.ShouChongItems;
        // Walks the fixed prize slots, not the items: slot i shows item i when it exists and is
        // hidden otherwise. With 3 items and 4 slots, slots 0 to 2 are filled and slot 3 is
        // hidden.
        for (int i = 0; i < PrizeLists.Count; i++)
        {
            count = i + 1;
            if (i <= ItemLists.Count - 1)
            {
                PrizeLists[i].gameObject.SetActive(true);
                // The icon is looked up by its global object name, Tu_gift1 for slot 0 and so on,
                // so those names must be unique in the scene.
                GameObject currorIcon = GameObject.Find("Tu_gift" + count);
                // Only a diamond or character icon in the first slot is resized to 100 by 120;
                // weapons get 150 by 120 in any slot, and other types keep whatever scale the icon
                // already has.
                if (ItemLists[i].ItemType == ShouChongItemType.diamond || ItemLists[i].ItemType == ShouChongItemType.unLockChar)
                {
                    if (i == 0)
                        currorIcon.transform.localScale = new Vector3(100,120,1);
                }
                if(ItemLists[i].ItemType == ShouChongItemType.Weapon)
                {
                    currorIcon.transform.localScale = new Vector3(150, 120, 1);
                }
                currorIcon.GetComponent<UITexture>().mainTexture = ItemLists[i].ShouChongTexture;
                // The count label is the first UILabel under the slot's first child; for weapons
                // and characters it holds descriptive text rather than a number.
                PrizeLists[i].transform.GetChild(0).GetComponentInChildren<UILabel>().text = ItemLists[i].ShouChongItemNum;
            }//多余的框隐藏
            else
            {
                PrizeLists[i].gameObject.SetActive(false);
            }
        }
    }
    //设置按钮的Icon和Label
    void InitPrizeToolBar()
    {
        // Builds one PrizeTemp per tier button; tier 0 gets the first-recharge hint and tier i the
        // text OneChongZhi, then AddUpDiamondNum[i], then Diamonds.
        for (int i = 0; i < AddUpContents.Count ; i++ )
        {
            PrizeTemp _temp = new PrizeTemp();
            _temp.ArrayId    = i;
            if (i == 0)
            {
               _temp.ReveakStrInfo = StaticGameScripts.GetSceneScript("SignPanel").GetScript("FirstChongZhiTiShi");
            }
            else
            {
               _temp.ReveakStrInfo = StaticGameScripts.GetSceneScript("SignPanel").GetScript("OneChongZhi") + 
                CsConst.AddUpDiamondNum[i] + StaticGameScripts.GetSceneScript("SignPanel").GetScript("Diamonds");
            }
            _temp.ReveakIcon = giftIcons[i];
            // GetState mirrors whether the tier is claimed; Selection is true only for the tier
            // preselected through LocateItem, so with LocateItem at -1 no button is marked here.
            if (PlayerStoreData.Instance.AddUpGetPrizeStates[i])
            {
               _temp.GetState = true;
            }
            else
            {
               _temp.GetState = false;
            }
            if (PlayerStoreData.Instance.LocateItem != -1 && i == PlayerStoreData.Instance.LocateItem)
            {
                _temp.Selection = true;
            }
            else
            {
                _temp.Selection = false;
            }
            AddUpContents[i].GetComponent<PrizeItemInfo>().SettingItem(_temp);
        }
    }

    /// <summary>
    /// 实例化具体的礼包物品信息
    /// </summary>
    void InstansItemList()
    {
        // Reused for every row and cleared at its end; it lists the reward kinds in display order,
        // which also sets each entry's Id.
        List<ShouChongItemType> tmpTypeLists = new List<ShouChongItemType>();
        AllChong = new List<AddUpGiftInfo>();
        List<DailyGainS1>      tmpList = StaticGameData.SignRewardS.DailyGainS1;
        int iCurrorNum = -1;
        bool hasMoney = false;
        for (int i = 0; i < tmpList.Count; i++)
        {
            AddUpGiftInfo addUpInfo = new AddUpGiftInfo();
            List<ShouChongItem> tempItemList = new List<ShouChongItem>();
            // IDs and counts are parallel space-separated lists, so the count for strIDS[j] is
            // itemNum[j]; an ID that is not an integer makes int.Parse throw.
            string[] strIDS  = tmpList[i].GainItemIDs.Split(' ');
		    string[] itemNum = tmpList[i].ItemNum.Split(' ');
            int GainGold = tmpList[i].GainGold;
            int GainMoney = tmpList[i].GainMoney;
            int GainWeapon = tmpList[i].GainWeapon;
            hasMoney = false;
            //解锁新职业 + 金币
            if (int.Parse(strIDS[0]) - 4 <= 0 && GainWeapon == 0)
            {
                tmpTypeLists.Add(ShouChongItemType.unLockChar);
                
            }
            //武器包 + 金币
            else if (GainWeapon != 0)
            {
                tmpTypeLists.Add(ShouChongItemType.Weapon);
                
            }
            //钻石
            else if (GainWeapon == 0)
            {
                tmpTypeLists.Add(ShouChongItemType.diamond);
                hasMoney = true;
            }
            //道具包的信息地址
            for (int j = 0; j < strIDS.Length; j++)
            {
                if (int.Parse(strIDS[j]) != 4)
                {
                    tmpTypeLists.Add(ShouChongItemType.item);
                }
            }
            if (!hasMoney)
            {
               tmpTypeLists.Add(ShouChongItemType.diamond);
            }
            // Gold always comes last. Example: IDs "4 7 9" with no weapon give unLockChar, item,
            // item, diamond, gold.
            tmpTypeLists.Add(ShouChongItemType.gold);
            iCurrorNum = -1;
            // Turns each kind into an entry; k becomes the entry's Id, its position within the
            // tier.
            for (int k = 0; k < tmpTypeLists.Count; k++)
            {
                ShouChongItem tempItem = null;
                switch (tmpTypeLists[k])
                {
                    case ShouChongItemType.Weapon:
                        tempItem = CreateItemWeapon(k, GainWeapon);
                        break;
                    case ShouChongItemType.diamond:
                        tempItem = CreateItemDiamond(k, GainMoney);
                        break;
                    case ShouChongItemType.gold:
                        tempItem = CreateItemGold(k, GainGold);
                        break;
                    case ShouChongItemType.item:
                        //处理怪具信息
                        iCurrorNum = iCurrorNum + 1;
                        // iCurrorNum walks strIDS in step with the item entries, hopping over one
                        // "4". For "4 7 9" the first item moves from 0 to index 1 (ID 7) and the
                        // second to index 2 (ID 9), each paired with the count at the same index.
                        if (strIDS[iCurrorNum].Equals("4")) { iCurrorNum = iCurrorNum + 1; }
                        tempItem = CreateItems(k, iCurrorNum, itemNum, strIDS);
                        break;
                    case ShouChongItemType.unLockChar:
                        // The unlock entry always refers to character 4, whatever the first ID
                        // was.
                        tempItem = CreateItemChar(k,4);
                        break;
                }
                tempItemList.Add(tempItem);
            }
            addUpInfo.ShouChongItems = tempItemList;
            AllChong.Add(addUpInfo);
            tmpTypeLists.Clear();
        }
        
    }
    /// <summary>
    /// 根据表数据实例化金币ItemInfo的信息
    /// </summary>
    /// <param name="index"></param>
    /// <param name="GoldNum"></param>
    /// <returns></returns>
    ShouChongItem CreateItemGold(int index, int GoldNum)
    {
        // The amount is kept as text; GetAllChongZhiItem parses it back when granting gold.
        return new ShouChongItem()
        {
            Id                          = index,
            ItemType                    = ShouChongItemType.gold,
            ShouChongTexture            = GoldPic,
            ShouChongItemNum            = GoldNum.ToString()
        };
    }
    /// <summary>
    /// 根据表数据实例化钻石ItemInfo的信息
    /// </summary>
    /// <param name="index"></param>
    /// <param name="DiamondNum"></param>
    /// <returns></returns>
    ShouChongItem CreateItemDiamond(int index, int DiamondNum)
    {
        // Kept as text like gold; GetAllChongZhiItem parses it back when adding diamonds.
        return new ShouChongItem()
        {
            Id = index,
            ItemType = ShouChongItemType.diamond,
            ShouChongTexture = DfiPic,
            ShouChongItemNum = DiamondNum.ToString()
        };
    }
    /// <summary>
    /// 根据表资料实例化道具ItemInfo的信息
    /// </summary>
    /// <param name="index"></param>
    /// <param name="forindex"></param>
    /// <param name="itemNums"></param>
    /// <param name="itemPicIds"></param>
    /// <returns></returns>
    ShouChongItem CreateItems(int index, int forindex, string[] itemNums, string[] itemPicIds)
    {
        // The icon comes from Resources at Item/bg_ followed by the ID string, and the count is
        // taken as text from itemNums at the same index.
        return new ShouChongItem()
        {
            Id               = index,
            ItemId           = int.Parse(itemPicIds[forindex]),
            ItemType         = ShouChongItemType.item,
            ShouChongTexture = Resources.Load("Item/bg_" + itemPicIds[forindex]) as Texture,            
            ShouChongItemNum = itemNums[forindex]
        };
    }
    /// <summary>
    /// 根据表中数据实例化武器
    /// </summary>
    /// <returns></returns>
    ShouChongItem CreateItemWeapon(int index, int WeaponID)
    {
        ShouChongItem tmpItem  = new ShouChongItem();
        tmpItem.Id              = index;
        tmpItem.ItemId          = WeaponID;
        tmpItem.ItemType        = ShouChongItemType.Weapon;
        // The weapon is looked up by ID for both the icon path, Shop/bg_ followed by its model
        // name, and the label, which is the ZhanDouLi text followed by its first power value.
        string wapc = StaticGameData.GetWeaponData(WeaponID).modelName;
        tmpItem.ShouChongTexture = Resources.Load("Shop/bg_" + wapc) as Texture;
        tmpItem.ShouChongItemNum  = StaticGameScripts.GetSceneScript("SignPanel").GetScript("ZhanDouLi") + 
        StaticGameData.GetWeaponData(WeaponID).power[0];
        return tmpItem;
    }
    /// <summary>
    /// 解锁人物
    /// </summary>
    ShouChongItem CreateItemChar(int index, int charId)
    {
        // Uses a fixed task icon and a label joining the ToUnlock and CharName4 texts from the
        // SelectCharacter scripts.
        return new ShouChongItem()
        {
            Id = index,
            ItemId = charId,
            ItemType = ShouChongItemType.unLockChar,
            ShouChongTexture = Resources.Load("Task/bg_mission_6") as Texture,
            ShouChongItemNum = StaticGameScripts.GetSceneScript("SelectCharacter").GetScript("ToUnlock") + 
            StaticGameScripts.GetSceneScript("SelectCharacter").GetScript("CharName4")
        };
    }
    /// <summary>
    /// 当点击到某个礼包数列时，显示具体的礼包数列内容信息
    /// </summary>
    /// <param name="clickId"></param>
    public void ShowClickIdGiftBag(int clickId)
    {
        int tempDiamond = 0;
        ClickID = clickId;        
        InitPanelItem(AllChong[clickId]);
        // The total to compare is CumulaRecharge when it is positive and above CumulaFinal, else
        // CumulaFinal: recharge 300 with final 100 gives 300, recharge 0 with final 100 gives 100.
        if (PlayerStoreData.Instance.CumulaRecharge > 0 && PlayerStoreData.Instance.CumulaFinal<PlayerStoreData.Instance.CumulaRecharge)
        {
            tempDiamond = PlayerStoreData.Instance.CumulaRecharge;
        }
        else
        {
            tempDiamond = PlayerStoreData.Instance.CumulaFinal;
        }
        // Tier 0 only needs a first charge, a positive total and no earlier claim. Other tiers
        // need the total to reach CsConst.CommodityDiamondNum for that tier, no earlier claim and
        // PrizeHaveOrNo set; a total of 300 against a threshold of 500 falls to the recharge
        // branch. Each branch replaces btnGetGift's click handler, so only the handler from the
        // latest tier click is active.
        if (clickId == 0 && PlayerStoreData.Instance.HasFirstCharge && tempDiamond > 0 && !PlayerStoreData.Instance.AddUpGetPrizeStates[0])
        {
            GetBtn.SetActive(true);
            //领取累计充值信息
            UIEventListener.Get(btnGetGift).onClick = GetAllChongZhiItem;
        }
        else if (tempDiamond - CsConst.CommodityDiamondNum[clickId] >= 0 && 
            !PlayerStoreData.Instance.AddUpGetPrizeStates[clickId] && PlayerStoreData.Instance.PrizeHaveOrNo[clickId])
        {
            if (!PlayerStoreData.Instance.AddUpGetPrizeStates[clickId])
            {
                GetBtn.SetActive(true);
                UIEventListener.Get(btnGetGift).onClick = GetAllChongZhiItem;
            }
            else
            {
                GetBtn.SetActive(false);
                UIEventListener.Get(btnGetGift).onClick = (GameObject button) => { return; };
            }
        }//显示没有登录的礼包
        else
        {
            // The button now opens the recharge panel: LocateItem remembers the tier so a later
            // opening of this reward panel preselects it, then this panel's parent is destroyed
            // and ConversionPanel is loaded under FunctionPanelParent.
            UIEventListener.Get(btnGetGift).onClick = (GameObject button) =>
            {
                PlayerStoreData.Instance.LocateItem = clickId;
                Destroy(transform.parent.gameObject);
                //打开对应的UIs
                Debug.Log("打开充值面板");
                GameObject tran = Resources.Load("FunctionPanel/ConversionPanel") as GameObject;
                GameObject panel = Instantiate(tran) as GameObject;
                panel.name = "ConversionPanel";
                panel.transform.parent = GameObject.Find("FunctionPanelParent").transform;
                panel.transform.localPosition = new Vector3(0, 0, -400);
                panel.transform.localScale = new Vector3(1, 1, 1);
            };
        }
    }
    /// <summary>
    /// 显示状态已经减到累计数值之后的提示
    /// </summary>
    /// <param name="arrayId"></param>
    public void ShowHasNotRetivingGift(int arrayId)
    {
        // Shows a tier's contents and makes it the claim target without touching the get button or
        // its handler.
        ClickID = arrayId;
        InitPanelItem(AllChong[arrayId]);
    }
    /// <summary>
    ///  注册获取礼包的事件
    /// </summary>
    /// <param name="button"></param>
    public void GetAllChongZhiItem(GameObject button)
    {
        // Proceeds only when exactly one touch is down.
        if (Input.touchCount != 1) return;		
        // Grants each entry by kind; diamond and gold amounts are parsed back from the entry text,
        // while weapons and characters use ItemId.
        List<ShouChongItem> tmpList             = AllChong[ClickID].ShouChongItems;
        for (int i = 0; i < tmpList.Count; i++)
        {
            switch (tmpList[i].ItemType)
            {
                case ShouChongItemType.Weapon: Debug.Log("同步 武器");
                    SyncWeaponData(tmpList[i].ItemId); break;
                case ShouChongItemType.diamond: Debug.Log("同步 道具");
                    SyncTokenData(int.Parse(tmpList[i].ShouChongItemNum), false); break;
                case ShouChongItemType.gold: Debug.Log("同步 金币");
                    SyncTokenData(int.Parse(tmpList[i].ShouChongItemNum), true); break;
                case ShouChongItemType.item: Debug.Log("同步 钻石");
                    SyncItemData(tmpList[i]); break;
                case ShouChongItemType.unLockChar: Debug.Log("解锁 人物");
                    SyncUnLockHero(tmpList[i].ItemId); break;
            }
        }
        //显示新获得的数据
        CommonTools.UpdateToken();
        // The tier is marked claimed, its pending flag cleared, and the recharge total moved into
        // CumulaFinal, so recharge 300 becomes final 300 with recharge 0; SaveData also persists a
        // weapon bought above, which has no save of its own.
        PlayerStoreData.Instance.AddUpGetPrizeStates[ClickID] = true;
        PlayerStoreData.Instance.PrizeHaveOrNo[ClickID] = false;
        PlayerStoreData.Instance.CumulaFinal = PlayerStoreData.Instance.CumulaRecharge;
        PlayerStoreData.Instance.CumulaRecharge = 0;
        PlayerStoreData.Instance.SaveData();
        GetBtn.SetActive(false);
        // Rebuilds AllChong and the tier buttons so the claimed state shows; the prize slots keep
        // showing the tier just claimed.
        ResetPanel();
    }
    /// <summary>
    /// 更改按钮状态
    /// </summary>
    void CheckShowAddUpPanel()
    {
        //处理第一档是否需要解锁第二档显示的逻辑
        if (!PlayerStoreData.Instance.HasFirstCharge && !PlayerStoreData.Instance.HasFirstCharge)
        {
            AddUpContents[0].GetComponent<PrizeItemInfo>().ChangeButtonState(0);            
        }
        else//开通了第一轮累计充值
        {            
            // Finds the first unclaimed tier i and changes the button state of the tier after it,
            // i + 1.
            bool[] AllState = PlayerStoreData.Instance.AddUpGetPrizeStates;
            for (int i = 0; i < AllState.Length; i++)
            {
                if (!AllState[i])
                {
                    AddUpContents[i + 1].GetComponent<PrizeItemInfo>().ChangeButtonState(i+1);
                    return;
                }
            }
        }
    }
    /// <summary>
    /// 刷新界面
    /// </summary>
    void ResetPanel()
    {
        InstansItemList();        
        InitPrizeToolBar();
    }
    /// <summary>
    /// //根据实际情况切换按钮的状态
    /// </summary>
    void ChangeBtnState()
    {
        // Acts only when the tier has a pending prize: the button is hidden if the tier is claimed
        // and shown if not; otherwise GetBtn is left as it is.
        if (PlayerStoreData.Instance.PrizeHaveOrNo[ClickID] && PlayerStoreData.Instance.AddUpGetPrizeStates[ClickID])
        {
            GetBtn.SetActive(false);
        }
        else if (PlayerStoreData.Instance.PrizeHaveOrNo[ClickID] && !PlayerStoreData.Instance.AddUpGetPrizeStates[ClickID])
        {
            GetBtn.SetActive(true);                        
        }
    }
    /// <summary>
    /// 同步道具信息
    /// </summary>
    /// <param name="GetItem"></param>
    void SyncItemData(ShouChongItem GetItem)
    {
        Debug.Log("领取道具");
        // An owned item has its count raised by the granted amount; otherwise BuyItem adds it with
        // that amount.
        if (PlayerStoreData.Instance.HasItem(GetItem.ItemId))
        {
            //有这个道具的前提下
           PlayerStoreData.Instance.GetItem(GetItem.ItemId).number 
               += int.Parse(GetItem.ShouChongItemNum);
        }
        else//购买一个道具
        {
           PlayerStoreData.Instance.BuyItem(GetItem.ItemId,int.Parse(GetItem.ShouChongItemNum));
        }
        PlayerStoreData.Instance.SaveData();
    }
    /// <summary>
    /// 同步武器包
    /// </summary>
    /// <param name="WeaponID"></param>
    void SyncWeaponData(int WeaponID)
    {
        // An already owned weapon is not granted again and nothing is given in its place; this
        // method does not save.
        if (!PlayerStoreData.Instance.HasGun(WeaponID))
        {
            Debug.Log("领取武器");
            PlayerStoreData.Instance.BuyGun(WeaponID);
        }		
    }
    /// <summary>
    /// 同步钻石或者金币的信息，如果是金币则第二个参数为true
    /// </summary>
    /// <param name="Token"></param>
    /// <param name="isGold"></param>
    void SyncTokenData(int Token, bool isGold)
    {
        if (isGold)
        {
            // Gold or diamonds are added and saved at once.
            PlayerStoreData.Instance.Gold += Token;
        }
        else
        {
            PlayerStoreData.Instance.Diamond += Token;
        }
        PlayerStoreData.Instance.SaveData();
    }
    /// <summary>
    /// 解锁人物
    /// </summary>
    /// <param name="charID"></param>
    void SyncUnLockHero(int charID)
    {
        Debug.Log(" SyncUnLockHero charID =" + charID);
        // Character IDs are 1-based here: ID 4 clears charData[3].isLocked.
        PlayerStoreData.Instance.charData[charID - 1].isLocked = false;
        Counter.OnUnlockChar(charID);
		// Unlocking character 4 also grants gun 51 when it is not owned yet.
		if (charID == 4 && !PlayerStoreData.Instance.HasGun(51))
			PlayerStoreData.Instance.BuyGun(51);
        PlayerStoreData.Instance.SaveData();
        // The hero buttons are refreshed only when the SelectHero scene is loaded, through its
        // InPanel object.
        if (Application.loadedLevelName == "SelectHero")
        {
            GameObject.Find("InPanel").GetComponent<EnableSelectHero>().UpdateFourHeroButton();
        }
    }
    /// <summary>
    /// 注册点击右下角GET按钮时的事件
    /// </summary>
    public void SelectedEventWhenClickGET()
    {
        if (PlayerStoreData.Instance.HasFirstCharge && !PlayerStoreData.Instance.HasFirstCharge)
        {
            //得到奖励的按键时注册领取所有的方法HasFirstCharge
            Debug.Log("进入 get  注册得到奖品的方法");
            UIEventListener.Get(btnGetGift).onClick = GetAllChongZhiItem;
        }
        else
        {
            //注册进入第一次充值的方法
            UIEventListener.Get(btnGetGift).onClick = (GameObject button) =>
            {
                // Destroys this panel's parent and opens ConversionPanel like the recharge branch
                // of ShowClickIdGiftBag, but leaves LocateItem unchanged.
                Destroy(transform.parent.gameObject);
                Debug.Log("打开充值面板");
                GameObject tran = Resources.Load("FunctionPanel/ConversionPanel") as GameObject;
                GameObject panel = Instantiate(tran) as GameObject;
                panel.name = "ConversionPanel";
                panel.transform.parent = GameObject.Find("FunctionPanelParent").transform;
                panel.transform.localPosition = new Vector3(0, 0, -400);
                panel.transform.localScale = new Vector3(1, 1, 1);
            };
        }
    }
}
/// <summary>
/// 每档累计充值待领取的礼包
/// </summary>
public class AddUpGiftInfo 
{
    //累计充值对应的档次
    public int GiftLevel{get;set;}
    //累计充值档次里面（除去钻石）
    private List<ShouChongItem> shouChongItems;
    /// <summary>
    /// 是否可以被点击
    /// </summary>
    private bool _canClick;
    /// <summary>
    /// 是否已经点击了
    /// </summary>
    private bool _hasClick;

    /// <summary>
    /// Holds every reward entry of a tier in display order, diamond and gold included, as built by
    /// InstansItemList.
    /// </summary>
    public List<ShouChongItem> ShouChongItems
    {
        get
        {
            return shouChongItems;
        }
        set
        {
            shouChongItems = value;
        }
    }

    public bool CanClick
    {
        get
        {
            return _canClick;
        }
        set
        {
            _canClick = value;
        }
    }

    public bool HasClick
    {
        get
        {
            return _hasClick;
        }
        set
        {
            _hasClick = value;
        }
    }
}
