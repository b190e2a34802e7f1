/*
 * Adapts the battle event handler for multiplayer. Buying currency does nothing, pause and the
 * finish screen open the MultiScenePauseNGUI panel and block main panel input, and the balance
 * enter and exit handlers leave the match through MultiSceneManager. Pause and finish both fill
 * the panel with each player's kills, deaths and gold.
 */
using UnityEngine;

public class MultiBattleNGUIEventHandler : BattleGUIEventHandler {
	// variables
	private MultiSceneManager multiSceneManager;

	/// <summary>
	/// Found on first use through the GameObject named BattleSceneManager, then cached.
	/// </summary>
	MultiSceneManager MultiSceneManager {
		get {
			if (!multiSceneManager) {
				multiSceneManager = GameObject.Find("BattleSceneManager").GetComponent<MultiSceneManager>();
			}
			return multiSceneManager;
		}
	}

	protected override void OnBuyGold () {
		// do nothing
	}
	
	protected override void OnBuyDiamond () {
		// do nothing
	}

	protected override void OnPause() {
		nguiScript.EnableMainPanelEvent = false;
		gameObject.GetComponent<MultiScenePauseNGUI>().pausePanel.gameObject.SetActive(true);
		
		ShowPlayerInfo();
	}
	
	protected override void OnOpenShop() {
		GuideManager.Instance.OnEnterBattleShop();
		panelGUI.ShowPanel(PanelType.Shop);
		nguiScript.EnableMainPanelEvent = false;
	}

	void OnMultiBalanceEnter () {
		MultiSceneManager.QuiteMultiGame();
	}



	void OnMultiBalanceExit () {
		MultiSceneManager.QuiteMultiGame();
	}
	
	/// <summary>
	/// Closes the pause panel and restores main panel input.
	/// </summary>
	void OnMultiBalanceContinue() {
		nguiScript.EnableMainPanelEvent = true;
		gameObject.GetComponent<MultiScenePauseNGUI>().pausePanel.gameObject.SetActive(false);
	}
	
	protected override void OnPurchasePanelClose () {
		if (!panelGUI.enabled) {
			nguiScript.EnableMainPanelEvent = true;
		}
	}

	/// <summary>
	/// Reuses the pause panel as a results screen. The title is the Balance script text keyed by
	/// finishState, the pause controls are hidden and the enter button is shown.
	/// </summary>
	void OnShowFinishScorePanel (string finishState = "Complete") {
		nguiScript.EnableMainPanelEvent = false;
		gameObject.GetComponent<MultiScenePauseNGUI>().titleText.text = StaticGameScripts.GetSceneScript("Balance").GetScript(finishState);
		gameObject.GetComponent<MultiScenePauseNGUI>().pausePanel.gameObject.SetActive(true);
		gameObject.GetComponent<MultiScenePauseNGUI>().pausePanel.transform.FindChild("PauseElements").gameObject.SetActive(false);
		gameObject.GetComponent<MultiScenePauseNGUI>().pausePanel.transform.FindChild("btnEnter").gameObject.SetActive(true);
		
		ShowPlayerInfo();
	}

	/// <summary>
	/// Shows one row for each player currently present, then fills the row for each player's slot.
	/// Every player's model must carry a PlayerBattleStatistics component.
	/// </summary>
	private void ShowPlayerInfo() {
		PlayerManager playerManager = GameObject.Find("BattleSceneManager").GetComponent<MultiSceneManager>().playerManager;
		MultiScenePauseNGUI pauseObject = gameObject.GetComponent<MultiScenePauseNGUI>();

		pauseObject.ShowPlayersInNumber(playerManager.CurrentPlayerNum);

		foreach(MultiPlayerData player in playerManager.PlayerList)
		{
			PlayerBattleStatistics statistics = player.charModel.GetComponent<PlayerBattleStatistics>();
			
			
			pauseObject.SetPlayerStatistics(
				(int)player.Slot,
				player.Name,
				statistics.ZombieKilledCount,
				statistics.DeathCount,
				statistics.GoldCollect);
		}
	}
}
