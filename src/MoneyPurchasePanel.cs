/*
 * Draws an in-game shop over the screen with immediate-mode GUI, offering six diamond packs and
 * four gold packs in a horizontal slide panel, and sends diamond purchases to whichever payment
 * channel GlobalPlayerInfo names. Awake builds the styles and the ten views, Start subscribes the
 * chosen channel's success, failure and cancel callbacks, and OnDestroy removes the same set. A
 * purchase first locks the slide panel and stores the pack in commodityIndex. Every callback
 * unlocks it through OnTransactionComplete, and success callbacks credit the diamonds of the
 * stored index. ShowBuyDiamond or ShowBuyGold open the panel with the Popup animation, and the
 * back button closes it with ShrenkIn.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class MoneyPurchasePanel : MonoBehaviour
{
    public GUISkin panelSkin;
    public Texture2D texPanelBg;
    public Texture2D texArrow;
    public Texture2D texBackIcon;
    public Texture2D texDiamondIcon;
    public Texture2D texGoldIcon;
    public Texture2D texPurchaseFrame;
    public Texture2D texPurchaseActiveFrame;
    public Texture2D[] texDiamondPack;
    public Texture2D[] texGoldPack;
    public GUIStyle gainStyle;
    public GUIStyle paidStyle;
    public GUIStyle purchaseButtonStyle;

    /// <summary>
    /// Set in Awake for English and Chinese only; any other language keeps whatever value it had
    /// before.
    /// </summary>
    public CultureInfo country;

    /// <summary>
    /// While this or playShrenkinAnimation is true, OnGUI draws only the mask and the board and
    /// swallows every click.
    /// </summary>
    private bool playPopupAnimation;
    private bool playShrenkinAnimation;

    private Rect targetBoardRect;
    /// <summary>
    /// Board background rectangle, animated by Popup and ShrenkIn; it stays an empty rectangle
    /// until Popup first runs.
    /// </summary>
    private Rect boardRect;
    /// <summary>
    /// Pack chosen by the last OnAttemptBuyDiamond. Payment callbacks read it later to know how
    /// many diamonds to credit, so a newer attempt overwrites what an older pending callback will
    /// credit.
    /// </summary>
    private int commodityIndex;

    /// <summary>
    /// ShowBuyDiamond moves it to position 0 and ShowBuyGold to position 4, and OnGUI greys the
    /// right arrow from 4 upward.
    /// </summary>
    private HorizontalTouchSlidePanel purchasePanel;

    private void Awake()
    {

        if (GlobalPlayerInfo.Instance.Language == ScriptLanguage.English)
            country = new CultureInfo("en-US");
        else if (GlobalPlayerInfo.Instance.Language == ScriptLanguage.Chinese)
            country = new CultureInfo("zh-CN");

        gainStyle = new GUIStyle();
        gainStyle.normal.textColor = Color.white;
        gainStyle.fontSize = (int)CsGUI.CY(25f);
        gainStyle.fontStyle = FontStyle.Bold;
        gainStyle.alignment = TextAnchor.MiddleLeft;


        paidStyle = new GUIStyle();
        paidStyle.normal.textColor = Color.white;
        paidStyle.fontSize = (int)CsGUI.CY(30f);
        paidStyle.fontStyle = FontStyle.Bold;
        paidStyle.alignment = TextAnchor.MiddleCenter;
        // The green assigned here replaces the white set a few lines above, so paid text is drawn
        // green.
        paidStyle.normal.textColor = Color.green;


        purchaseButtonStyle = new GUIStyle();
        purchaseButtonStyle.normal.background = texPurchaseFrame;
        purchaseButtonStyle.active.background = texPurchaseActiveFrame;
        purchaseButtonStyle.padding = new RectOffset(0, 0, 0, 0);


        // Prices for the six diamond packs. If the language is neither Chinese nor English, the
        // array keeps its zeros and every diamond view gets a price of 0.
        float[] tempCommodityMone = new float[6];
        if (GlobalPlayerInfo.Instance.Language == ScriptLanguage.Chinese)
        {
            tempCommodityMone[0] = CsConst.CommodityMoneyCh[0];
            tempCommodityMone[1] = CsConst.CommodityMoneyCh[1];
            tempCommodityMone[2] = CsConst.CommodityMoneyCh[2];
            tempCommodityMone[3] = CsConst.CommodityMoneyCh[3];
            tempCommodityMone[4] = CsConst.CommodityMoneyCh[4];
            tempCommodityMone[5] = CsConst.CommodityMoneyCh[5];
        }
        else if (GlobalPlayerInfo.Instance.Language == ScriptLanguage.English)
        {
            tempCommodityMone[0] = CsConst.CommodityMoneyEn[0];
            tempCommodityMone[1] = CsConst.CommodityMoneyEn[1];
            tempCommodityMone[2] = CsConst.CommodityMoneyEn[2];
            tempCommodityMone[3] = CsConst.CommodityMoneyEn[3];
            tempCommodityMone[4] = CsConst.CommodityMoneyEn[4];
            tempCommodityMone[5] = CsConst.CommodityMoneyEn[5];
        }


        List<ITouchSlidePanelView> views = new List<ITouchSlidePanelView>();
        // The final argument is true for diamond packs and false for gold packs, and the index
        // restarts at 0 for the gold ones, so a view is identified by both values together.
        // texDiamondPack needs at least six entries and texGoldPack at least four.
        views.Add(new MoneyPurchaseShowcaseView(this, texDiamondPack[0], tempCommodityMone[0], 0, true));
        views.Add(new MoneyPurchaseShowcaseView(this, texDiamondPack[1], tempCommodityMone[1], 1, true));
        views.Add(new MoneyPurchaseShowcaseView(this, texDiamondPack[2], tempCommodityMone[2], 2, true));
        views.Add(new MoneyPurchaseShowcaseView(this, texDiamondPack[3], tempCommodityMone[3], 3, true));
        views.Add(new MoneyPurchaseShowcaseView(this, texDiamondPack[4], tempCommodityMone[4], 4, true));
        views.Add(new MoneyPurchaseShowcaseView(this, texDiamondPack[5], tempCommodityMone[5], 5, true));
        // Gold packs get fixed amounts of 10, 100, 200 and 500 rather than language-dependent
        // prices.
        views.Add(new MoneyPurchaseShowcaseView(this, texGoldPack[0], 10, 0, false));
        views.Add(new MoneyPurchaseShowcaseView(this, texGoldPack[1], 100, 1, false));
        views.Add(new MoneyPurchaseShowcaseView(this, texGoldPack[2], 200, 2, false));
        views.Add(new MoneyPurchaseShowcaseView(this, texGoldPack[3], 500, 3, false));
        // This rectangle must match the GUILayout area OnGUI opens before drawing the panel, so
        // change both together.
        purchasePanel = new HorizontalTouchSlidePanel(CsGUI.CRect(170f, 230f, 670, 300f, UIRelative.AllRelative), views, 0f, 400f);

    }



    /// <summary>
    /// Only one channel's agent is hooked, chosen by payChannel; StoreKit, IAppPay and None
    /// subscribe nothing here.
    /// </summary>
    private void Start()
    {

        //NbGame平台Mm支付
        if (GlobalPlayerInfo.Instance.payChannel == IAPPlugin.NbPay)
        {
            NbSdkPayAgent.OnNbPaySuccess += new OnAppPaySuccess(NbSdkPayAgent_OnNbPaySuccess);
            NbSdkPayAgent.OnNbPayFaild += new OnAppPayFaild(NbSdkPayAgent_OnNbPayFaild);
            NbSdkPayAgent.OnNbPayCancel += new OnAppPayCanceled(NbSdkPayAgent_OnNbPayCancel);
        }

        //小米支付
        else if (GlobalPlayerInfo.Instance.payChannel == IAPPlugin.xiaomiPay)
        {
            XiaoMiPayAgent.OnXMPaySuccess += new OnAppPaySuccess(XiaoMiPayAgent_OnXMPaySuccess);
            XiaoMiPayAgent.OnXMPayFaild += new OnAppPayFaild(XiaoMiPayAgent_OnXMPayFaild);
            XiaoMiPayAgent.OnXMPayCancel += new OnAppPayCanceled(XiaoMiPayAgent_OnXMPayCancel);
        }

        //联通支付
        else if (GlobalPlayerInfo.Instance.payChannel == IAPPlugin.UnicomPay)
        {
            UnicomPayAgent.OnUnicomCancel += new OnAppPayCanceled(UnicomPayAgent_OnUnicomCancel);
            UnicomPayAgent.OnUnicomFaild += new OnAppPayFaild(UnicomPayAgent_OnUnicomFaild);
            UnicomPayAgent.OnUnicomSuccess += new OnAppPaySuccess(UnicomPayAgent_OnUnicomSuccess);
        }

        //安智或mm
        else if (GlobalPlayerInfo.Instance.payChannel == IAPPlugin.AndriodAppPay)
        {
            MmSdkAgent.onMmFailure += new OnAppPayFaild(MmSdkAgent_onMmFailure);
            MmSdkAgent.onMmSuccess += new OnAppPaySuccess(MmSdkAgent_onMmSuccess);
            MmSdkAgent.onMmPayCancel += new OnAppPayCanceled(MmSdkAgent_onMmPayCancel);
        }
        //360支付
        else if (GlobalPlayerInfo.Instance.payChannel == IAPPlugin.ThreehundredAndSixty)
        {
            ThreeSixZeroAgent.OnTSZPaySuccess += new OnAppPaySuccess(ThreeSixZeroAgent_OnTSZPaySuccess);
            ThreeSixZeroAgent.OnTSZPayFaild += new OnAppPayFaild(ThreeSixZeroAgent_OnTSZPayFaild);
            ThreeSixZeroAgent.OnTSZPayCancel += new OnAppPayCanceled(ThreeSixZeroAgent_OnTSZPayCancel);
        }

    }

    /// <summary>
    /// Removing a freshly built delegate works because delegates compare equal by target and
    /// method. The same branch as in Start is taken only if payChannel has not changed since then;
    /// otherwise the handlers added in Start stay attached.
    /// </summary>
    private void OnDestroy()
    {
        //NbGame平台Mm支付
        if (GlobalPlayerInfo.Instance.payChannel == IAPPlugin.NbPay)
        {
            NbSdkPayAgent.OnNbPaySuccess -= new OnAppPaySuccess(NbSdkPayAgent_OnNbPaySuccess);
            NbSdkPayAgent.OnNbPayFaild -= new OnAppPayFaild(NbSdkPayAgent_OnNbPayFaild);
            NbSdkPayAgent.OnNbPayCancel -= new OnAppPayCanceled(NbSdkPayAgent_OnNbPayCancel);
        }

        //小米支付
        else if (GlobalPlayerInfo.Instance.payChannel == IAPPlugin.xiaomiPay)
        {
            XiaoMiPayAgent.OnXMPaySuccess -= new OnAppPaySuccess(XiaoMiPayAgent_OnXMPaySuccess);
            XiaoMiPayAgent.OnXMPayFaild -= new OnAppPayFaild(XiaoMiPayAgent_OnXMPayFaild);
            XiaoMiPayAgent.OnXMPayCancel -= new OnAppPayCanceled(XiaoMiPayAgent_OnXMPayCancel);
        }


        //联通支付
        else if (GlobalPlayerInfo.Instance.payChannel == IAPPlugin.UnicomPay)
        {
            UnicomPayAgent.OnUnicomCancel -= new OnAppPayCanceled(UnicomPayAgent_OnUnicomCancel);
            UnicomPayAgent.OnUnicomFaild -= new OnAppPayFaild(UnicomPayAgent_OnUnicomFaild);
            UnicomPayAgent.OnUnicomSuccess -= new OnAppPaySuccess(UnicomPayAgent_OnUnicomSuccess);
        }

        //安智或mm
        else if (GlobalPlayerInfo.Instance.payChannel == IAPPlugin.AndriodAppPay)
        {
            MmSdkAgent.onMmFailure -= new OnAppPayFaild(MmSdkAgent_onMmFailure);
            MmSdkAgent.onMmSuccess -= new OnAppPaySuccess(MmSdkAgent_onMmSuccess);
            MmSdkAgent.onMmPayCancel -= new OnAppPayCanceled(MmSdkAgent_onMmPayCancel);
        }

        //360支付
        else if (GlobalPlayerInfo.Instance.payChannel == IAPPlugin.ThreehundredAndSixty)
        {
            ThreeSixZeroAgent.OnTSZPaySuccess -= new OnAppPaySuccess(ThreeSixZeroAgent_OnTSZPaySuccess);
            ThreeSixZeroAgent.OnTSZPayFaild -= new OnAppPayFaild(ThreeSixZeroAgent_OnTSZPayFaild);
            ThreeSixZeroAgent.OnTSZPayCancel -= new OnAppPayCanceled(ThreeSixZeroAgent_OnTSZPayCancel);
        }
    }


    private void OnGUI()
    {
        // A lower depth draws over GUI from components with a higher depth, so the panel covers
        // the rest of the screen's GUI.
        GUI.depth = -10;

        GUI.skin = panelSkin;

        GUI.Label(new Rect(0, 0, Screen.width, Screen.height), string.Empty, "btnMask");
        GUI.DrawTexture(boardRect, texPanelBg);

        // During either animation no controls are drawn. The invisible full-screen button catches
        // clicks so they do not reach GUI underneath, and the method returns early.
        if (playPopupAnimation || playShrenkinAnimation)
        {
            GUI.Button(new Rect(0, 0, Screen.width, Screen.height), string.Empty, "Label");
            return;
        }

        GUI.DrawTexture(CsGUI.CRect(900, 170, 39, 38, UIRelative.AllRelative), texBackIcon);
        // The clickable 80 by 80 area is larger than the 39 by 38 icon drawn above it, which makes
        // the back button easier to hit.
        if (GUI.Button(CsGUI.CRect(880, 150, 80, 80, UIRelative.AllRelative), string.Empty, "Label"))
        {
            StartCoroutine(ShrenkIn());
        }

        GUILayout.BeginArea(CsGUI.CRect(170f, 230f, 670, 300f, UIRelative.AllRelative));
        purchasePanel.OnDraw();
        GUILayout.EndArea();

        // The arrows are labels, not buttons. GUI.enabled only greys them to show whether the
        // slide panel can move further to that side.
        if (purchasePanel.CurrentIndex == 0)
        {
            GUI.enabled = false;
        }
        //向左
        GUI.Label(CsGUI.CRect(135f, 335f, 40f, 60f, UIRelative.AllRelative), string.Empty, "labArrow");
        GUI.enabled = true;

        if (purchasePanel.CurrentIndex >= 4)
        {
            GUI.enabled = false;
        }
        //向右
        GUI.Label(CsGUI.CRect(885f, 335f, -40f, 60f, UIRelative.AllRelative), string.Empty, "labArrow");
        GUI.enabled = true;

        // Drawn after all other controls, this invisible button takes only the clicks they left,
        // keeping them from GUI beneath the panel.
        GUI.Button(new Rect(0, 0, Screen.width, Screen.height), string.Empty, "Label");
    }

    /// <summary>
    /// 出现期望购买钻石的画面
    /// </summary>
    public void ShowBuyDiamond()
    {
        // When the panel is already open, only the slide position changes and Popup is not
        // replayed.
        if (enabled == false)
        {
            enabled = true;
            playPopupAnimation = true;
            StartCoroutine(Popup());
        }
        purchasePanel.CurrentIndex = 0;
    }

    /// <summary>
    /// 出现期望购买金币的画面
    /// </summary>
    public void ShowBuyGold()
    {
        if (enabled == false)
        {
            enabled = true;
            playPopupAnimation = true;
            StartCoroutine(Popup());
        }
        purchasePanel.CurrentIndex = 4;
    }

    /// <summary>
    /// 执行商店内请求交易时，功能性BtnPanel排他
    /// </summary>
    private void SetActiveOnTransaction(bool active)
    {
        // Locking the slide panel during a transaction keeps a second pack from being chosen
        // before the callback arrives.
        SetActive(active);

        // On StoreKit, a loading mask on the same GameObject covers the screen with the localized
        // MainMenu "WaitOne" text while the panel is locked, and it is switched off on unlock.
        // That component must be present, or the GetComponent call yields nothing to call.
        if (GlobalPlayerInfo.Instance.payChannel == IAPPlugin.StoreKit)//ios的特殊操作
        {
            Debug.Log(active);
            if (!active)
            {
                GetComponent<UISceneLoadingMask>().Show(StaticGameScripts.GetSceneScript("MainMenu").GetScript("WaitOne"));
            }
            else
            {
                GetComponent<UISceneLoadingMask>().enabled = false;
            }
        }
    }

    /// <summary>
    /// 改变交互行为
    /// </summary>
    public void SetActive(bool active)
    {
        purchasePanel.Active = active;
    }

    /// <summary>
    /// 触发buy diamond事件
    /// </summary>
    /// <param name="commodityIndex"></param>
    public void OnAttemptBuyDiamond(int commodityIndex)
    {
        // Locking and storing the index happen before any SDK call. A callback that fires during
        // that call therefore still finds the panel locked, unlocks it and credits the right pack.
        SetActiveOnTransaction(false);
        this.commodityIndex = commodityIndex;

        switch (GlobalPlayerInfo.Instance.payChannel)
        {
            // IAppPay and None credit the diamonds right here through DepositDiamond.
            case IAPPlugin.IAppPay:
                DepositDiamond(commodityIndex);
                break;
            // StoreKit goes straight to purchaseSuccessful with an empty product, an empty receipt
            // and quantity 1, which unlocks the panel and credits the pack.
            case IAPPlugin.StoreKit:
                this.commodityIndex = commodityIndex;
                purchaseSuccessful(string.Empty, string.Empty, 1);
                break;
            case IAPPlugin.None:
                DepositDiamond(commodityIndex);
                break;

            //安卓支付渠道
            case IAPPlugin.AndriodAppPay:
                MmPayForDFI(commodityIndex);
                break;

            //NB手机平台支付
            case IAPPlugin.NbPay:
                NbMobileMmPay(commodityIndex);
                break;

            //联通支付
            case IAPPlugin.UnicomPay:
                UnicomPayForDfi(commodityIndex);
                break;

            //小米支付
            case IAPPlugin.xiaomiPay:
                XiaoMiPayForDFI(commodityIndex);
                break;

            //360支付
            case IAPPlugin.ThreehundredAndSixty:
                ThreeSixZeroPayForDfi(commodityIndex);
                break;
        }
    }

    /// <summary>
    /// NB手机游戏平台Mm支付
    /// </summary>
    private void NbMobileMmPay(int commodityIndex)
    {
        // Builds the purchase description from localized Shop and SignPanel fragments around the
        // price and the diamond count. For index 2 it joins "YouWillPay", CommodityMoneyCh[2],
        // "ToBuyDFI", CommodityDiamondNum[2] and "Diamonds". The price comes from the Chinese
        // table whatever the language.
        string contentKey = StaticGameScripts.GetSceneScript("Shop").GetScript("YouWillPay") + CsConst.CommodityMoneyCh[commodityIndex] + StaticGameScripts.GetSceneScript("Shop").GetScript("ToBuyDFI") + CsConst.CommodityDiamondNum[commodityIndex] + StaticGameScripts.GetSceneScript("SignPanel").GetScript("Diamonds");


        // Both lines look the agent up by GameObject name, so an object named I91MobileAgent
        // carrying an NbSdkPayAgent must exist. IsBuyToken is set before the pay call.
        GameObject.Find("I91MobileAgent").GetComponent<NbSdkPayAgent>().IsBuyToken = true;
        GameObject.Find("I91MobileAgent").GetComponent<NbSdkPayAgent>().PayMoneyBy91Sdk(CsConst.CommodityMoneyCh[commodityIndex].ToString(), contentKey);

    }

    /// <summary>
    /// MmSDK支付
    /// </summary>
    private void MmPayForDFI(int commodityIndex)
    {
        // Same description as the NB channel, sent with the Chinese price to the agent on the
        // object named IMmAppPayAgent.
        string contentKey = StaticGameScripts.GetSceneScript("Shop").GetScript("YouWillPay") + CsConst.CommodityMoneyCh[commodityIndex] + StaticGameScripts.GetSceneScript("Shop").GetScript("ToBuyDFI") + CsConst.CommodityDiamondNum[commodityIndex] + StaticGameScripts.GetSceneScript("SignPanel").GetScript("Diamonds");


        GameObject.Find("IMmAppPayAgent").GetComponent<MmSdkAgent>().PayMoneyByMMSdk(CsConst.CommodityMoneyCh[commodityIndex].ToString(), contentKey);
    }

    /// <summary>
    /// UnicomSDK支付
    /// </summary>
    private void UnicomPayForDfi(int commodityIndex)
    {
        string contentKey = StaticGameScripts.GetSceneScript("Shop").GetScript("YouWillPay") + CsConst.CommodityMoneyCh[commodityIndex] + StaticGameScripts.GetSceneScript("Shop").GetScript("ToBuyDFI") + CsConst.CommodityDiamondNum[commodityIndex] + StaticGameScripts.GetSceneScript("SignPanel").GetScript("Diamonds");


        GameObject.Find("UnicomPayAgent").GetComponent<UnicomPayAgent>().PayMoneyByUnicomSdk(CsConst.CommodityMoneyCh[commodityIndex].ToString(), contentKey);
    }

    /// <summary>
    /// XiaoMiSDK支付
    /// </summary>
    private void XiaoMiPayForDFI(int commodityIndex)
    {
        // XiaoMi and 360 receive only the price string, with no description.
        GameObject.Find("XiaoMiSDK").GetComponent<XiaoMiPayAgent>().PayMoneyByXiaoMiSDK(CsConst.CommodityMoneyCh[commodityIndex].ToString());
    }

    /// <summary>
    /// 360sdk支付
    /// </summary>
    private void ThreeSixZeroPayForDfi(int commodityIndex)
    {
        GameObject.Find("IThreeSixZeroAgent").GetComponent<ThreeSixZeroAgent>().ThreeSixZeroPay(CsConst.CommodityMoneyCh[commodityIndex].ToString());
    }

    /// <summary>
    /// 联通支付成功
    /// </summary>
    private void UnicomPayAgent_OnUnicomSuccess()
    {
        // Here the unlock comes before the credit, while the NB success handler credits first;
        // either way both steps run before the handler returns.
        OnTransactionComplete();
        DepositDiamond(commodityIndex);
    }

    /// <summary>
    /// 联通支付失败
    /// </summary>
    private void UnicomPayAgent_OnUnicomFaild()
    {
        OnTransactionComplete();
    }

    /// <summary>
    /// 联通支付取消
    /// </summary>
    private void UnicomPayAgent_OnUnicomCancel()
    {
        OnTransactionComplete();
    }


    //360支付取消
    private void ThreeSixZeroAgent_OnTSZPayCancel()
    {
        OnTransactionComplete();
    }


    //360支付失败
    private void ThreeSixZeroAgent_OnTSZPayFaild()
    {
        OnTransactionComplete();
    }


    //360支付成功
    private void ThreeSixZeroAgent_OnTSZPaySuccess()
    {
        OnTransactionComplete();
        DepositDiamond(commodityIndex);
    }


    #region XiaoMiSDK 小米SDK支付
    private void XiaoMiPayAgent_OnXMPayCancel()
    {
        OnTransactionComplete();
    }

    private void XiaoMiPayAgent_OnXMPayFaild()
    {
        OnTransactionComplete();
    }

    private void XiaoMiPayAgent_OnXMPaySuccess()
    {
        OnTransactionComplete();
        DepositDiamond(commodityIndex);

    }
    #endregion


    #region 联网支付成功事件
    private void NbSdkPayAgent_OnNbPaySuccess()
    {

        DepositDiamond(commodityIndex);
        OnTransactionComplete();
    }
    #endregion

    #region 联网支付失败事件
    private void NbSdkPayAgent_OnNbPayFaild()
    {

        OnTransactionComplete();
    }
    #endregion

    #region 联网支付取消事件
    private void NbSdkPayAgent_OnNbPayCancel()
    {
        OnTransactionComplete();
    }
    #endregion

    #region 支付代理回调
    private void MmSdkAgent_onMmFailure()
    {
        OnTransactionComplete();
    }

    private void MmSdkAgent_onMmSuccess()
    {
        OnTransactionComplete();
        // The MM success path credits through GainDiamondByPay, which adds the same diamonds but
        // sends no OnMoneyChange message.
        GainDiamondByPay(commodityIndex);
    }

    private void MmSdkAgent_onMmPayCancel()
    {
        OnTransactionComplete();
    }
    #endregion

    /// <summary>
    /// 出现作用
    /// </summary>
    private IEnumerator Popup()
    {
        // The caller has already set playPopupAnimation, so clearing the shrink flag here makes a
        // running ShrenkIn stop at its next frame.
        playShrenkinAnimation = false;
        float timeCounter = 0;
        // The counter grows by 0.015 per frame regardless of frame time. At 0.015 through 0.09 the
        // board is interpolated from a flat strip at (462, 50) toward its full 934 by 458 size at
        // (45, 155). The seventh step, 0.105, snaps it to the full rectangle, so the animation
        // lasts seven frames.
        while (timeCounter < 0.1f)
        {
            timeCounter += 0.015f;
            if (timeCounter < 0.1f)
            {
                boardRect = CsGUI.LerpRect(CsGUI.CRect(462, 50, 100f, 0f, UIRelative.AllRelative), CsGUI.CRect(45f, 155, 934f, 458f, UIRelative.AllRelative), timeCounter / 0.1F);
            }
            else
            {
                boardRect = CsGUI.CRect(45f, 155, 934, 458f, UIRelative.AllRelative);
            }
            yield return new WaitForEndOfFrame();
        }
        // The flag is cleared only after the loop, so controls stay hidden until the board has
        // reached full size.
        playPopupAnimation = false;
    }

    /// <summary>
    /// 消失作用
    /// </summary>
    private IEnumerator ShrenkIn()
    {
        // The loop mirrors Popup in reverse but has no final snap, so its last step passes 1.05 to
        // LerpRect.
        playShrenkinAnimation = true;
        float timeCounter = 0;
        while (timeCounter < 0.1f)
        {
            // If a Popup has started meanwhile, the shrink is abandoned without sending the close
            // message or disabling the component.
            if (playPopupAnimation == true)
            {
                playShrenkinAnimation = false;
                yield break;
            }
            timeCounter += 0.015f;
            boardRect = CsGUI.LerpRect(CsGUI.CRect(45, 155, 934, 458f, UIRelative.AllRelative), CsGUI.CRect(462, 50, 100f, 0f, UIRelative.AllRelative), timeCounter / 0.1F);
            yield return new WaitForEndOfFrame();
        }

        //发送消息、隐藏购买板、
        SendMessage("OnPurchasePanelClose", SendMessageOptions.DontRequireReceiver);
        // Disabling the component stops OnGUI calls. ShowBuyDiamond and ShowBuyGold check this
        // disabled state to decide whether to replay Popup.
        enabled = false;
    }

    #region 商店交易请求响应方法

    /// <summary>
    /// These three store responses all unlock the panel, and only the success one credits diamonds;
    /// failure and cancel log their error text.
    /// </summary>
    private void purchaseFailed(string error)
    {
        OnTransactionComplete();
        Debug.Log("purchase failed with error: " + error);
    }

    private void purchaseCancelled(string error)
    {
        OnTransactionComplete();
        Debug.Log("purchase canceled with error: " + error);
    }

    /// <summary>
    /// 购买成功
    /// </summary>
    private void purchaseSuccessful(string productIdentifier, string receipt, int quantity)
    {
        OnTransactionComplete();

        DepositDiamond(commodityIndex);

        Debug.Log("purchaseSuccessful " + productIdentifier);
    }
    #endregion

    /// <summary>
    /// The IAppPay handlers follow the same pattern: every outcome unlocks, and only success
    /// credits the stored pack.
    /// </summary>
    private void OnIAppPaySuccess()
    {
        OnTransactionComplete();

        DepositDiamond(commodityIndex);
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

    /// <summary>
    /// 用户付费后得到钻石
    /// </summary>
    private void GainDiamondByPay(int commodityInde)
    {
        // Converts the pack index to its diamond count from CommodityDiamondNum and passes both
        // on.
        GainDiamondAfterPaidInToken(CsConst.CommodityDiamondNum[commodityInde], commodityInde);
    }

    /// <summary>
    /// 联网支付成功后处理
    /// </summary>
    private void GainDiamondAfterPaidInToken(int dfi, int commodity)
    {
        // CumulaRecharge is assigned the amount of this purchase, not added to it here.
        PlayerStoreData.Instance.Diamond += dfi;
        MobclickAgent.OnPayDiamond(dfi);
        PlayerStoreData.Instance.CumulaRecharge = dfi;

        // Only packs larger than pack 0 mark their own prize flag. Buying pack 0 gives exactly
        // CommodityDiamondNum[0], fails this test, and only the pack-0 check below can apply.
        if (dfi > CsConst.CommodityDiamondNum[0])
        {
            if (PlayerStoreData.Instance.PrizeHaveOrNo[commodity] == false)
            {
                PlayerStoreData.Instance.PrizeHaveOrNo[commodity] = true;
            }
        }

        // Any purchase sets prize flag 0 unless AddUpGetPrizeStates[0] is already true.
        if (PlayerStoreData.Instance.PrizeHaveOrNo[0] == false && PlayerStoreData.Instance.AddUpGetPrizeStates[0] == false)
        {
            PlayerStoreData.Instance.PrizeHaveOrNo[0] = true;
        }
    }

    /// <summary>
    /// The parameter shadows the field, but GainDiamondAfterPaid reads the field commodityIndex for
    /// its prize flag, so both must name the same pack. Every call in this class passes the field
    /// or a value just stored in it.
    /// </summary>
    private void DepositDiamond(int commodityIndex)
    {
        GainDiamondAfterPaid(CsConst.CommodityDiamondNum[commodityIndex]);
    }

    /// <summary>
    /// 付费后得到钻石
    /// </summary>
    /// <param name="money"></param>
    private void GainDiamondAfterPaid(int money)
    {
        PlayerStoreData.Instance.Diamond += money;
        MobclickAgent.OnPayDiamond(money);
        // Unlike the token path, listeners on this GameObject are told the balance changed.
        SendMessage("OnMoneyChange", SendMessageOptions.DontRequireReceiver);
        PlayerStoreData.Instance.CumulaRecharge = money;
        Debug.Log("commodityIndex="+commodityIndex);

        if (money > CsConst.CommodityDiamondNum[0])
        {
            if (PlayerStoreData.Instance.PrizeHaveOrNo[commodityIndex] == false)
            {
                PlayerStoreData.Instance.PrizeHaveOrNo[commodityIndex] = true;
            }
        }

        if (PlayerStoreData.Instance.PrizeHaveOrNo[0] == false && PlayerStoreData.Instance.AddUpGetPrizeStates[0] == false)
        {
            PlayerStoreData.Instance.PrizeHaveOrNo[0] = true;
        }
    }

    /// <summary>
    /// Every callback funnels through here, so the StoreKit loading mask is removed together with
    /// unlocking the panel.
    /// </summary>
    private void OnTransactionComplete()
    {
        SetActiveOnTransaction(true);
    }
}
