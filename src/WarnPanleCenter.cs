/*
 * Runs the hero unlock dialog. UnLockWho opens it for a 0-based hero index and restores the layout
 * and button handler that ShowWarningBorads may have changed. GetHeroModelByPay takes a 1-based
 * hero ID, charges the unlock cost, and either unlocks the hero or opens a not-enough panel. The
 * cost decides the currency: 5000 or more is paid in gold, anything less in diamonds. checker is
 * looked up in Start, so payment relies on Start having run.
 */
using UnityEngine;
using System.Xml.Linq;

public class WarnPanleCenter : MonoBehaviour
{
    public Camera Camera;
    public UILabel warnStrTitle;
    public UILabel warnStrTwo;
    public UILabel tokenNum;
    public UILabel btnSure;
    public UILabel btnClose;
    public UITexture Dfi;
    public Texture goldPic;
    public Texture diamondPic;

    BoutiqueChecker checker;

    private int CurrHeroID;

    void Start()
    {
        checker = GameObject.Find("WarnPanelObj").GetComponent<BoutiqueChecker>();
    }

    /// <summary>
    /// Called directly by GetHeroModelByPay after an unlock, to refresh the currency display and
    /// re-enable hero rotation.
    /// </summary>
    void OnEnabled()
    {
        GameObject.Find("InPanel").GetComponent<EnableSelectHero>().ShowGoldDFILevel();

        Debug.Log("on Enabled");
        Camera.GetComponent<RotateHero>().enabled = true;
    }

    public void UnLockWho(int heroId)
    {
        this.GetComponent<UIPanel>().enabled = true;
        this.GetComponent<BoxCollider>().enabled = true;
        this.transform.localPosition = new Vector3(0, 0, -400);
        //根据金币的类型 显示对应的图片
        if (PlayerStoreData.Instance.charData[heroId].unlockMoney >= 5000)
        {
            Dfi.mainTexture = goldPic;
        }
        else
        {
            Dfi.mainTexture = diamondPic;
        }
        //恢复 不能金币不能钻石
        warnStrTwo.gameObject.transform.localPosition = new Vector3(-140, 30, 0);
        //重置按钮点击 处理方法
        (btnSure.transform.parent).gameObject.GetComponent<UIButtonMessage>().functionName = "SureBtnClick";

        CurrHeroID = heroId;

        warnStrTitle.text = StaticGameScripts.GetSceneScript("SelectCharacter").GetScript("Unlock") +
                            StaticGameScripts.GetSceneScript("SelectCharacter").GetScript("CharName" + (heroId + 1));
        warnStrTwo.text = StaticGameScripts.GetSceneScript("SelectCharacter").GetScript("NeedDFI");
        tokenNum.text = "X" + PlayerStoreData.Instance.charData[heroId].unlockMoney;
        btnSure.text = StaticGameScripts.GetSceneScript("SelectCharacter").GetScript("Yes");
        btnClose.text = StaticGameScripts.GetSceneScript("SelectCharacter").GetScript("Cancel");
    }

    /// <summary>
    /// heroID is 1-based here, unlike UnLockWho's index. On success it deducts the cost, reports to
    /// Counter, unlocks the hero, gives hero 4 gun 51 if missing, saves, selects the hero and
    /// restores rotation.
    /// </summary>
    public void GetHeroModelByPay(int heroID)
    {
        int unlock = PlayerStoreData.Instance.charData[heroID - 1].unlockMoney;
        bool enough = false;
        if (unlock >= 5000)
        {
            //判断金币是否足够
            enough = checker.CheckCurrorMoney(unlock);
            if (enough)
            {
                PlayerStoreData.Instance.Gold -= unlock;
            }
        }
        else
        {
            //判断钻石是否足够
            enough = checker.CheckCurrorDFI(unlock);
            if (enough)
            {
                PlayerStoreData.Instance.Diamond -= unlock;
            }
        }

        if (enough)
        {
            Counter.OnUnlockChar(heroID);
            PlayerStoreData.Instance.charData[heroID - 1].isLocked = false;
            Debug.Log("已经解锁后的 heroid" + heroID);
            if (heroID == 4) //艾拉在解锁之后需要穿 2401 赠送给艾拉的奥术符文之枪（通过界面获取）
            {
                if (!PlayerStoreData.Instance.HasGun(51))
                {
                    PlayerStoreData.Instance.BuyGun(51);
                }
            }

            // Saved after all changes, so the unlock and any free gun are stored together.
            PlayerStoreData.Instance.SaveData();
            GameObject.Find("InPanel").GetComponent<EnableSelectHero>().HeroBtnOnClick(heroID);
            OnEnabled();
        }
        else
        {
            Debug.Log("没有解锁成功，弹出框子");
            if (unlock >= 5000)
            {
                NotEnoughDFIBorads(true, false);
            }
            else
            {
                NotEnoughDFIBorads(false, true);
            }
        }
    }
    /// <summary>
    /// this function will show warning borad 
    /// </summary>
    /// <param name="NoGold"> if true,warning not enough Gold to pay;</param>
    /// <param name="NoDiamond">if true,warning not enough diamond to pay;</param>
    public void  ShowWarningBorads(bool NoGold = false, bool NoDiamond = false)
    {
        GameObject.Find("Camera").GetComponent<RotateHero>().enabled = false;
        warnStrTwo.gameObject.transform.localPosition = new Vector3(-140, 100, 0);
        warnStrTwo.lineWidth = 150;

        warnStrTwo.multiLine = true;
        if (NoGold)
        {
            warnStrTwo.text = StaticGameScripts.GetSceneScript("Shop").GetScript("NoGold");
            (btnSure.transform.parent).gameObject.GetComponent<UIButtonMessage>().functionName = "NoGlodToPay";
        }

        if (NoDiamond)
        {
            warnStrTwo.text = StaticGameScripts.GetSceneScript("Shop").GetScript("NoDiamond");
            (btnSure.transform.parent).gameObject.GetComponent<UIButtonMessage>().functionName = "NoDFIToPay";
        }
        tokenNum.enabled = false;
        this.GetComponent<UIPanel>().enabled = true;
        this.GetComponent<BoxCollider>().enabled = false;
    }
    /// <summary>
    /// Rather than reusing this dialog, spawns a NotEnoughTokenPanel prefab under the Anchor object
    /// at z -400 and unit scale. With both flags set, the diamond message is written last and
    /// remains.
    /// </summary>
    public void NotEnoughDFIBorads(bool NoGold = false, bool NoDiamond = false)
    {
                GameObject.Find("Camera").GetComponent<RotateHero>().enabled=false;
                Debug.Log("RotateHero  enable=false");
                GameObject r = Resources.Load ("SelectHero/NotEnoughTokenPanel") as GameObject;
                GameObject g = Instantiate (r) as GameObject;
                g.transform.parent = GameObject.Find("Anchor").transform;
                g.transform.localPosition = new Vector3 (0, 0, -400);
                g.transform.localScale = new Vector3 (1, 1, 1);
                NotEnoughTokenPanel Token=g.GetComponent<NotEnoughTokenPanel>();
                Token.NotTokenStr.lineWidth=330;
                Token.NotTokenStr.multiLine=true;
                if (NoGold)
                {
                    Token.NotTokenStr.text =StaticGameScripts.GetSceneScript("Shop").GetScript("NoGold");
                }
                if(NoDiamond){
                    Token.NotTokenStr.text =StaticGameScripts.GetSceneScript("Shop").GetScript("NoDiamond");
                }
                
    }
}
