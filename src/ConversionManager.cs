/*
 * Drives the shop panel that sells diamonds for real money and gold for diamonds. Start subscribes
 * to the success, failure and cancel events of the payment agent chosen by
 * GlobalPlayerInfo.payChannel. It then localizes the labels and builds one item per entry of
 * CsConst.CommodityDiamondNum and CsConst.CommodityGoldNum, diamonds first. A diamond buy goes
 * through AttemptBuyDiamond, which stores the commodity index, shows the waiting panel, and then
 * either credits at once or starts an SDK payment whose success event later credits from the
 * stored index. Crediting updates PlayerStoreData, refreshes the Gold and Diamond labels, and
 * saves. OnDestroy removes the same subscriptions and resets LocateItem.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class ConversionManager : MonoBehaviour
{
    /// <summary>
    /// define item pic temps
    /// </summary>
    public GameObject DiamondNotEnought;

    /// <summary>
    /// A click destroys this panel and opens the first-recharge panel through ShowAddUpPanelEvent.
    /// </summary>
    public GameObject ClickStrShowAdd;

    public GameObject CloseButton;

    /// <summary>
    /// Indexed by diamond commodity index, so it needs at least CsConst.CommodityDiamondNum.Length
    /// textures or List indexing throws while items are built.
    /// </summary>
    public List<Texture> AllDiamondPics; //AllDiamondPics
    /// <summary>
    /// Indexed by gold commodity index; it needs at least CsConst.CommodityGoldNum.Length textures.
    /// </summary>
    public List<Texture> AllGoldPics;

    /// <summary>
    /// Element 0 is the sell icon for diamond items and element 1 the sell icon for gold items.
    /// </summary>
    public List<Texture> GoldPicType;

    /// <summary>
    /// Shown while a purchase is pending; each SDK success, fail and cancel handler hides it again.
    /// </summary>
    public GameObject WaittingPanel;

    public UILabel addupstr;

    /**
     * 锚点
     */
    public GameObject PayView;

    /// <summary>
    /// Prefab loaded in Start; InitConversionPanel instantiates it once per commodity, so it must
    /// be loaded before that call.
    /// </summary>
    private GameObject ConverItem;

    public UILabel Lab_Title;

    /// <summary>
    /// Found by name in Awake; UpdateTokenInfoInMaster writes the player's gold into it.
    /// </summary>
    private UILabel       GoldPanel;
    private bool          isShowPanel;
    /// <summary>
    /// Receives one info object per built item, in the same order as AllBuyTokenItems.
    /// </summary>
    private List<ConversionItemInfo> ALLConversionItem = new List<ConversionItemInfo>();

    private UILabel DiamondPanel;
    /// <summary>
    /// Index of the pending diamond purchase, set in AttemptBuyDiamond. The SDK success events
    /// carry no arguments and read this field, so a second purchase started before the first
    /// answers replaces it.
    /// </summary>
    private int     commodityIndex;

    /// <summary>
    /// Rebuilt from scratch on each InitConversionPanel call.
    /// </summary>
    [HideInInspector]
    public List<GameObject> AllBuyTokenItems;

    private void Awake()
    {
        isShowPanel                                 = true;
        // GameObject.Find only sees active objects; if it returns null, the GetComponent call
        // throws.
        GoldPanel                                   = GameObject.Find("Money_NUM").GetComponent<UILabel>();
        DiamondPanel                                = GameObject.Find("DFI_NUM").GetComponent<UILabel>();
        // Flags the waiting panel's LoadingAnimation for payment use, then hides the panel until a
        // purchase starts.
        WaittingPanel.GetComponent<LoadingAnimation>().isPay = true;
        WaittingPanel.SetActive(false);
    }

    private void Start()
    {
        // Only the current channel's agent is subscribed. OnDestroy tests the same channel, so
        // each += gets a matching -=.
        if (GlobalPlayerInfo.Instance.payChannel == IAPPlugin.NbPay)
        {
            NbSdkPayAgent.OnNbPaySuccess += new OnAppPaySuccess(NbSdkPayAgent_OnNbPaySuccess);
            NbSdkPayAgent.OnNbPayFaild += new OnAppPayFaild(NbSdkPayAgent_OnNbPayFaild);
            NbSdkPayAgent.OnNbPayCancel += new OnAppPayCanceled(NbSdkPayAgent_OnNbPayCancel);
        }
        else if (GlobalPlayerInfo.Instance.payChannel == IAPPlugin.xiaomiPay)
        {
            XiaoMiPayAgent.OnXMPaySuccess += new OnAppPaySuccess(XiaoMiPayAgent_OnXMPaySuccess);
            XiaoMiPayAgent.OnXMPayFaild += new OnAppPayFaild(XiaoMiPayAgent_OnXMPayFaild);
            XiaoMiPayAgent.OnXMPayCancel += new OnAppPayCanceled(XiaoMiPayAgent_OnXMPayCancel);
        }
        else if (GlobalPlayerInfo.Instance.payChannel == IAPPlugin.UnicomPay)
        {
            UnicomPayAgent.OnUnicomCancel += new OnAppPayCanceled(UnicomPayAgent_OnUnicomCancel);
            UnicomPayAgent.OnUnicomFaild += new OnAppPayFaild(UnicomPayAgent_OnUnicomFaild);
            UnicomPayAgent.OnUnicomSuccess += new OnAppPaySuccess(UnicomPayAgent_OnUnicomSuccess);
        }
        else if (GlobalPlayerInfo.Instance.payChannel == IAPPlugin.AndriodAppPay)
        {
            MmSdkAgent.onMmFailure    += new OnAppPayFaild(MmSdkAgent_onMmFailure);
            MmSdkAgent.onMmSuccess    += new OnAppPaySuccess(MmSdkAgent_onMmSuccess);
            MmSdkAgent.onMmPayCancel  += new OnAppPayCanceled(MmSdkAgent_onMmPayCancel);
        }
        else if (GlobalPlayerInfo.Instance.payChannel == IAPPlugin.ThreehundredAndSixty)
        {
            ThreeSixZeroAgent.OnTSZPaySuccess += new OnAppPaySuccess(ThreeSixZeroAgent_OnTSZPaySuccess);
            ThreeSixZeroAgent.OnTSZPayFaild   += new OnAppPayFaild(ThreeSixZeroAgent_OnTSZPayFaild);
            ThreeSixZeroAgent.OnTSZPayCancel  += new OnAppPayCanceled(ThreeSixZeroAgent_OnTSZPayCancel);
        }

        // onClick is assigned, not added, so any earlier handler on these buttons is replaced.
        UIEventListener.Get(CloseButton).onClick         = CloseThisPanel;
        UIEventListener.Get(ClickStrShowAdd).onClick     = ShowAddUpPanelEvent;
        addupstr.text = StaticGameScripts.GetSceneScript("SignPanel").GetScript("CheckAddUpGidt");

        Lab_Title.text = StaticGameScripts.GetSceneScript("SelectCharacter").GetScript("Supply");
        // Loaded before InitConversionPanel because that method instantiates this prefab.
        ConverItem     = Resources.Load("FunctionPanel/ConversionItem") as GameObject;
        InitConversionPanel();
    }


    private void OnDestroy()
    {
        if (GlobalPlayerInfo.Instance.payChannel == IAPPlugin.NbPay)
        {
            // Removing a freshly built delegate works because delegate equality compares the
            // target object and the method, not the delegate instance.
            NbSdkPayAgent.OnNbPaySuccess -= new OnAppPaySuccess(NbSdkPayAgent_OnNbPaySuccess);
            NbSdkPayAgent.OnNbPayFaild -= new OnAppPayFaild(NbSdkPayAgent_OnNbPayFaild);
            NbSdkPayAgent.OnNbPayCancel -= new OnAppPayCanceled(NbSdkPayAgent_OnNbPayCancel);
        }
        else if (GlobalPlayerInfo.Instance.payChannel == IAPPlugin.xiaomiPay)
        {
            XiaoMiPayAgent.OnXMPaySuccess -= new OnAppPaySuccess(XiaoMiPayAgent_OnXMPaySuccess);
            XiaoMiPayAgent.OnXMPayFaild -= new OnAppPayFaild(XiaoMiPayAgent_OnXMPayFaild);
            XiaoMiPayAgent.OnXMPayCancel -= new OnAppPayCanceled(XiaoMiPayAgent_OnXMPayCancel);
        }
        else if (GlobalPlayerInfo.Instance.payChannel == IAPPlugin.UnicomPay)
        {
            UnicomPayAgent.OnUnicomCancel -= new OnAppPayCanceled(UnicomPayAgent_OnUnicomCancel);
            UnicomPayAgent.OnUnicomFaild -= new OnAppPayFaild(UnicomPayAgent_OnUnicomFaild);
            UnicomPayAgent.OnUnicomSuccess -= new OnAppPaySuccess(UnicomPayAgent_OnUnicomSuccess);
        }
        else if (GlobalPlayerInfo.Instance.payChannel == IAPPlugin.AndriodAppPay)
        {
            MmSdkAgent.onMmFailure -= new OnAppPayFaild(MmSdkAgent_onMmFailure);
            MmSdkAgent.onMmSuccess -= new OnAppPaySuccess(MmSdkAgent_onMmSuccess);
            MmSdkAgent.onMmPayCancel -= new OnAppPayCanceled(MmSdkAgent_onMmPayCancel);
        }
        else if (GlobalPlayerInfo.Instance.payChannel == IAPPlugin.ThreehundredAndSixty)
        {
            ThreeSixZeroAgent.OnTSZPaySuccess -= new OnAppPaySuccess(ThreeSixZeroAgent_OnTSZPaySuccess);
            ThreeSixZeroAgent.OnTSZPayFaild   -= new OnAppPayFaild(ThreeSixZeroAgent_OnTSZPayFaild);
            ThreeSixZeroAgent.OnTSZPayCancel  -= new OnAppPayCanceled(ThreeSixZeroAgent_OnTSZPayCancel);
        }
        // Re-enables RotateHero on the object named Camera when the panel goes away.
        var rotateHero = GameObject.Find("Camera").GetComponent<RotateHero>();
        if (rotateHero != null)
        {
            GameObject.Find("Camera").GetComponent<RotateHero>().enabled = true;
        }
        // Clears the highlighted item, so CreateConversionItemInfo marks nothing on the next build
        // unless something sets it again.
        PlayerStoreData.Instance.LocateItem = -1;
    }
    /// <summary>
    /// 初始化兑换面板
    /// </summary>
    public void InitConversionPanel()
    {
        int ScrollIndex   = 0;
        AllBuyTokenItems  = new List<GameObject>();
        // Example: 6 diamond and 3 gold commodities give 9 items; i 0 to 5 are diamonds and 6 to 8
        // are gold.
        int GoldAndDiamonds = CsConst.CommodityDiamondNum.Length + CsConst.CommodityGoldNum.Length;

        var tmpvalue = CsConst.CommodityDiamondNum.Length;
        // The per-type counters start at -1 and are incremented before use, so the first item of
        // each type gets array index 0. ItemIndex always equals i.
        var DiamondIndex = -1;
        var goldIndex = -1;
        var ItemIndex = -1;

        for (int i = 0; i < GoldAndDiamonds; i++)
        {
            ItemIndex++;
            GameObject item = Instantiate(ConverItem) as GameObject;
            item.name = "ConverItem" + ItemIndex;

            // ScrollIndex rises on i = 0, 3, 6 and so on, so items 0 to 2 go into PayItemUIGrid_1,
            // items 3 to 5 into PayItemUIGrid_2, and so on. Every such grid must exist and be
            // active.
            if (i % 3 == 0) ScrollIndex++;

            item.transform.parent        = GameObject.Find("PayItemUIGrid_" + ScrollIndex).transform;
            item.transform.localPosition = new Vector3(-300, 110, -5);
            item.transform.localScale    = new Vector3(1, 1, 1);

            ConversionItemInfo ItemInfo = new ConversionItemInfo();

            // Diamond entries come first. With 6 diamonds, i = 6 becomes gold index 0.
            if (i < tmpvalue) 
            {
                DiamondIndex++;
                ItemInfo = CreateConversionItemInfo(ItemIndex, DiamondIndex, i, ConversionItemType.BUY_DIAMOND);
            }
            else
            {
                goldIndex++;
                ItemInfo = CreateConversionItemInfo(ItemIndex, goldIndex, i, ConversionItemType.BUY_GOLD);
            }
            ALLConversionItem.Add(ItemInfo);
            // The item script receives the same object that was stored in ALLConversionItem.
            item.GetComponent<ConversionItemScript>().SettingItemInfo(ItemInfo); //init the 3 part of this  UI
            AllBuyTokenItems.Add(item);
        }
        PayView.GetComponent<UIDraggablePanel>().Scroll(1);
    }


    /// <summary>
    /// Fills one item's display data from the CsConst arrays at the per-type index. The language
    /// switch sets the money price. Gold items then replace PayTokenCount with their diamond price,
    /// so the switch result only survives for diamonds. For a language other than Chinese or
    /// English, diamond items keep a null PayTokenCount. i is the item's overall position and is
    /// used only for the selection test.
    /// </summary>
    private ConversionItemInfo CreateConversionItemInfo(int ItemId, int DiamondIndex, int i, ConversionItemType itemType)
    {
        ConversionItemInfo itemInfo = new ConversionItemInfo();
        itemInfo.ItemId    = ItemId;
        itemInfo.ArrayId   = DiamondIndex;
        itemInfo.ItemType  = itemType;
        //pay part
        switch (GlobalPlayerInfo.Instance.Language)
        {
            case ScriptLanguage.Chinese:
                // Indexed by the per-type index, so a gold item also reads this money array at its
                // gold index before the value is replaced below.
                itemInfo.PayTokenCount = CsConst.CommodityMoneyCh[DiamondIndex].ToString();
                break;
            case ScriptLanguage.English:
                itemInfo.PayTokenCount = CsConst.CommodityMoneyEn[DiamondIndex].ToString();
                break;
        }

        //it is  for show part and selected part
        if (itemType == ConversionItemType.BUY_DIAMOND)
        {
            itemInfo.SellTokenIcon = GoldPicType[0];

            itemInfo.MainTokenIcon = AllDiamondPics[DiamondIndex];

            itemInfo.SellTokenCount = CsConst.CommodityDiamondNum[DiamondIndex].ToString();

            // Diamond items carry the CommodityPreferential value; gold items get 0 below.
            itemInfo.SpecialValue = CsConst.CommodityPreferential[DiamondIndex];

            // LocateItem = -1 means no selection. For diamond items, i equals DiamondIndex, so
            // LocateItem works here as a diamond commodity index.
            if (i == PlayerStoreData.Instance.LocateItem && PlayerStoreData.Instance.LocateItem!=-1)
            {
                itemInfo.SelectState  = true;
            }
            else
            {
                itemInfo.SelectState = false;
            }
        }
        else if (itemType == ConversionItemType.BUY_GOLD)
        {
            itemInfo.SellTokenIcon = GoldPicType[1];
            itemInfo.MainTokenIcon = AllGoldPics[DiamondIndex];
            itemInfo.SellTokenCount = CsConst.CommodityGoldNum[DiamondIndex].ToString();
            // For gold, the pay side is the diamond price rather than money.
            itemInfo.PayTokenCount = CsConst.PayDiamondForGold[DiamondIndex].ToString();
            itemInfo.SpecialValue = 0;
        }
        return itemInfo;
    }

    /// <summary>
    /// 兑换钻石
    /// </summary>
    public void AttemptBuyDiamond(int commodityIndex)
    {
        // Stored before any SDK call because the asynchronous success handlers read it.
        this.commodityIndex = commodityIndex; 
        WaittingPanel.SetActive(true);
        // IAppPay, StoreKit and None credit the diamonds right away through GainDiamondByPay. The
        // other listed channels start an SDK payment and credit later in their success handler.
        switch (GlobalPlayerInfo.Instance.payChannel)
        {
            case IAPPlugin.IAppPay:
                GainDiamondByPay(commodityIndex);
                break;
            case IAPPlugin.StoreKit:
                GainDiamondByPay(commodityIndex);
                break;
            case IAPPlugin.None :
                GainDiamondByPay(commodityIndex);
                break;
            case IAPPlugin.AndriodAppPay:
                MmPayForDFI(commodityIndex);
                break;
            case IAPPlugin.NbPay:
                NbMobileMmPay(commodityIndex);
                break;
            case IAPPlugin.UnicomPay:
                UnicomPayForDfi(commodityIndex);
                break;
            case IAPPlugin.xiaomiPay:
                XiaoMiPayForDFI(commodityIndex);
                break;
            case IAPPlugin.ThreehundredAndSixty:
                ThreeSixZeroPayForDfi(commodityIndex);
                break;
        }
     
    }



    private void NbMobileMmPay(int commodityIndex)
    {   
        // The description is built from the localized YouWillPay text, the Chinese money price,
        // the ToBuyDFI text, the diamond count and the Diamonds text. The price is also passed on
        // its own as a string.
        string sb = StaticGameScripts.GetSceneScript("Shop").GetScript("YouWillPay") 
                         + CsConst.CommodityMoneyCh[commodityIndex]
                         + StaticGameScripts.GetSceneScript("Shop").GetScript("ToBuyDFI")
                         + CsConst.CommodityDiamondNum[commodityIndex]
                         + StaticGameScripts.GetSceneScript("SignPanel").GetScript("Diamonds");
        // IsBuyToken is set on the agent before the payment call.
        GameObject.Find("I91MobileAgent").GetComponent<NbSdkPayAgent>().IsBuyToken = true;
        GameObject.Find("I91MobileAgent").GetComponent<NbSdkPayAgent>().PayMoneyBy91Sdk(CsConst.CommodityMoneyCh[commodityIndex].ToString(), sb);  
    }

    private void MmPayForDFI(int commodityIndex)
    {
        string sb = StaticGameScripts.GetSceneScript("Shop").GetScript("YouWillPay")
                             + CsConst.CommodityMoneyCh[commodityIndex]
                             + StaticGameScripts.GetSceneScript("Shop").GetScript("ToBuyDFI")
                             + CsConst.CommodityDiamondNum[commodityIndex]
                             + StaticGameScripts.GetSceneScript("SignPanel").GetScript("Diamonds");
        // Payment starts only when an object named IMmAppPayAgent is found.
        GameObject immAppPay = GameObject.Find("IMmAppPayAgent");
        if (immAppPay != null)
        {
            Debug.Log("immAppPay !=null");
            immAppPay.GetComponent<MmSdkAgent>().PayMoneyByMMSdk(CsConst.CommodityMoneyCh[commodityIndex].ToString(), sb);
        }
    }

    private void UnicomPayForDfi(int commodityIndex)
    {
        string sb = StaticGameScripts.GetSceneScript("Shop").GetScript("YouWillPay")
                               + CsConst.CommodityMoneyCh[commodityIndex]
                               + StaticGameScripts.GetSceneScript("Shop").GetScript("ToBuyDFI")
                               + CsConst.CommodityDiamondNum[commodityIndex]
                               + StaticGameScripts.GetSceneScript("SignPanel").GetScript("Diamonds");
        GameObject.Find("UnicomPayAgent").GetComponent<UnicomPayAgent>().PayMoneyByUnicomSdk(CsConst.CommodityMoneyCh[commodityIndex].ToString(), sb);
    }

    private void XiaoMiPayForDFI(int commodityIndex)
    {
        // This channel receives only the money price and no description.
        GameObject.Find("XiaoMiSDK").GetComponent<XiaoMiPayAgent>().PayMoneyByXiaoMiSDK(CsConst.CommodityMoneyCh[commodityIndex].ToString());
    }

    private void ThreeSixZeroPayForDfi(int commodityIndex)
    {
        GameObject.Find("IThreeSixZeroAgent").GetComponent<ThreeSixZeroAgent>().ThreeSixZeroPay(CsConst.CommodityMoneyCh[commodityIndex].ToString());
    }

    public void ShowDiamondNotEnought(NotEnoughtInfo enoughtInfo)
    {
       // Forwards the info unchanged; NotEnoughWarn picks confirm or warn mode from its WarnType.
       DiamondNotEnought.GetComponent<NotEnoughWarn>().ShowSelf(enoughtInfo);
    }

    /// <summary>
    /// Gold purchases are local. Gold is added, dfiCount diamonds are taken away and the labels are
    /// refreshed, with no SDK call and no waiting panel.
    /// </summary>
    public void AttemptBuyGold(int item, int dfiCount)
    {
        Debug.Log("AttemptBuyGold");
        DepositGoldByPayDfi(item, dfiCount);
    }

    private void GainDiamondByPay(int commodityInde)
    {
        GainDiamondAfterPaidInToken(CsConst.CommodityDiamondNum[commodityInde], commodityInde);
    }

    private void DepositGoldByPayDfi(int commodityIndex, int DfiCount)
    {
        GainGoldAfterPaidInToken(CsConst.CommodityGoldNum[commodityIndex], DfiCount);
    }

    /// <summary>
    /// Credits diamonds and records the recharge. CumulaRecharge is set to this purchase's amount.
    /// A commodity's prize flag is raised only when its package count exceeds
    /// CommodityDiamondNum[0]. Flag 0 is raised whenever it is clear and prize 0 is unclaimed.
    /// Example: counts {60, 300}, buying index 1 gives 300 &gt; 60, so PrizeHaveOrNo[1] is set, and
    /// [0] too if it is unclaimed.
    /// </summary>
    private void GainDiamondAfterPaidInToken(int dfi, int commodity)
    {
        PlayerStoreData.Instance.Diamond += dfi;
        // Reports the credited amount to the analytics agent.
        MobclickAgent.OnPayDiamond(dfi); //for behavior analyzing
        UpdateTokenInfoInMaster();

        /*MMM On Payment finished, cumulaRecharge and prizeHaveorNo will be saved MMM*/
        PlayerStoreData.Instance.CumulaRecharge = dfi;
        if (dfi > CsConst.CommodityDiamondNum[0] && 
            PlayerStoreData.Instance.PrizeHaveOrNo[commodity] == false) 
        {
            PlayerStoreData.Instance.PrizeHaveOrNo[commodity] = true;
        }
        if (PlayerStoreData.Instance.PrizeHaveOrNo[0] == false && PlayerStoreData.Instance.AddUpGetPrizeStates[0] == false)
        {
            PlayerStoreData.Instance.PrizeHaveOrNo[0] = true;
        }

        // Hidden here only for channel None; the Mm and 360 success handlers hide it before
        // calling in.
        if (GlobalPlayerInfo.Instance.payChannel == IAPPlugin.None)
        {
            WaittingPanel.SetActive(false);
        }
        PlayerStoreData.Instance.SaveData();
    }

    /// <summary>
    /// Takes the gold count and diamond cost from the caller; the labels are refreshed, but nothing
    /// here calls SaveData.
    /// </summary>
    private void GainGoldAfterPaidInToken(int gold, int DfiCount)
    {
        Debug.Log("GainGoldAfterPaidInToken");
        PlayerStoreData.Instance.Gold += gold;
        PlayerStoreData.Instance.Diamond -= DfiCount;
        UpdateTokenInfoInMaster();
    }


    /// <summary>
    /// Runs after gold purchases as well as diamond purchases, so HasFirstCharge is set by either.
    /// </summary>
    private void UpdateTokenInfoInMaster()
    {
        GoldPanel.text    = PlayerStoreData.Instance.Gold.ToString();
        DiamondPanel.text = PlayerStoreData.Instance.Diamond.ToString();
        PlayerStoreData.Instance.HasFirstCharge = true;
    }

    #region 接口回应

    private void purchaseFailed(String error)
    {
        OnTransactionComplete();
        // The error text is only logged.
        Debug.Log("purchase failed with error: " + error);
        WaittingPanel.SetActive(false);
    }

    private void purchaseCancelled(String error)
    {
        OnTransactionComplete();
        Debug.Log("purchase canceled with error: " + error);
        WaittingPanel.SetActive(false);
    }

    /// <summary>
    /// 苹果爸爸内购回调
    /// </summary>
    /// <param name="productIdentifier"></param>
    /// <param name="receipt"></param>
    /// <param name="quantity"></param>
    private void purchaseSuccessful(string productIdentifier, string receipt, int quantity)
    {
        // Credits from the stored commodityIndex; the arguments are not read.
        DepositDiamond(commodityIndex);
        PlayerStoreData.Instance.HasFirstCharge = true;
        WaittingPanel.SetActive(false);
    }

    private void OnIAppPaySuccess()
    {
        OnTransactionComplete();
        DepositDiamond(commodityIndex);
        PlayerStoreData.Instance.HasFirstCharge = true;
    }

    private void OnIAppPayFailed()
    {
        OnTransactionComplete();
    }

    private void OnIAppPayCanceled()
    {
        OnTransactionComplete();
    }

    private void OnIAppPayVerifyFailed()
    {
        OnTransactionComplete();
    }

    private void UnicomPayAgent_OnUnicomSuccess()
    {
        // The Unicom, Xiaomi and Nb success handlers hide the panel and then credit through
        // DepositDiamond, which saves and never touches the panel.
        WaittingPanel.SetActive(false);
        DepositDiamond(commodityIndex);
    }

    private void UnicomPayAgent_OnUnicomFaild()
    {
        WaittingPanel.SetActive(false);
    }

    private void UnicomPayAgent_OnUnicomCancel()
    {
        WaittingPanel.SetActive(false);
    }

    private void XiaoMiPayAgent_OnXMPayCancel()
    {
        WaittingPanel.SetActive(false);
    }

    private void XiaoMiPayAgent_OnXMPayFaild()
    {
        WaittingPanel.SetActive(false);
    }

    private void XiaoMiPayAgent_OnXMPaySuccess()
    {
        WaittingPanel.SetActive(false);
        DepositDiamond(commodityIndex);
    }

    private void NbSdkPayAgent_OnNbPaySuccess()
    {
        WaittingPanel.SetActive(false);
        DepositDiamond(commodityIndex);
    }

    private void NbSdkPayAgent_OnNbPayFaild()
    {
        WaittingPanel.SetActive(false);
    }

    private void NbSdkPayAgent_OnNbPayCancel()
    {
        WaittingPanel.SetActive(false);
    }

    private void MmSdkAgent_onMmFailure()
    {
        WaittingPanel.SetActive(false);
    }

    private void MmSdkAgent_onMmSuccess()
    {
        WaittingPanel.SetActive(false);
        // The Mm and 360 success handlers go through GainDiamondByPay instead, so they credit
        // along the same path as the channels that pay at once.
        GainDiamondByPay(commodityIndex);
    }

    private void MmSdkAgent_onMmPayCancel()
    {
        WaittingPanel.SetActive(false);
    }

    private void ThreeSixZeroAgent_OnTSZPayCancel()
    {
        WaittingPanel.SetActive(false);
    }

    private void ThreeSixZeroAgent_OnTSZPayFaild()
    {
        WaittingPanel.SetActive(false);
    }

    private void ThreeSixZeroAgent_OnTSZPaySuccess()
    {
        WaittingPanel.SetActive(false);
        GainDiamondByPay(commodityIndex);
    }

    /// <summary>
    /// Looks up the package size for the index and hands both values to GainDiamondAfterPaid.
    /// </summary>
    private void DepositDiamond(int commodityInde)
    {
        GainDiamondAfterPaid(CsConst.CommodityDiamondNum[commodityInde], commodityInde);
    }

    /// <summary>
    /// Applies the same crediting and prize-flag rules as GainDiamondAfterPaidInToken, but leaves
    /// the waiting panel alone.
    /// </summary>
    private void GainDiamondAfterPaid(int money, int commodity)
    {
        PlayerStoreData.Instance.Diamond += money;
        MobclickAgent.OnPayDiamond(money); //for behavior analyzing
        UpdateTokenInfoInMaster();

        /*MMM On Payment finished, cumulaRecharge and prizeHaveorNo will be saved MMM*/
        PlayerStoreData.Instance.CumulaRecharge = money;
        if (money > CsConst.CommodityDiamondNum[0]
            && PlayerStoreData.Instance.PrizeHaveOrNo[commodity] == false) 
        {
            PlayerStoreData.Instance.PrizeHaveOrNo[commodity] = true;
        }
        if (PlayerStoreData.Instance.PrizeHaveOrNo[0] == false && PlayerStoreData.Instance.AddUpGetPrizeStates[0] == false)
        {
            PlayerStoreData.Instance.PrizeHaveOrNo[0] = true;
        }

        PlayerStoreData.Instance.SaveData();
    }

    #endregion

    /// <summary>
    /// Returns the diamond price of gold package id, the same value NotEnoughWarn passes as
    /// dfiCount.
    /// </summary>
    public int GetGoldNumById(int id)
    {
        return CsConst.PayDiamondForGold[id];
    }

    private void ShowAddUpPanelEvent(GameObject button)
    {
        // Destroy is deferred to the end of the frame, so the lines below still run and can build
        // the replacement panel.
        Destroy(gameObject);
        var go = Resources.Load("FunctionPanel/FirstChongZhiPanel") as GameObject;
        var firstChongzhiPanel = Instantiate(go) as GameObject;
        firstChongzhiPanel.transform.parent        = GameObject.Find("FunctionPanelParent").transform;
        // The new panel is placed under FunctionPanelParent at z -420 with unit scale.
        firstChongzhiPanel.transform.localPosition = new Vector3(0, 0, -420);
        firstChongzhiPanel.transform.localScale    = new Vector3(1f, 1f, 1f);
    }

    public void CloseThisPanel(GameObject button)
    {
        Destroy(this.gameObject);
        
        // LocateItem ends as the highest index whose prize is earned but unclaimed; if there is
        // none, it keeps its earlier value. Example: PrizeHaveOrNo {true, false, true} and
        // AddUpGetPrizeStates {true, false, false} give 2.
        for (int i = 0; i < PlayerStoreData.Instance.PrizeHaveOrNo.Length; i++) 
		{
            if (PlayerStoreData.Instance.PrizeHaveOrNo[i] == true && PlayerStoreData.Instance.AddUpGetPrizeStates[i] ==false) 
			{
                PlayerStoreData.Instance.LocateItem = i;
            }
        }

		var prizeItemId = PlayerStoreData.Instance.LocateItem;
		// -1 means there is nothing to show, so no first-recharge panel opens.
		if (-1 == prizeItemId) 
		{
			return;
		}
        // Rechecks the chosen index; this also covers a LocateItem value left from before the
        // loop.
        if (PlayerStoreData.Instance.PrizeHaveOrNo[prizeItemId] == true && PlayerStoreData.Instance.AddUpGetPrizeStates[prizeItemId] == false) 
		{
            var go = Resources.Load("FunctionPanel/FirstChongZhiPanel") as GameObject;
            var firstChongzhiPanel = Instantiate(go) as GameObject;
            firstChongzhiPanel.transform.parent = GameObject.Find("FunctionPanelParent").transform;
            firstChongzhiPanel.transform.localPosition = new Vector3(0, 0, -420);
            firstChongzhiPanel.transform.localScale = new Vector3(1f, 1f, 1f);
        }
    }

    private void OnTransactionComplete()
    {
        // Shared by the IAppPay and store callbacks; it only hides the waiting panel.
        WaittingPanel.SetActive(false);
    }
}
