using UnityEngine;
using System;

public class BoutiqueSettlement : MonoBehaviour {

    private GlobalPlayerInfo playerInfo;

    public UILabel StarNumStr;      //show Character Level
    public UILabel StarExpNumStr;   //show Character EXP
    public UILabel GoldNumStr;      //show Gold number
    public UILabel DFINuMStr;       //show Diamond number

    public UILabel HasBoutiqueStr;                  //the univeral words
    public UILabel ImproveLuckStr1;                 //patial words
    public UILabel ImproveLuckStr2;                 //patial words
    public UILabel ImproveLuckStr3;                 //patial words
    public UILabel ImproveLuckDFINumStr;            //the ImproveLuck's number
    public UILabel jifenStart;                      //the universal words
    public UILabel jifenNum;                        //the universal words
    public UILabel jifenLast;                       //the universal words
    public UILabel hasBeenIntegral;                 //the Integral meter

    public UITexture mysteriousGiftBag;             //the gift bag need to show single by
    public UITexture jifenShow;                     //the gift bag need to show single by   

    public UILabel btnStart;                        //the univeral words                  
    public UILabel updateData;                      //the univeral words
    public UILabel updateNeedIntegral;              //the updateCost number 

    public UITexture exp_body;                      //the tu of expBody
    public UITexture exp_head;                      //the tu of expHead

    public UITexture BoutiqueByJiFen;               //the Boutique get by Integral
    public TempItem prizeByJiFen;                   //according to the level giving it a ID

    public UILabel BoutiqueByJiFenCount;            //the count of the boutique

    public int payChouJiang = 5;                    //draw onetime need DFI
    public int UpdateWheel = 2;                     //update one time need DFI
    public int AddUpIntegral = 50;                  //you equal one time one DFI and you add up to 50 your get a cubeboutique
    public int ImproveLuckPayDfi = 5;               //you need pay the DFI to improve your luck
    public int additionalucky = 1;                  // 如何提高抽到额外抽奖的机会

    //ask for the need infomation
    public SettlementNeedData settlement;           //need the income everyday
    private BoutiqueChecker boutiqueChecker;
    private PlayerStoreData playerStore;
    private ProductionBoutiques productionBoutiques;
    private BoutiqueStoreHouseManager houseManager;

    public UILabel additionaStr;

    public GameObject WarnBorad;
    public UILabel tishiWord;
    public UILabel BtnQueDing;
    public UILabel BtnGuanBi;
	// Use this for initialization

	void Start () {
        GameObject go = GameObject.FindGameObjectWithTag("Player");
        if (go != null)
        {
            go.transform.localPosition = new Vector3(0f, 0f, -100f);
        }
        productionBoutiques = GetComponent<ProductionBoutiques>();
        boutiqueChecker = GetComponent<BoutiqueChecker>();
        houseManager = GetComponent<BoutiqueStoreHouseManager>();

        settlement = InitNeedInfo();
        prizeByJiFen = houseManager.GetPrizeByfiveLevelId(settlement.TaskPrize);
       
        //the first time in every day, give the player one times lottery
        ShowHasFreeLotteyNum(settlement);
        playerStore = PlayerStoreData.Instance;
        GoldNumStr.text = playerStore.Gold.ToString();
        DFINuMStr.text = playerStore.Diamond.ToString();
        StarNumStr.text = PlayerStoreData.Instance.Level.ToString();
        ShowEXPAndUpdateTu(0);
        tishiWord.lineWidth = 300;
        tishiWord.text = StaticGameScripts.GetSceneScript("NoMoneyBroad").GetScript("NoDiamondWarn");
        BtnQueDing.text = StaticGameScripts.GetSceneScript("NoMoneyBroad").GetScript("Buy");
        BtnGuanBi.text = StaticGameScripts.GetSceneScript("MainMenu").GetScript("Sure");

        HasBoutiqueStr.text = StaticGameScripts.GetSceneScript("LuckWheel").GetScript("HasBoutique");

        ImproveLuckStr1.text = StaticGameScripts.GetSceneScript("LuckWheel").GetScript("ImproveLuck_1");
        ImproveLuckStr2.text = "5" + StaticGameScripts.GetSceneScript("LuckWheel").GetScript("ImproveLuck_2");
        ImproveLuckStr3.text = StaticGameScripts.GetSceneScript("LuckWheel").GetScript("ImproveLuck_3");
        ImproveLuckDFINumStr.text = "X" + ImproveLuckPayDfi;

        jifenStart.text = StaticGameScripts.GetSceneScript("LuckWheel").GetScript("Lab_LookStr_1");
        switch (GlobalPlayerInfo.Instance.Language)
        {
            case ScriptLanguage.Chinese:
                jifenNum.transform.localPosition = new Vector3(-90.0f, 45.0f, 0f);
                break;
            case ScriptLanguage.English:
                jifenNum.transform.localPosition = new Vector3(-60.0f, 45.0f, 0f);
                break;
        }
        jifenNum.text = AddUpIntegral.ToString();
        jifenLast.text = StaticGameScripts.GetSceneScript("LuckWheel").GetScript("Lab_LookStr_3");
        hasBeenIntegral.text = ExamineIntegralAndShow();          //there will be real time show leave integral

        btnStart.text = StaticGameScripts.GetSceneScript("LuckWheel").GetScript("StartPlay");
        updateData.text = StaticGameScripts.GetSceneScript("LuckWheel").GetScript("UpdateData");
        updateNeedIntegral.text = "X" + UpdateWheel;


        TempItem tempItem = houseManager.GetPrizeByfiveLevelId(settlement.TaskPrize);
        BoutiqueByJiFen.mainTexture = houseManager.LoadBoutiquePic(tempItem);
        BoutiqueByJiFenCount.text = "X" + tempItem.ValueNumber;
    }

