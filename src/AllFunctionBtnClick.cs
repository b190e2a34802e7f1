/*
 * Button handlers for the shop, daily login gift, sign-in, first-recharge and achievement panels.
 * Each handler acts only while exactly one touch is down. Most close a panel by destroying a
 * parent or grandparent of the pressed button, so they depend on the prefab hierarchy. The closing
 * handlers call GoWorkRotateHero, which turns hero rotation back on in the SelectHero scene.
 */
using UnityEngine;

public class AllFunctionBtnClick : MonoBehaviour
{
    private ConversionManager itemAllInfo;
    public GameObject TokenView;
    public UILabel loginStr;
    public GameObject starStar;
    public GameObject EveryDayGain;
    public GameObject FirstChongZhiPanel;

    void Start()
    {

        // Only the sign-in panel clone sets this title text.
        if (gameObject.transform.parent.gameObject.name == "MasterSignPanel_0(Clone)")
        {
            loginStr.text = StaticGameScripts.GetSceneScript("SignPanel").GetScript("SignPanelTitle");
        }
    }
    #region 购买token

    /// <summary>
    /// 左移
    /// </summary>
    public void BuyTokenClickLift()
    {
        if (Input.touchCount != 1)
        {
            return;
        }
        //向左移动5个单位
        TokenView.GetComponent<UIDraggablePanel>().Scroll(5f);
    }

    /// <summary>
    /// 右移
    /// </summary>
    void BuyTokenClickRight()
    {
        if (Input.touchCount != 1)
        {
            return;
        }
        //向右移动5个单位
        TokenView.GetComponent<UIDraggablePanel>().Scroll(-5f);
    }

    /// <summary>
    /// 点击具体item购买
    /// </summary>
    /// <param name="obj"></param>
    void ClickBuyTokenItem(GameObject obj)
    {
        if (Input.touchCount != 1)
        {
            return;
        }
        itemAllInfo = GameObject.Find("BuyTokenPrefab").GetComponent<ConversionManager>();
        int id = obj.transform.parent.gameObject.GetComponent<ConversionItemScript>().ConversionSelf.ItemId;
        // Ids 1 to 4 buy diamonds at index id-1 (0 to 3). Higher ids buy gold at index id-5, so id
        // 6 is gold index 1, and only if the player's diamonds cover the value GetGoldNumById
        // returns.
        if ((id - 1) <= 3)
        {
            itemAllInfo.AttemptBuyDiamond(id - 1);
        }
        else
        {
            int gold = itemAllInfo.GetGoldNumById(id - 5);
            if (PlayerStoreData.Instance.Diamond >= gold)
            {
                itemAllInfo.AttemptBuyGold(id - 5, gold);
            }
            else
            { 
                // With too few diamonds the shop view is scrolled by -5 instead.
                BuyTokenClickRight();
            }
        }
    }

    #endregion

    /// <summary>
    /// 关闭按钮
    /// </summary>
    /// <param name="obj"></param>
    void ClickClosePanel(GameObject obj)
    {
        if (Input.touchCount != 1)
        {
            return;
        }
        // Outside LuckyWheel, hero rotation is restored. If an eventHandle exists, it is told the
        // panel closed before the panel's grandparent is destroyed.
        if (Application.loadedLevelName != "LuckyWheel")
        {
            GoWorkRotateHero();
        }
        GameObject eventHandle = GameObject.Find("eventHandle");
        if (eventHandle != null)
        {
            eventHandle.GetComponent<SelectLevelEventHandle>().HasBuyOrClosePanel();
        }
        Destroy(obj.transform.parent.parent.gameObject);
    }

    /// <summary>
    /// 每日礼包领取
    /// </summary>
    void ReceiveDailyGain(GameObject btn)
    {
        if (Input.touchCount != 1)
        {
            return;
        }
        transform.parent.parent.gameObject.GetComponent<LoginGiftManager>().CilckGetGain();
    }

    /// <summary>
    /// 选择周
    /// </summary>
    void WeekButtonClick(GameObject btn)
    {
        if (Input.touchCount != 1)
        {
            return;
        }
        // The week is one digit from the label: the second character for Chinese, the last for
        // English. "Week 3" gives 3 and index 2. Other languages leave week at 0 and pass -1, and
        // a non-digit makes int.Parse throw.
        string weekText = btn.GetComponentInChildren<UILabel>().text;
        int week = 0;
        if (GlobalPlayerInfo.Instance.Language == ScriptLanguage.Chinese)
        {
            week = int.Parse(weekText[1].ToString());
        }
        else if (GlobalPlayerInfo.Instance.Language == ScriptLanguage.English)
        {
            week = int.Parse(weekText[weekText.Length - 1].ToString());
        }
        transform.parent.parent.parent.gameObject.GetComponent<LoginGiftManager>().InitAllBagShowUI(week - 1);
    }


