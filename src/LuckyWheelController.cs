/*
 * Runs a lottery wheel screen. WheelRotateStart charges the spin, picks the result item and fills
 * a 180-entry table of per-frame angles; Update then turns the wheel one entry per frame. On the
 * last frame, Update starts the InitWheel coroutine, which plays the prize animation, settles
 * points and counts through the settlement component, adds a row to the scrolling result list and
 * refreshes the wheel. isStart, time and rotateList link WheelRotateStart to Update, and endItem
 * and boutiqueTrans carry the result into the settlement steps. The interaction buttons' colliders
 * are off during a spin and back on at the end. BoutiqueItem reads and writes scene objects by
 * name, while SettlementNeedData and TempItem only hold values.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

/// <summary>
/// 幸运大转盘主控制器
/// </summary>
public class LuckyWheelController : MonoBehaviour {
    /// <summary>
    /// Set by WheelRotateStart only after rotateList is built; Update spins the wheel while this is
    /// true and clears it on the last frame.
    /// </summary>
    private bool isStart = false;

    //互动控制，转盘释放后，移动、强化、提升按键不可按
    public GameObject BuyGoldbtn;
    public GameObject BuyDFIbtn;

    //各级精品，需要资源管理的精品和名称对应
    public List<Texture> levelone;
    public List<Texture> leveltwo;
    public List<Texture> levelthree;
    public List<Texture> levelfour;
    public List<Texture> levelfive;
    public List<Texture> backPic;

    //精品展示用的两层遮罩
    public GameObject endItem01;
    public GameObject endItem02;

    //玩家信息
    private GlobalPlayerInfo playerInfo;

    //精品店管理脚本
    private BoutiqueStoreHouseManager storeHouseManager;
    private BoutiqueSettlement Boutisettlement;

    public GameObject WarnPreFab;//提示预制件
    public GameObject TipPreFab;
    private GameObject drawPrize;//所有从转盘上获取的精品预制件

    public GameObject ReturnTipPre;//返还策略页面

    public Texture GoldTex;
    public Texture DfiTex;

    //选中天赋后，帮助转盘上下滚动的按键
    public GameObject UpButton;
    public GameObject DownButton;

    /// <summary>
    /// Used as the frame index into rotateList: -1 while idle, 0 to 179 during a spin, and back to
    /// -1 when the spin ends.
    /// </summary>
    private int time;//转盘最终停止的位置
    /// <summary>
    /// Per-frame rotation angles in degrees, 180 entries, rebuilt by ComputeRotate for every spin.
    /// </summary>
    private List<float> rotateList;//转盘转动速度
    private bool ImproveLuck;//是否强化幸运

    public float speed = 50.0f;//辉光背景转动速度

    public int levelOneBoutuqueNum = 4;//1级精品背景数
    public int levelTwoBoutuqueNum = 4;//2级精品背景数
    public int levelThreeBoutuqueNum = 4;//3级精品背景数
    public int levelFourBoutuqueNum = 2;//4级精品背景数
    public int levelFiveBoutuqueNum = 2;//5级精品背景数

    /// <summary>
    /// Result chosen in WheelRotateStart, read later by InitWheel, UpdateWheelInEnd and
    /// BoutiqueByBuyCar.
    /// </summary>
    private TempItem endItem;//最终转到的精品
    private bool IsPlayShowPrize = false;//转盘停下后，播放精品获得动画
    /// <summary>
    /// Set by ToBoutiqueTrasAssignment; Update scales it up while the prize shows and InitWheel
    /// snaps it back to 63.
    /// </summary>
    private UnityEngine.Transform boutiqueTrans;//获得精品ture
    /// <summary>
    /// Frame counter for the endItem02 blink while the prize shows.
    /// </summary>
    private int timeOut = 0;
    /// <summary>
    /// Starts at -1 so the first result row gets index 0.
    /// </summary>
    private int BouNum;//加载下方滚动列表的不重复的位置

    /// <summary>
    /// Set by UseAdditionalNum so the next spin skips the charges; InitWheel clears it again.
    /// </summary>
    private bool UseAdditional = false;//是否使用了额外的抽奖次数

    //精品检查器
    private BoutiqueChecker checker;

    //是否使用了强化幸运
    private bool isImproveTrue=false;

    /// <summary>
    /// All three components must sit on the "LuckWheel" object, and the row prefab must load,
    /// before any spin or settlement call.
    /// </summary>
    void Awake()
    {
        isImproveTrue = false;
        UseAdditional = false;
        BouNum = -1;
        timeOut = 0;
        storeHouseManager = GameObject.Find("LuckWheel").GetComponent<BoutiqueStoreHouseManager>();
        Boutisettlement = GameObject.Find("LuckWheel").GetComponent<BoutiqueSettlement>();
        checker = GameObject.Find("LuckWheel").GetComponent<BoutiqueChecker>();
        time = -1;
        isStart = false;
        drawPrize = Resources.Load("LuckyFabs/BoutiqueItem") as GameObject;
    }

    // Update is called once per frame
    void Update()
    {
       
        if (isStart)
        {
            // The spin is counted in frames, not seconds, so it always lasts 180 frames; each
            // frame turns the wheel by rotateList[time] degrees about the negative Z axis through
            // bg_Shallow.
            time++;
            transform.RotateAround(GameObject.Find("bg_Shallow").transform.position, new Vector3(0, 0, -1), rotateList[time]);
            // Entry 179 is the last one and is zero, so the wheel is already at rest when
            // settlement starts; the coroutine is started by its name.
            if (time == 179)
            {
                isStart = false;
                time = -1;
                StartCoroutine("InitWheel");
            }
        }
        if (IsPlayShowPrize)
        {
            // endItem02 is shown at frame 20 and hidden at frame 30, where the counter resets, so
            // it flashes once every 30 frames.
            timeOut++;
            if (timeOut == 20)
            {
                endItem02.GetComponent<UITexture>().enabled = true;
            }
            if (timeOut == 30)
            {
                endItem02.GetComponent<UITexture>().enabled = false;
                timeOut = 0;
            }
            // Moves 3% of the remaining distance toward scale 100 each frame, so the growth slows
            // as it nears that size.
            boutiqueTrans.localScale=Vector3.Lerp(boutiqueTrans.localScale,new Vector3(100,100,1),0.03f);
            endItem01.transform.Rotate(Vector3.forward, speed * Time.deltaTime);

        }
    }

    /// <summary>
    /// 转盘停止后播放获奖动画并结算
    /// </summary>
    IEnumerator InitWheel()
    {

        endItem01.GetComponent<UITexture>().enabled = true;
        IsPlayShowPrize = true;
        UseAdditional = false;
        // The spin is recorded first, before points are written and the result is checked.
        Boutisettlement.RecordLotteryNumber();

      // The points flag is the visibility of Tu_GetLuck's texture; if the object is missing, it
      // counts as false.
      GameObject getBoutuque= GameObject.Find("Tu_GetLuck");//或者幸运的字TU,调用赠送积分
     
        if (getBoutuque == null)
        { MessageSettlementWriteIntegral(false);
        }
        else { 
         MessageSettlementWriteIntegral(getBoutuque.GetComponent<UITexture>().enabled);
        }
       // Shows the tip now and returns a substitute prize or null; that value decides which row is
       // added after the wait.
       PrizeData returnPrize = CheckEndBoutique(endItem);
        // The Update-driven prize animation runs during these 2.5 seconds.
        yield return new WaitForSeconds(2.5f);
        endItem01.GetComponent<UITexture>().enabled = false;
        IsPlayShowPrize = false;
        boutiqueTrans.localScale = new Vector3(63,63,1);
        
        if (returnPrize != null)
        {
            BoutiqueByBuyCar(new TempItem() { Image = returnPrize.Type.ToString(), ValueNumber = returnPrize.Num }, true);
        }
        else
        {
            BoutiqueByBuyCar(endItem, false);
        }

        // Started as its own coroutine, so its 2-second wait does not delay the reset below.
        StartCoroutine(CheckIntegralIsEnough());
        yield return new WaitForSeconds(0.5f);
        GameObject.Find("bg_Flash").GetComponent<UITexture>().enabled = false;
        // Resets the wheel to the identity rotation, because the next spin's angles are computed
        // from there.
        transform.localRotation = Quaternion.identity;
        yield return new WaitForSeconds(0.5f);
        // The wheel data is refreshed before the buttons return, so the player cannot spin on
        // stale data.
        UpdateWheelInEnd();
        UpdateBtnState();
    }

    /// <summary>
    /// Passing false turns the colliders back on, because EnableGoBackAndPlayBtn inverts its
    /// argument.
    /// </summary>
    private void UpdateBtnState()
    {
        EnableGoBackAndPlayBtn(false);
    }

    private void UpdateWheelInEnd()
    {
        // The wheel data is refreshed around the won position, flagged with whether improve luck
        // was used.
        if(!isImproveTrue)
        {
        GetInfomThenUpdateWheelData(endItem);
        }
        else
        {
          GetInfomThenUpdateWheelData(endItem, true);
            isImproveTrue = true;
        }

        //转盘数据已经更新，开启互动按键
        if (!btnUpdateBoutiqueList.GetComponent<UIImageButton>().isEnabled)
        {
            btnUpdateBoutiqueList.GetComponent<UIImageButton>().isEnabled = true;
        }
     
        // Runs at the end of every completed spin.
        Boutisettlement.GetExtraLottery();
    }

    //根据是否触发返还策略弹出对应提示
    public PrizeData CheckEndBoutique(TempItem endItem)
    {

        // ReturnPackage gives null when the item is granted normally; otherwise it gives the
        // substitute prize to show and grant instead.
        PrizeData prizeCheck = Boutisettlement.ReturnPackage(endItem);
        if (prizeCheck == null)
        {
            Debug.Log("弹框1");
            ShowNormalBoutiqueTip(endItem);
        }
        else
        {
            Debug.Log("返还策略");
            ShowReturenBoutiqueWarn(endItem, prizeCheck);
        }
        // Items of level 3 or higher also trigger the fireworks effect.
        if (endItem.Level >= 3)
        {
            Debug.Log("level >3 lihua");
            StartCoroutine("PlayLiHua");
        }
        return prizeCheck;
    }

    /// <summary>
    /// 目标精品如果已经是所能拥有的最大数目，该精品将返还策略精品
    /// </summary>
    /// <param name="endItemCheck"></param>
    /// <returns></returns>
    public TempItem CheckEndBoutiqueDone(TempItem endItemCheck)
    {
        // Runs the same check as CheckEndBoutique without any UI; Image holds the prize type name,
        // which GetPicByName maps to a texture.
        PrizeData prizeCheck = Boutisettlement.ReturnPackage(endItemCheck);
        if (prizeCheck != null)
        {
            Debug.Log("返换策略");
            return new TempItem() { Image = prizeCheck.Type.ToString(), ValueNumber = prizeCheck.Num  };
        }
        else
        {
            return null;
        }
    }
    /// <summary>
    /// 返还策略通过这里根据名称返还
    /// </summary>
    /// <param name="paytType"></param>
    /// <returns></returns> 
    public Texture GetPicByName(string paytType)
    {
        Texture pic = null;
        // Only the exact string "Gold" maps to GoldTex; any other value, null included, maps to
        // DfiTex.
        if (paytType == "Gold")
        {
            pic = GoldTex;
        }
        else { pic = DfiTex; }
        return pic;
    }

    IEnumerator PlayLiHua()
    {
        // Each call creates its own clone under LuckWheel and destroys it after 2.5 seconds, so
        // overlapping calls do not share an effect.
        GameObject lihua = Resources.Load("LuckyFabs/lihua") as GameObject;
        GameObject lihuaClone = (GameObject)Instantiate(lihua);
        lihuaClone.transform.parent = GameObject.Find("LuckWheel").transform;
        lihuaClone.transform.localPosition = new Vector3(25, 0, -405);
        yield return new WaitForSeconds(2.5f);
        Destroy(lihuaClone);
    }
    /// <summary>
    /// 在下方滚动列表中创建获得的精品，返还策略的精品显示对应的代币图片
    /// </summary>
    /// <param name="enditem"></param>
    public void BoutiqueByBuyCar(TempItem enditem, bool isCheckDone = false)
    {
        // Remembers the position of the item being added.
        lastItemPoNum = enditem.PositionNumber;
        if (!CoujiangPayNum.activeSelf)
        {
            CoujiangPayNum.SetActive(true);
            LabGiveMeLucky.SetActive(true);
        }
        // Each row is 100 units below the last: the first call gives BouNum 0 and y 0, the third
        // gives BouNum 2 and y -200. Each row also scrolls the list by -0.5 and shows the scroll
        // buttons.
        BouNum++;
        if (BouNum >= 0)
        {
            GameObject.Find("BoutiqueListView").GetComponent<UIDraggablePanel>().Scroll(-0.5f);
            UnDisPlayUpAndDownList(true);
        }
        GameObject settleBoutique = (GameObject)Instantiate(drawPrize);
        settleBoutique.transform.parent = GameObject.Find("UIGrid").transform;
        settleBoutique.transform.localPosition = new Vector3(295, -100 * BouNum, 0);
        settleBoutique.transform.localScale = new Vector3(1, 1, 1);
        settleBoutique.GetComponentInChildren<UILabel>().text = "X" + enditem.ValueNumber;
        // A substituted prize shows its token picture. Otherwise the texture is copied from the
        // wheel slot of the field endItem, not the parameter, so this must run before the wheel is
        // refreshed.
        if (isCheckDone)
        {
            settleBoutique.GetComponentInChildren<UITexture>().mainTexture = GetPicByName(enditem.Image);
        }
        else
        {
            settleBoutique.GetComponentInChildren<UITexture>().mainTexture = GameObject.Find("Boutique" + endItem.PositionNumber).GetComponent<UITexture>().mainTexture;
        }

       // Player store data is saved after every added row.
       PlayerStoreData.Instance.SaveData();
    }

    public void ShowNormalBoutiqueTip(TempItem endItem)
    {
        Debug.Log("jin  ShowNormalBoutiqueTip");
        // Takes the texture from the won slot on the wheel and places the tip under HeadInfoPanel
        // at a fixed offset, with localized text from the "YouHasbeen" key.
        GameObject WearOnTex = GameObject.Find("Boutique" + endItem.PositionNumber);
      GameObject normalPrefab=  (GameObject)Instantiate(TipPreFab);
      BoutiquesInTip tips = normalPrefab.GetComponent<BoutiquesInTip>();
      normalPrefab.transform.parent = GameObject.Find("HeadInfoPanel").transform;
      normalPrefab.transform.localPosition = new Vector3(40, -150, -50);
      normalPrefab.transform.localScale = new Vector3(1, 1, 1);
        string youHas = StaticGameScripts.GetSceneScript("LuckWheel").GetScript("YouHasbeen");
        tips.WarnGetTokenAndWearon(youHas, endItem.ValueNumber.ToString(), WearOnTex.GetComponent<UITexture>().mainTexture,isImproveTrue);
    }

    IEnumerator CheckIntegralIsEnough()
    {
        // True only when Integral is 0: 0 - 1 equals -1.
        if (Boutisettlement.settlement.Integral - 1 == -1)
        {

           
            Boutisettlement.ShowTaskPrize();
            // Draws a task prize by odds and stores its Id in the settlement data.
            Boutisettlement.prizeByJiFen =    storeHouseManager.TaskBoutiqueByOdds();
            Boutisettlement.settlement.TaskPrize= Boutisettlement.prizeByJiFen.Id;
            yield return new WaitForSeconds(2.0f);
            StartCoroutine(PlayLiHua());
        }

    }

    /// <summary>
    /// 播放返还策略通知
    /// </summary>
    public void ShowReturenBoutiqueWarn(TempItem endItem, PrizeData prize)
    {
        // Parented to HeadInfoPanel while its fields are filled, then moved under Anchor at the
        // end.
        GameObject warn = (GameObject)Instantiate(ReturnTipPre);
        warn.transform.parent = GameObject.Find("HeadInfoPanel").transform;
       BoutiqueReturnPagar reuturnPager = warn.GetComponentInChildren<BoutiqueReturnPagar>();
        reuturnPager.sureBtnLab.GetComponentInChildren<UILabel>().text =   StaticGameScripts.GetSceneScript("LuckWheel").GetScript("SrueYouGet");
        reuturnPager.getNum.text = "X" + prize.Num;
        // Picks the message key: Id 54 or 55 uses "HasUnlocked", otherwise MainType 3 uses
        // "HasHave", and everything else uses "HasMaxLV".
        if (endItem.Id == 54 || endItem.Id == 55)
        {
            reuturnPager.IsMax.text = StaticGameScripts.GetSceneScript("LuckWheel").GetScript("HasUnlocked");
        }
        else if (endItem.MainType == 3)
        {
            reuturnPager.IsMax.text = StaticGameScripts.GetSceneScript("LuckWheel").GetScript("HasHave"); 
        }
        else
        {
            reuturnPager.IsMax.text = StaticGameScripts.GetSceneScript("LuckWheel").GetScript("HasMaxLV");
        }
        reuturnPager.youget.text = StaticGameScripts.GetSceneScript("LuckWheel").GetScript("YouHasbeen");
        reuturnPager.target.mainTexture = storeHouseManager.LoadBoutiquePic(endItem);
        // Prize types other than Gold and Diamond leave the token texture null.
        Texture token = null;
        if (prize.Type == Prizetype.Gold)
        {
            token = GoldTex;
        }
        else if (prize.Type == Prizetype.Diamond)
        {
            token = DfiTex;
        }
        reuturnPager.token.mainTexture = token;
        warn.transform.parent = GameObject.Find("Anchor").transform;

    }

    /// <summary>
    /// Fills the wheel without the improve-luck option.
    /// </summary>
    public void InitWheelData()
    {
        storeHouseManager.UpdateBoutiqueinLuckWheel(false);
    }
    /// <summary>
    /// 转盘数据初始化
    /// </summary>
    public void UpdateBoutiqueList(bool isImproveLuck)
    {
        // The settlement component is told about the refresh before the wheel is refilled with the
        // given option.
        Boutisettlement.AreYouUpDateWheel();
        storeHouseManager.UpdateBoutiqueinLuckWheel(isImproveLuck);
    }

    public void WheelRotateStart()
    {
        CheckNetwork.Instance.Check();
        // The improve-luck charge applies only when the tuGetLUCK texture is visible and this is
        // not an additional spin; on an additional spin, isImproveTrue keeps its earlier value.
        if (tuGetLUCK.GetComponent<UITexture>().enabled)
        {//如果强化天赋附体
            if (!UseAdditional)
            {
                ImproveLuckThenPlay();
                Boutisettlement.AreYouPayImproveLuck();
                isImproveTrue = true;
            }
        }
        else
        {
            isImproveTrue = false;
        }
        // The spin is charged unless FreeLotteryNumber is exactly 1 or this is an additional spin.
        if (Boutisettlement.settlement.FreeLotteryNumber != 1 && !UseAdditional)
        {
            Boutisettlement.AreYouPayChouJiang();
        }
   
        
        // When LotteryNumber is 0 and FreeLotteryNumber is 1, the result is the fixed item from
        // CreateTempItemFor; otherwise it is drawn by odds.
        if (Boutisettlement.settlement.LotteryNumber == 0&&Boutisettlement.settlement.FreeLotteryNumber==1)
        { endItem =CreateTempItemFor();
            if (endItem.Id != 14)
            {
                endItem = CreateTempItemFor() ;
            }
        }
        else
        {
            endItem =storeHouseManager.ComputeBoutiqueByOdds();
        }
		GameObject.Find ("bg_Flash").GetComponent<UITexture> ().enabled = false;
        // Passing true turns the interaction colliders off for the duration of the spin.
        EnableGoBackAndPlayBtn(true);
     
        Debug.Log("endItem.id and position" + endItem.Id +"|"+ endItem.PositionNumber);
        // Both calls must run before isStart is set, because Update reads rotateList from the next
        // frame on and settlement later uses boutiqueTrans.
        ToBoutiqueTrasAssignment(endItem);
        ComputeRotate(endItem);
        isStart = true;
    }

    /// <summary>
    /// 找到最终精品所在的[Boutique#]对象，用于播放获得动画
    /// </summary>
    /// <param name="endItem"></param>
    private void ToBoutiqueTrasAssignment(TempItem endItem)
    {
        // If several items match, the last one wins; if none match, boutiqueTrans keeps its
        // previous value.
        foreach (BoutiqueItem item in storeHouseManager.LuckyBoutiques)
        {
            if (item.TextrueNum == endItem.PositionNumber)
            {
                boutiqueTrans = GameObject.Find("Boutique" + item.TextrueNum).transform;
            }
        }
    }

    /// <summary>
    /// 强化幸运，强化后，转盘数据上调几个等级
    /// </summary>
    public void ImproveLuckThenPlay()
    {
        storeHouseManager.ShieldProbabilityClear();
    }

   // 计算指针转到一个精品的角度。
    private void ComputeRotate(TempItem endItem)
    {
        // The first frame turns by tempSpeed, and each later frame turns tempSpeed/180 less. For
        // position 1: tempSpeed = (2160 - 11.25) / 180 ≈ 11.94, the step is ≈ 0.0663, frame 178
        // turns ≈ 0.133, and the 179 non-zero entries sum to ≈ 1080.3 degrees.
        rotateList = new List<float>();
        // 1080 degrees plus 22.5 per position step: position 1 gives 1080, position 5 gives 1170.
        float slowAngle = 1080 + (endItem.PositionNumber - 1) * 22.5f;
     
        float tempSpeed = ((float)slowAngle * 2 - 11.25f) / 180;
        float acceleratedspeed = tempSpeed / 180;
        // This local shadows the glow-speed field of the same name.
        float speed = 0;
    
        for (int i = 0; i < 180; i++)
        {
           
            // The final zero entry matches the frame where Update stops the spin.
            if (i == 179)
            {
                speed = 0;
            }
            else
            {
                speed = tempSpeed - acceleratedspeed * i;
            }
            rotateList.Add(speed);
        }
       
    }

    public void ImproveLuckState(bool isImprove)
    {
        // Stores the flag; false undoes both shielding calls on the store manager.
        ImproveLuck = isImprove;
        if (isImprove)
        {
            storeHouseManager.ShieldLowLevelBoutique();//提升抽到低级物品的几率
        }
        else
        {
            storeHouseManager.UnShieldProbabilityClear();     
            storeHouseManager.CloseShieldLowLevelBoutique();
        }
    }

    /// <summary>
    /// 检查转盘状态，返还实体
    /// </summary>
    /// <param name="item"></param>
    /// <param name="isimproveLuck"></param>
    private void GetInfomThenUpdateWheelData(TempItem item,bool isimproveLuck = false)
    {

        // Only the item's position and the flag are passed on.
        storeHouseManager.GetInfomUpdateWheelData(item.PositionNumber, isimproveLuck);
    }
    /// <summary>
    /// 开启上下翻滚按钮
    /// </summary>
    /// <param name="isplay"></param>
    public void UnDisPlayUpAndDownList(bool isplay)
    {
        // Both scroll buttons are always shown or hidden together.
        UpButton.SetActive(isplay);
        DownButton.SetActive(isplay);
    }

   
    //增加每日奖励所以抽奖次数
    public void GetExtraLotteryNumber()
    {
        Boutisettlement.GetExtraLottery();
    }
    /// <summary>
    /// 记录获得的积分保存
    /// </summary>
    /// <param name="isImprove"></param>
    public void MessageSettlementWriteIntegral(bool isImprove)
    {
        Boutisettlement.RecordIntegralAndSave(isImprove);
    }
    /// <summary>
    /// 使用额外的抽奖次数
    /// </summary>
    public void UseAdditionalNum()
    {
        // The flag must be set before WheelRotateStart so that call skips both charges;
        // ImproveLuck is cleared as well.
        UseAdditional = true;
        ImproveLuck = false;
		GameObject.Find ("bg_Flash").GetComponent<UITexture> ().enabled = false;
        WheelRotateStart();
    }

    public void InitIsShieldImprove()
    {
        // Clears the flag and hides the Tu_Sure texture.
        ImproveLuck = false;
        GameObject.Find("Tu_Sure").GetComponent<UITexture>().enabled = false;
    }


    /// <summary>
    /// 控制交互按键的开启与关闭
    /// </summary>
    /// <param name="isEnable"></param>
    public void EnableGoBackAndPlayBtn(bool isEnable)
    {
        // The argument is inverted: true turns off all six colliders and false turns them back on.
        btnGoBack.GetComponent<BoxCollider>().enabled = !isEnable;
        btnPlay.GetComponent<BoxCollider>().enabled = !isEnable;
        btnUpdateBoutiqueList.GetComponent<BoxCollider>().enabled = !isEnable;
        btnGetLuck.GetComponent<BoxCollider>().enabled = !isEnable;

        BuyGoldbtn.GetComponent<BoxCollider>().enabled = !isEnable;
        BuyDFIbtn.GetComponent<BoxCollider>().enabled = !isEnable;

    }

    public void EnableOtherButton(bool isEnable)
    {
        // Same inversion as EnableGoBackAndPlayBtn, but covers only three colliders.
        btnGoBack.GetComponent<BoxCollider>().enabled = !isEnable;
        btnPlay.GetComponent<BoxCollider>().enabled = !isEnable;
        btnUpdateBoutiqueList.GetComponent<BoxCollider>().enabled = !isEnable;
    }

    /// <summary>
    /// 控制刷新转盘按键的开启与关闭
    /// </summary>
    /// <param name="isEnable"></param>
    public void UpdateBtnDisable(bool isEnable)
    {
        // Not inverted: the argument goes straight to isEnabled.
        btnUpdateBoutiqueList.GetComponent<UIImageButton>().isEnabled = isEnable;
    }

    #region 面板控件
    /// <summary>
    /// Shown on the first result row; tuGetLUCK's texture visibility decides the improve-luck
    /// charge in WheelRotateStart.
    /// </summary>
    public GameObject CoujiangPayNum;
    public GameObject LabGiveMeLucky;
    public GameObject tuGetLUCK;

    //互动按键
    public GameObject btnGoBack;
    public GameObject btnPlay;
    public GameObject btnUpdateBoutiqueList;
    public GameObject btnGetLuck;
    #endregion
   
    /// <summary>
    /// Returns a new fixed item on each call: Id 14, level 3, value 10, placed at the store
    /// manager's FirstPrizePosition.
    /// </summary>
    private TempItem CreateTempItemFor() { 

        return new TempItem() { Id =  14, Image = "diamond", IsShield = false, ItemBack = BackColor.orangePic, Level = 3, MainType = 1, Odds = 0.02157f, PositionNumber =storeHouseManager.FirstPrizePosition , Type = 2, ValueNumber = 10 };
      
    }

  
    /// <summary>
    /// Set in BoutiqueByBuyCar for each added row.
    /// </summary>
    private int lastItemPoNum;//上一个获得的精品的位置
}



/// <summary>
/// Holds the settlement counters that ProductionBoutiques saves and loads as attributes of one
/// NeedData element.
/// </summary>
public class SettlementNeedData
{
    
    private int _integral;//当前积分
    private int lotteryNumber;//抽奖次数
    private int freeLotteryNumber;//每日免费抽奖次数
    private int _extraLotteryNumber; //每日获得声望抽奖次数，是赠送的次数

    private bool warnEveryDay;
    /// <summary>
    /// Id of the task prize chosen in CheckIntegralIsEnough; 0 until one is chosen.
    /// </summary>
    private int _taskPrize = 0;
  


    public int Integral//当前积分
    {
        get { return _integral; }
        set { _integral =  value; }
    }

    public int LotteryNumber//抽奖次数
    {
        get { return lotteryNumber; }
        set { lotteryNumber = value; }
    }

    public int FreeLotteryNumber//每日免费抽奖次数
    {
        get { return freeLotteryNumber; }
        set { freeLotteryNumber =  value; }
    }

    public int ExtraLotteryNumber //每日获得声望抽奖次数，是赠送的次数
    {
        get { return _extraLotteryNumber; }
        set { _extraLotteryNumber = value; }
    }

    public bool WarnEveryDay
    {
        get { return warnEveryDay; }
        set { warnEveryDay = value; }
    }
    public int TaskPrize
    {
        get { return _taskPrize; }
        set { _taskPrize = value; }
    }
}
/// <summary>
/// 创建转盘UI实体
/// </summary>
public class BoutiqueItem
{
    /// <summary>
    /// TextrueNum picks the scene objects named "child", "LabNum" and "Boutique" plus that number.
    /// ChildBack, Valuenumber and Bouque read and write those objects through GameObject.Find
    /// instead of fields, so TextrueNum must be set first and the objects must exist.
    /// </summary>
    private int level;
    private Texture childBack;
    private Texture bouque;
    private string valuenumber;
    private int textrueNum;

    public int Level
    {
        get { return level; }
        set { level = value; }
    }

    public Texture ChildBack
    {
        get { return GameObject.Find("child" + TextrueNum).GetComponent<UITexture>().mainTexture; }
        set {
           GameObject obj = GameObject.Find("child" + TextrueNum);
            // The setter resets the object's scale before assigning the texture.
            obj.transform.localScale = new Vector3(276.2995f, 112.0308f, 1);
            obj.GetComponent<UITexture>().mainTexture = value; }
    }


    public string Valuenumber
    {
        get { return GameObject.Find("LabNum" + TextrueNum).GetComponent<UILabel>().text; }
        set { GameObject obj=GameObject.Find("LabNum" + TextrueNum);

        obj.GetComponent<UILabel>().text = value; }
    }

    public int TextrueNum
    {
        get { return textrueNum; }
        set { textrueNum = value; }
    }

    public Texture Bouque
    {
        get {
            return GameObject.Find ("Boutique" + TextrueNum).GetComponent<UITexture> ().mainTexture; 
        }
        set {
            GameObject obj = GameObject.Find("Boutique" + TextrueNum);
            // Scale 63 is the same size InitWheel restores after the prize animation.
            obj.transform.localScale = new Vector3(63, 63, 1);
            obj.GetComponent<UITexture>().mainTexture = value; }
    }

}

/// <summary>
/// 目标精品items
/// </summary>
public class TempItem
{
    private int level;
    private int id;
    private int _mainType;
    private int _type;
    private float _odds;
    private int valueNumber;
    private string _imageName;
    private BackColor  itemBack;
    private bool isShield;
    /// <summary>
    /// Decides which wheel slot holds the item, and through ComputeRotate how far the wheel turns.
    /// </summary>
    private int positionNumber;

    public int Level
    {
        get { return level; }
        set { level = value; }
    }
    public int Id
    {
        get { return id; }
        set { id = value; }
    }
    public int MainType
    {
        get { return _mainType; }
        set { _mainType = value; }
    }
    public int Type
    {
        get { return _type; }
        set { _type = value; }
    }

    public float Odds
    {
        get { return _odds; }
        set { _odds = value; }
    }

    public int ValueNumber
    {
        get { return valueNumber; }
        set { valueNumber = value; }
    }

    public string Image
    {
        get { return _imageName; }
        set { _imageName = value; }
    }

    public BackColor ItemBack
    {
        get { return itemBack; }
        set { itemBack = value; }
    }

    public bool IsShield
    {
        get { return isShield; }
        set { isShield = value; }
    }
    /// <summary>
    /// 该精品在Boutique中的位置，决定结果
    /// </summary>
    public int PositionNumber
    {
        get { return positionNumber; }
        set { positionNumber = value; }
    }
    /// <summary>
    /// Makes a shallow member-wise clone; setting a property on the copy changes only the copy's
    /// field.
    /// </summary>
    public TempItem Copy() { return (TempItem)MemberwiseClone(); }
}