    //according the first load or different time enter this scene to initialize the needinfo
    private SettlementNeedData InitNeedInfo()
    {
        SettlementNeedData settlement = GetComponent<ProductionBoutiques>().GetSettlementNeedData();
        SettlementNeedData definationSpace = new SettlementNeedData();
        if (settlement == null)
        {
            prizeByJiFen = houseManager.TaskBoutiqueByOdds();
  
            definationSpace.Integral = 0;
            definationSpace.LotteryNumber = 0;
            definationSpace.FreeLotteryNumber = 1;
            definationSpace.ExtraLotteryNumber = 0;
            definationSpace.WarnEveryDay = true;

            definationSpace.TaskPrize = prizeByJiFen.Id;
            return definationSpace;
        }
        if (boutiqueChecker.CheckUpdateTime())
        {
            settlement.WarnEveryDay = true;
            settlement.ExtraLotteryNumber = 0;
            settlement.FreeLotteryNumber = 1;
            productionBoutiques.SaveSettlementNeedData(settlement);
        }

        return settlement;
    }

    //when you get the Boutiqueto show the prize in Gold part
    public void ShowUpdateGoldByBoutique(int gold)
    {
         int updateGoldNum = playerStore.Gold + gold;
         playerStore.Gold = updateGoldNum;
         GoldNumStr.text = updateGoldNum.ToString();
    }

    //you you g  et the burial of diamond or consumed the diamond to show the using situation
    public void ShowUpdateDFI(int dfi)
    {
        playerStore.Diamond += dfi;
        DFINuMStr.text = playerStore.Diamond.ToString();
    }