    //关闭签到panel
    void CloseSignPanel(GameObject close)
    {
        if (Input.touchCount != 1)
        {
            return;
        }
        GoWorkRotateHero();
        Destroy(close.transform.parent.gameObject);
    }



    public void LoginClick()
    {
        if (Input.touchCount != 1)
        {
            return;
        }

        EveryDayGain.SetActive(true);
    }

    void FirstChongZhi()
    {
        if (Input.touchCount != 1)
        {
            return;
        }
        
        // The sign panel is destroyed before the first-recharge prefab is spawned under
        // FunctionPanelParent at z -1500.
        Destroy(GameObject.Find("MasterSignPanel"));
            GameObject signPanel = Resources.Load("FunctionPanel/FirstChongZhiPanel") as GameObject;

            GameObject signPanel_Instace = Instantiate(signPanel) as GameObject;
            signPanel_Instace.name = "FirstChongZhiPanel";
            signPanel_Instace.transform.parent = GameObject.Find("FunctionPanelParent").transform;//主界面
            signPanel_Instace.transform.localPosition = new Vector3(0, 0, -1500);
            signPanel_Instace.transform.localScale = new Vector3(1, 1, 1);
    }

    /// <summary>
    /// Swaps the daily gift view for the first-recharge panel already in the scene instead of
    /// spawning one.
    /// </summary>
    void FirstChouzhiOld()
    {
        if (Input.touchCount != 1)
        {
            return;
        }
        EveryDayGain.SetActive(false);
        FirstChongZhiPanel.SetActive(true);
    }


    /// <summary>
    /// 其他领取首充奖励
    /// </summary>
    /// <param name="btn"></param>
    void AwardFirstGiftBag(GameObject btn)
    {
        if (Input.touchCount != 1)
        {
            return;
        }

            // A player who already recharged collects the rewards through the FirstChong_old
            // panel; otherwise the recharge flow starts.
            if (PlayerStoreData.Instance.HasFirstCharge == true)
            {

                
                GameObject.Find("FirstChong_old").GetComponent<FirstChongZhiPanel>().GetAllChongZhiItem();

            }
            else
            {
                GameObject.Find("EventHandle").GetComponent<EventHandleFunction>().BuyDFIClick();
            }
    }



    /// <summary>
    ///  充值
    /// </summary>
    /// <param name="btn"></param>
    void ChongZhiClick(GameObject btn)
    {
        if (Input.touchCount != 1)
        {
            return;
        }
        Debug.Log("充值1");


        if (PlayerStoreData.Instance.HasFirstCharge == false)
        {

            // The recharge handler sits on EventHandle in most scenes but on AllClickEvent in
            // SelectLevel. Once the player has recharged, the button is only hidden.
            if (Application.loadedLevelName != "SelectLevel")
            {
                GameObject.Find("EventHandle").GetComponent<EventHandleFunction>().BuyDFIClick();
            }

            else
            {
                GameObject.Find("AllClickEvent").GetComponent<EventHandleFunction>().BuyDFIClick();
            }
        }

        else
        {
            btn.SetActive(false);
        }
    }

    /// <summary>
    /// Unlike the other handlers, this one has no touch check.
    /// </summary>
    public void CloseFirstPanel(GameObject obj)
    {
        Destroy(obj.transform.parent.parent.gameObject);
    }


    /// <summary>
    /// 成就关闭
    /// </summary>
    /// <param name="btn"></param>
    void AchievementClosePanel(GameObject btn)
    {
        if (Input.touchCount != 1)
        {
            return;
        }
        GoWorkRotateHero();
        Destroy(btn.transform.parent.parent.gameObject);
    }

    /// <summary>
    /// 恢复英雄旋转
    /// </summary>
    void GoWorkRotateHero()
    {
        // Every caller already passed the same check in this frame, so this repeat also passes for
        // them.
        if (Input.touchCount != 1)
        {
            return;
        }
        if (Application.loadedLevelName == "SelectHero")
        {
            GameObject.Find("Camera").GetComponent<RotateHero>().enabled = true;
        }

    }
}
