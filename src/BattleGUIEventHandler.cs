/*
 * Caches the sibling NGUI and overlay-panel scripts in Awake, finds the scene manager by object
 * name on first use, and routes not-enough-gold and not-enough-diamond messages into the buy hooks
 * that subclasses override.
 */
using UnityEngine;

// 战斗界面事件处理（挂在主摄像机上）：NGUI按钮（UIButtonMessage）和 OverlayPanelGUI、
// MoneyPurchasePanel 发来的消息在这里处理；单机、多人各自派生
public abstract class BattleGUIEventHandler : MonoBehaviour
{
	protected BattleSceneNGUI nguiScript;
	protected OverlayPanelGUI panelGUI;
	private BattleSceneManager sceneManager;

	protected BattleSceneManager SceneManager
	{
		get {
			// The Find call runs only while the cached reference is empty, so the object named
			// "BattleSceneManager" must exist by then.
			if (!sceneManager) {
				sceneManager = GameObject.Find("BattleSceneManager").GetComponent<BattleSceneManager>();
			}
			return sceneManager;
		}
	}

	void Awake()
	{
		nguiScript = GetComponent<BattleSceneNGUI>();
		panelGUI = GetComponent<OverlayPanelGUI>();
	}

	protected virtual void OnBuyGold() {}

	protected virtual void OnBuyDiamond() {}

	protected virtual void OnPause() {}

	protected virtual void OnOpenShop() {}

	// 关闭商店面板，主界面按钮随面板关闭（OnOverlayPanelGUIClose）恢复
	public virtual void OnCloseShop()
	{
		panelGUI.enabled = false;
	}

	protected virtual void OnPurchasePanelClose() {}

	public virtual void OnGiveupAfterDeath() {}

	public virtual void OnManualResurrectionAfterDeath() {}

	// 商店、复活时钱不够：打开购买面板
	void OnNotEnoughGold()
	{
		OnBuyGold();
	}

	void OnNotEnoughDiamond()
	{
		OnBuyDiamond();
	}
}