    //according the given Exp to show the exp ui condition
    public float ComputeExp(int exp,out float expwid)
    {
        //if the level no reach the top levle , the Exp will have effective change
        int currallExp = playerStore.Exp + exp;
        int index = playerStore.Level;
        float offsetNum = 0f;
        if (playerStore.Level != CsConst.MaxLevel)
        {
            //check where the exp will over the right level ,if over it ,it will change level
            if (currallExp >= StaticGameData.GetLevelExp(index) && playerStore.Level < CsConst.MaxLevel)
            {
                //loop to foreach ten level , cause only give a few number , 
                //or the player level will not exceed ten
                for (int i = 0; i < 30; i++)
                {
                    currallExp -= StaticGameData.GetLevelExp(index + i);
                    //according the given Exp check the new levle, if the cueent leve's EXP is not enough current level
                    if (currallExp < 0)
                    {
                        playerStore.Exp = StaticGameData.GetLevelExp(index + i) + currallExp;
                        currallExp += StaticGameData.GetLevelExp(index + i);
                        offsetNum = currallExp * 1.0f / StaticGameData.GetLevelExp(index + i);
                        expwid = offsetNum;
                        return 200 * offsetNum + 0.05f;
                    }
                    else
                    {
                        playerStore.Level++;
                        if (playerStore.Level >= CsConst.MaxLevel)
                        {
                            playerStore.Level = CsConst.MaxLevel;
                        }
                    }
                }
            }
            else
            {
                //the given exp will be less than current level and let the exp have change
                offsetNum = currallExp * 1.0f / StaticGameData.GetLevelExp(index);
                expwid = offsetNum;
                PlayerStoreData.Instance.Exp = currallExp;
                Debug.Log("currallExp==" + PlayerStoreData.Instance.Exp);
                return 200 * offsetNum + 0.05f;        //200 is exp body's width
            }
        }
        else
        {
            expwid = offsetNum;
            return 200f;
        }
        expwid = offsetNum;
        return 200f;
    }

    //accourding the given exp to show the exp UI
    public void ShowEXPAndUpdateTu(int exp)
    {
        float expwidth =0;
        float expnum = ComputeExp(exp, out expwidth);
        ShowExpOnUI(expnum,expwidth);
    }

    //set the information and ui about exp
    public void ShowExpOnUI(float offsetNum,float expwidth)
    {
        //if the expnum more than body width ,it will not down or change voice
        exp_body.transform.localScale = new Vector3(offsetNum, 38f, 1f);
        //the head of expbody will index with with it 200 - 0.95---=body width  || 5-----the head y num
        exp_head.transform.localPosition = new Vector3(offsetNum - 99.05f, 5.0f, 0);
        if (exp_body.transform.localScale.x <= 0)
        {
            exp_body.transform.localScale = new Vector3(0.05f, 38f, 1f);
        }

        if (PlayerStoreData.Instance.Level >= CsConst.MaxLevel)
        {
            StarExpNumStr.text = "Max";
        }
        else
        {
            Debug.Log("expwidth====="+expwidth);
            StarExpNumStr.text = Mathf.FloorToInt(expwidth * 100) .ToString("0")+ "%";
        }

        StarNumStr.text = playerStore.Level.ToString();
    }


    // every time lottey using 5 integral , if your integral more 50 , you can get a boutique
    private string ExamineIntegralAndShow()
    {
        int integral = settlement.Integral;
        float offsetNum = 5* integral;
        if (offsetNum == 0)
        {
            offsetNum = 0.01f;
        }

        jifenShow.transform.localScale = new Vector3(offsetNum, 24,1f);
        return integral + "/" + AddUpIntegral.ToString();
    }


    //record the Integral add up and show it
    public void RecordIntegralAndSave(bool isImproveLuckDraw)
    {
        if (isImproveLuckDraw)
        {
            settlement.Integral += 2;
        }
        else
        {
            settlement.Integral += 1;
        }

        if (settlement.Integral >= AddUpIntegral)
        {
            settlement.Integral -= AddUpIntegral;
        }

        GetComponent<ProductionBoutiques>().SaveSettlementNeedData(settlement);
        hasBeenIntegral.text = ExamineIntegralAndShow();
    
    }


