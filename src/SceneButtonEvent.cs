/*
 * Handles the lucky-wheel scene's buttons: refreshing the boutique list, toggling the luck boost,
 * spinning, scrolling the list, and showing or hiding the warning panel used when the player
 * cannot pay. Start caches the wheel, checker, settlement and storehouse components by object
 * name; most handlers return unless exactly one touch is down, and paid actions first ask
 * BoutiqueChecker.CheckCurrorDFI about the cost.
 */
using UnityEngine;

/// <summary>
/// 按钮单击响应函数，执行对应的命令
/// </summary>
public class SceneButtonEvent : MonoBehaviour {

	private BoutiqueChecker					checker;						// 检查玩家的慧星钻抵用券数据
	private LuckyWheelController			luckyWheel;						// 幸运转盘控制脚本
	private BoutiqueSettlement				settlement;						// 精品店结算对象
	private BoutiqueStoreHouseManager		houseManager;					// 精品店仓管
	
	/// <summary>
	/// Mirrors whether the luck boost is on; loaded from the storehouse manager in Start and used
	/// by PlayLuckGameStart to pick the spin cost.
	/// </summary>
	public bool								IsSheild = false;


	void Start(){
        luckyWheel 				= GameObject.Find("Wheel").GetComponent<LuckyWheelController>();
        luckyWheel.UnDisPlayUpAndDownList(false);
		checker 				= GameObject.Find("LuckWheel").GetComponent<BoutiqueChecker>();
		settlement 				= GameObject.Find("LuckWheel").GetComponent<BoutiqueSettlement>();
		houseManager 			= GameObject.Find("LuckWheel").GetComponent<BoutiqueStoreHouseManager>();
		
		IsSheild = houseManager.IsShiedState;
	}

    void UpdateLuckyWheelItem()
    {
        if (Input.touchCount != 1) { return; }	
        bool getLuck = GameObject.Find("Tu_GetLuck").GetComponent<UITexture>().enabled;
        Debug.Log("UpdateBoutique" + getLuck);
        // A list refresh costs 2, and the current boost flag is passed along; without enough the
        // warning panel opens.
        if (checker.CheckCurrorDFI(2))
        {	
            luckyWheel.UpdateBoutiqueList(getLuck);		
        }
        else
        {
            ShowWarnPlanelForPay();
        }
    }
	
	void ImproveLuckyValue(GameObject btn)
	{
		if (Input.touchCount != 1) { return; }	
		bool getLuck = GameObject.Find("Tu_GetLuck").GetComponent<UITexture>().enabled;
        
        Debug.Log("getLuck" + getLuck);
		
		// Turning the boost on costs 5 and does nothing while FreeLotteryNumber is 1; turning it
		// off needs no check.
		if (getLuck == false)
		{
            Debug.Log("getLuck ==false");
			
			if (settlement.settlement.FreeLotteryNumber == 1)
			{
				
			}
			else if (checker.CheckCurrorDFI(5))
			{

				ImproveLuck(true);
				IsSheild = true;
			}
			else
			{
				ShowWarnPlanelForPay();
			}
		}
		else
		{
			ImproveLuck(false);
			IsSheild = false;
		}
	}

    public void ImproveLuck(bool changeState)
    {
        GameObject.Find("Tu_GetLuck").GetComponent<UITexture>().enabled = changeState;
        luckyWheel.ImproveLuckState(changeState);
    }
	
	void GoBack()
	{
        if (Input.touchCount != 1) { return; }
		GlobalPlayerInfo.Instance.nextLevelName = "MainMenu_ngui";
		GlobalPlayerInfo.Instance.lastLevelName = "SelectHero";
        Application.LoadLevelAsync(GlobalPlayerInfo.Instance.lastLevelName);
        
	}

	void PlayLuckGameStart()
	{
        if (Input.touchCount != 1) { return; }
		// A spin is free while FreeLotteryNumber is 1; otherwise it costs 10 with the boost and 5
		// without.
		if (settlement.settlement.FreeLotteryNumber != 1)
		{
			int num = 0;
			if (IsSheild) 
			{
				num = 10;
			}
			else
			{
				num = 5;
			}
		
			if (checker.CheckCurrorDFI(num))
			{
				luckyWheel.WheelRotateStart();
				PlayStartDontPressButton();
			}
			else
			{
				ShowWarnPlanelForPay();
			}
		}
		else
		{
			
			luckyWheel.WheelRotateStart();
			PlayStartDontPressButton();
		}
	}

    void ClickUpList(GameObject obj)
    {
        if (Input.touchCount != 1) { return; }	
        Debug.Log("uplist");
        // Scrolls by -0.33333; ClickDownList uses the opposite amount.
        GameObject.Find("BoutiqueListView").GetComponent<UIDraggablePanel>().Scroll(-0.33333f);
    }

    void ClickDownList(GameObject obj)
    {
        if (Input.touchCount != 1) { return; }
        Debug.Log("downlist");
        GameObject.Find("BoutiqueListView").GetComponent<UIDraggablePanel>().Scroll(0.33333f);  
    }
    
    void CloseSettingPanel()
    {
        if (Input.touchCount != 1) { return; }	
        GameObject obj = GameObject.Find("WarnPanel");
        obj.GetComponent<UIPanel>().enabled = false;
        obj.GetComponent<BoxCollider>().enabled = false;
        // The warning panel is hidden by disabling its panel and collider and moving it to y 1500;
        // ShowWarnPlanelForPay reverses all three, placing it at y 0.
        obj.transform.localPosition = new Vector3(0, 1500, -300);
    }

    void UseAdditionalNum(GameObject btn)
    {
        luckyWheel.UseAdditionalNum();
        Destroy(btn.transform.parent.gameObject);
    }
	
	public void PlayStartDontPressButton()
	{
		// Blocks further presses of btnPlay once a spin starts; nothing in this class turns its
		// collider back on.
		GameObject.Find("btnPlay").GetComponent<BoxCollider>().enabled = false;
	}

    /// <summary>
    /// 关闭回头车提示面板
    /// </summary>
    void CloseReturnPage()
    {
        if (Input.touchCount != 1) { return; }	
        GameObject.Find("bg_ReturnBack").GetComponent<BoutiqueReturnPagar>().ClosePanel();
    }

    void ShowWarnPlanelForPay()
    {
        GameObject obj = GameObject.Find("WarnPanel");
        obj.GetComponent<UIPanel>().enabled = true;
        obj.GetComponent<BoxCollider>().enabled = true;
        obj.transform.localPosition = new Vector3(0, 0, -300);
            
    }
}
