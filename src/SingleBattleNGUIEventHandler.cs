/*
 * Handles battle UI events in single-player battle: the handlers that open the gold or diamond
 * purchase panel, the pause panel or the shop pause the game and switch off main-panel input.
 * Closing the shop or a purchase panel resumes play, and the death handlers hand off to the
 * scene's BattleSceneManager.
 */
using UnityEngine;

public class SingleBattleNGUIEventHandler : BattleGUIEventHandler 
{
	protected override void OnBuyGold()
	{
		        SceneManager.PauseGame(true);
        GetComponent<MoneyPurchasePanel>().ShowBuyGold();
        nguiScript.EnableMainPanelEvent = false;
    }

	protected override void OnBuyDiamond()
	{
		        SceneManager.PauseGame(true);
        GetComponent<MoneyPurchasePanel>().ShowBuyDiamond();
        nguiScript.EnableMainPanelEvent = false;
    }
	
	protected override void OnPause()
	{		
        SceneManager.PauseGame(true);
        panelGUI.ShowPanel(PanelType.Pause);
        nguiScript.EnableMainPanelEvent = false;
		// On the NbPay channel, pausing also goes through the I91MobileAgent object's pay agent.
		if(GlobalPlayerInfo.Instance.payChannel == IAPPlugin.NbPay)
		{
			// Portrait autorotation is turned on only when the agent's StartBattleGame is false
			// and this is not the first play.
			if(!GameObject.Find("I91MobileAgent").GetComponent<NbSdkPayAgent>().StartBattleGame && !PlayerStoreData.Instance.firstPlayGame)
			{// 老访问，之前设置为竖屏的
				Screen.autorotateToPortrait = true;
			}
			GameObject.Find("I91MobileAgent").GetComponent<NbSdkPayAgent>().UIPause91UIPage();
		}
    }

	protected override void OnOpenShop()
	{
        SceneManager.PauseGame(true);

        GuideManager.Instance.OnEnterBattleShop();
		panelGUI.ShowPanel(PanelType.Shop);
		nguiScript.EnableMainPanelEvent = false;
	}
	
	public override void OnCloseShop()
	{
		// Base shop-close logic runs first, then the game is unpaused.
		base.OnCloseShop();
        SceneManager.PauseGame(false);
	}

	protected override void OnPurchasePanelClose()
	{
		// Play resumes only while panelGUI is disabled; otherwise the game stays paused and
		// main-panel input stays off.
		if (!panelGUI.enabled)
		{
			nguiScript.EnableMainPanelEvent = true;
            SceneManager.PauseGame(false);
		}
	}

    /// <summary>
    /// 放弃并退出战斗，返回大地图
    /// </summary>
    public override void OnGiveupAfterDeath()
    {
        GameObject go = GameObject.Find("BattleSceneManager");
        // If no BattleSceneManager object exists, the exit step is skipped but SelectLevel still
        // loads.
        if (go)
        {
            go.GetComponent<BattleSceneManager>().OnExitBattleScene(false);
        }
        
        Application.LoadLevel("SelectLevel");
    }

    /// <summary>
    /// 手动复活
    /// </summary>
    public override void OnManualResurrectionAfterDeath()
    {
        GameObject go = GameObject.Find("BattleSceneManager");
        if (go)
        {
            go.GetComponent<BattleSceneManager>().OnPlayerRebirth();
        }
    }
}