    //show the ReturnPage 
    public void ShowTaskPrize()
    {
        GameObject returnPage = Resources.Load("LuckyFabs/ReturnPageTip") as GameObject;
        GameObject returnPageFab = (GameObject)Instantiate(returnPage);
        returnPageFab.transform.parent = GameObject.Find("LuckWheel").transform;
        BoutiqueReturnPagar returnData = returnPageFab.GetComponentInChildren<BoutiqueReturnPagar>();
        returnData.target.enabled =false;
        returnData.IsMax.transform.localPosition = new Vector3(0f, 80f, 0f);
        Debug.Log("==========================tankuangfuwenzi");
        returnData.IsMax.text = StaticGameScripts.GetSceneScript("LuckWheel").GetScript("JifenYaoQiu");
        returnData.youget.text = StaticGameScripts.GetSceneScript("LuckWheel").GetScript("YouHasbeen");
        returnData.sureBtnLab.GetComponentInChildren<UILabel>().text = StaticGameScripts.GetSceneScript("LuckWheel").GetScript("SrueYouGet");
        Debug.Log("prizeByJiFen.ValueNumber" + prizeByJiFen.ValueNumber);
        returnData.getNum.text = "X" + prizeByJiFen.ValueNumber;
       
        returnData.token.mainTexture = houseManager.LoadBoutiquePic(houseManager.GetPrizeByfiveLevelId(settlement.TaskPrize));
        LuckyWheelController StopWheelPosition = GameObject.Find("Wheel").GetComponent<LuckyWheelController>();
        TempItem isMax = StopWheelPosition.CheckEndBoutiqueDone(prizeByJiFen);
       if (isMax != null)
        {
            StopWheelPosition.BoutiqueByBuyCar(isMax,true);
        }
    }

    //have 10% chance to gat the extra lottery times
    public void GetExtraLottery()   
    {
        int extrylucky = UnityEngine.Random.Range(1, 11);
        if ((extrylucky-additionalucky)==0)
        {
            settlement.ExtraLotteryNumber += 1;
            
            ShowHasExtraLotteryNum();
            GetComponent<ProductionBoutiques>().SaveSettlementNeedData(settlement);
        }
    }
    //record the wheel loop times
    public void RecordLotteryNumber()
    {
        settlement.LotteryNumber += 1  ;
        settlement.FreeLotteryNumber = 0;
        GetComponent<ProductionBoutiques>().SaveSettlementNeedData(settlement);
    }

    //return the prize you get on Boutique
    public PrizeData ReturnPackage(TempItem temp)
    {
        PrizeData returnData = null;
        switch (temp.MainType)
        {
            case 1:
                returnData = TokenDetail(temp);
                break;
            case 2:
                playerStore.BuyItem(temp.Type, temp.ValueNumber);
                break;
            case 3:
                returnData = WeaponReturnPackage(temp);
                break;
            case 4:
                returnData = SkillReturenPackage(temp);
                break;
            case 5:
                returnData = TrainReturenPackage(temp);
                break;
            case 6:
                Debug.Log("进入解锁人物。。。。。。。。。。。。。");
                returnData =  CharacterUnLockReturenPackage(temp);
                break;
        }
        Debug.Log("data " + returnData);
        return returnData;

    }

    //weapon prize change
    private PrizeData WeaponReturnPackage(TempItem temp)
    {
        PrizeData returnData = new PrizeData();
        //confirm if you has the weapon
        if (!boutiqueChecker.CheckHasWeapon(temp.Type))
        {
            playerStore.BuyGun(temp.Type);
            return null;
        }
     
        int price = StaticGameData.GetWeaponData(temp.Type).Price/2;
        returnData.Num = price;
        if (StaticGameData.GetWeaponData(temp.Type).payType == 1)        //pay by DFI
        {
            ShowUpdateDFI(price);
            returnData.Type = Prizetype.Diamond;
        }
        else
        {
            ShowUpdateGoldByBoutique(price);
            returnData.Type = Prizetype.Gold;
        }
          Debug.Log("fanhuaiNUMBER" + returnData.Num);
        return returnData;

    }

    //the character skill proce change
    private PrizeData SkillReturenPackage(TempItem temp)
    {
        PrizeData returnData =new PrizeData();
        CharacterStoreData[] charData = playerStore.charData;
        for (int i = 0; i < 4; i++)
        {
            Debug.Log(i);
           if (charData[i].HasSkill(temp.Type))
           {
               //confirm if it is max, if not give random number levle,if it is max, give some money back
               if (!charData[i].GetSkill(temp.Type).IsMaxLvl())
               {
                   playerStore.charData[i].GetSkill(temp.Type).skillLevel += temp.ValueNumber;
                   return null;
               }
               else
               {
                   // compute the money back to player
                   SkillData currallldata = StaticGameData.GetSkillData(temp.Type);
                   int maxSKLevel = currallldata.MaxSkillLv;
                   int sySKillPriceMax = currallldata.GetUpgradePrice(maxSKLevel);         //get the skill max levle price
                   if (currallldata.UseGold(maxSKLevel))
                   {
                       returnData.Type = Prizetype.Gold;
                       ShowUpdateGoldByBoutique(sySKillPriceMax / 2);
                   }
                   else
                   {
                       returnData.Type = Prizetype.Diamond;
                       ShowUpdateDFI(sySKillPriceMax / 2);
                   }
                   returnData.Num = sySKillPriceMax / 2;
                   return returnData;
               }
           }
        }
        return null;
    }

    //character trainning detail  change
    private PrizeData TrainReturenPackage(TempItem temp)
    {
        PrizeData returnData = new PrizeData();
        CharacterInnateData charInnateData = PlayerStoreData.Instance.GetInnate(temp.Type);
       //check if it is max , if not add it else show the money force back
        if (charInnateData == null || !charInnateData.IsMaxLevel())
        {
            if (charInnateData == null)
            {
                PlayerStoreData.Instance.AddInnate(temp.Type);
            }
            else
            {
                PlayerStoreData.Instance.GetInnate(temp.Type).level += 1;
            }     
            PlayerStoreData.Instance.SaveData();
            return null;
        }
        Debug.Log("innateData.level" + charInnateData.level);
        InnateData data = StaticGameData.GetInnate(temp.Type,charInnateData.level-1);
        int God = data.Gold / 2;
        returnData.Num = God;
        if (data.PayType == 1)
        {
            ShowUpdateDFI(God);
            returnData.Type = Prizetype.Diamond;
        }
        else
        {
            ShowUpdateGoldByBoutique(God);
            returnData.Type = Prizetype.Gold;
        }
        return returnData;
    }


    //unlock character change
    private PrizeData CharacterUnLockReturenPackage(TempItem temp)
    {
        PrizeData returnData = new PrizeData();
        /*check if it if unlock,if not give the unlock or return money back*/
        CharacterStoreData charData = playerStore.charData[temp.Type - 1];
        if (charData.isLocked)
        {
            Debug.Log("开始解锁任务");
            OnUnlockCharacter(temp.Type);
            return null;
        }
        int God = PlayerStoreData.Instance.charData[temp.Type - 1].unlockMoney / 2;
        returnData.Num = God;
        if (PlayerStoreData.Instance.charData[temp.Type - 1].useDiamond)
        {
            ShowUpdateDFI(God);
            returnData.Type = Prizetype.Diamond;
        }
        else
        {
            ShowUpdateGoldByBoutique(God);
            returnData.Type = Prizetype.Gold;
        }
        return returnData;
    }
   
    //token change
    private PrizeData TokenDetail(TempItem item)
    {
        PrizeData returnData = new PrizeData();
        switch (item.Type)
        {
            case 1:
                ShowUpdateGoldByBoutique(item.ValueNumber);
                returnData.Type = Prizetype.Gold;
                returnData.Num = item.ValueNumber;
                break;
            case 2:
                ShowUpdateDFI(item.ValueNumber);
                returnData.Type = Prizetype.Diamond;
                returnData.Num = item.ValueNumber;
                break;
            case 3:
                if (!boutiqueChecker.CheckCharacterLevel())
                {
                    ShowEXPAndUpdateTu(item.ValueNumber);
                }
                break;
            case 4:
                //五星暴击礼包 获取声望
                PlayerStoreData.Instance.Level += item.ValueNumber;
                StarNumStr.text = PlayerStoreData.Instance.Level.ToString();
                break;
        }
        return null;

    }

    //character unlock money change
    private void OnUnlockCharacter(int charID)
    {
        PlayerStoreData.Instance.charData[charID - 1].isLocked = false;
        Counter.OnUnlockChar(charID);
        if (charID == 4 && !playerStore.HasGun(51))
        {
            playerStore.BuyGun(51);
        }
        playerStore.SaveData();
    }



    //as you give a answer for a question of aro you update the wheel ,so show the money you cost 
    public void AreYouUpDateWheel()
    {
        ShowUpdateDFI(-2);
    }

    //as you give an answer for a question of are you pay for more lucky ,so show the money you cost
    public void AreYouPayChouJiang()
    {
        ShowUpdateDFI(-5);
    }

    //as you give an aswer to improve your luck, so show the money you cost
    public void AreYouPayImproveLuck()
    {
        ShowUpdateDFI(-5);
    }
    //// While de function is enter it firstime load Every Day and it will pop up that task line
    private void ShowHasFreeLotteyNum(SettlementNeedData settlement)
    {
        CheckNetwork.Instance.Check();
        //清空抽奖情况
        if (settlement.WarnEveryDay&&settlement.LotteryNumber == 0)
        {
            GameObject thewhee = GameObject.Find("Wheel");
            thewhee.GetComponent<LuckyWheelController>().CoujiangPayNum.SetActive(false);
            thewhee.GetComponent<LuckyWheelController>().LabGiveMeLucky.SetActive(false);
            thewhee.GetComponent<LuckyWheelController>().UpdateBtnDisable(false);
        }
        //新的一天赠送免费转盘提示
        if (settlement.WarnEveryDay)
        {
            GameObject warn = Resources.Load("LuckyFabs/BoutiqueWarn") as GameObject;
            Debug.Log( "ShowHasFreeLotteyNum");
            GameObject warnFab = (GameObject)Instantiate(warn);
            warnFab.transform.parent = GameObject.Find("HeadInfoPanel").transform;

            
            warnFab.transform.localPosition = new Vector3(warn.transform.localPosition.x,warn.transform.localPosition.y,-150);
            warnFab.transform.localScale = warn.transform.localScale;
            BoutiquesInWarn boTanChuang = warnFab.GetComponent<BoutiquesInWarn>();
            if (settlement.FreeLotteryNumber != 0)
            {
                if (CheckNetwork.Instance.Available)
                {
                    string warnparse = StaticGameScripts.GetSceneScript("LuckWheel").GetScript("WarningWords_01");
                    boTanChuang.netWorkStr.enabled = false;
                    boTanChuang.str_head.lineWidth = 300;
                    boTanChuang.str_head.multiLine = true;
                    boTanChuang.str_head.text = warnparse;
                    boTanChuang.str_bottom.text = StaticGameScripts.GetSceneScript("LuckWheel").GetScript("WarningWords_02");
                }
                else
                {
                    boTanChuang.str_head.enabled = false;
                    boTanChuang.str_bottom.enabled = false;
                    boTanChuang.netWorkStr.text = StaticGameScripts.GetSceneScript("MainMenu").GetScript("NoNet");
                    settlement.FreeLotteryNumber = 1;
                }
               
            }
            settlement.WarnEveryDay = false;
            GetComponent<ProductionBoutiques>().SaveSettlementNeedData(settlement);
        }
    }

    public void ClearFreeLotteyNum()
    {
        settlement.FreeLotteryNumber--;
        if (settlement.FreeLotteryNumber <= 0)
        {
            settlement.FreeLotteryNumber = 0;
        }
        productionBoutiques.SaveSettlementNeedData(settlement);
    }

    //如果玩家有额外抽奖机会进行显示
    private void ShowHasExtraLotteryNum()
    {
        GameObject extlyPanel = Resources.Load("LuckyFabs/ExtrlyChouJiang") as GameObject;
        GameObject extlyPanleFab = (GameObject)Instantiate(extlyPanel);
        extlyPanleFab.name = "ExtlyPanel";
        GameObject.Find("Lab_TishiInfo").GetComponent<UILabel>().text = StaticGameScripts.GetSceneScript("LuckWheel").GetScript("Gongxini");
        GameObject.Find("Lab_TishiInfo2").GetComponent<UILabel>().text = StaticGameScripts.GetSceneScript("LuckWheel").GetScript("GetOnesMore");
        extlyPanleFab.transform.parent = GameObject.Find("LuckWheel").transform;
        extlyPanleFab.transform.localPosition = new Vector3(0, 0, -500);
    }

}

public class PrizeData
{
    private int num;
    private Prizetype type;
    public PrizeData()
    {

    }

    //the prize number 
    public int Num
    {
        get { return num; }
        set { num = value; }
    }

    //the prize type like weapon, token, exp ect
    public Prizetype Type
    {
        get { return type; }
        set { type = value; }
    }
       
}
