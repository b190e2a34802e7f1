/*
 * Start picks at most one of four entry actions in priority order, and each reaches the task panel
 * through a fresh GameObject.Find. ClickMap turns a button's name into a map ID and opens that
 * map's panel, unless SetPanelBack has put the panel behind.
 */
using UnityEngine;

/// <summary>
/// 选关界面（NGUI，挂在 "FunctionPanelParent" 上），SelectLevelGUI 的 NGUI 版：
/// 地图按钮（名字以地图ID结尾，如 "Map_101"）点下后弹出该关的任务面板，未解锁的地图不能进；
/// 进入时若是从商店换武器回来则重开任务面板，若上一局失败则推销武器或道具，玩了较久则弹出打折礼包，否则看有没有要开始的指导；
/// 指导进行时面板退到后面，不接受点击。
/// </summary>
public class SelectLevelNGUIPanel : MonoBehaviour
{
	private bool panelBack = false;

	private AllLevelTaskPanelhandler TaskPanel
	{
		get { return GameObject.Find("StringOnTask").GetComponent<AllLevelTaskPanelhandler>(); }
	}

	void Start()
	{
		GlobalPlayerInfo info = GlobalPlayerInfo.Instance;
		// Only the first matching branch runs, so a restored panel suppresses any sale, promotion
		// or guide.
		if (GlobalPlayerInfo.ReBackNeedRestorePanel)
		{
			// 从任务面板去商店换武器后回来，重新打开该关的任务面板
			GlobalPlayerInfo.ReBackNeedRestorePanel = false;
			TaskPanel.ShowStartTaskBattle(info.currentMapID);
		}
		else if (PlayerStoreData.Instance.IsMapAccessable(204) && !info.lastMissionSuccess && info.lastLevelName == "BattleScene")
		{
			TaskPanel.TaskBattleSell(true);
		}
		else if (PlayerStoreData.Instance.IsMapAccessable(203) && info.playTimeInSec >= 360 && info.lastLevelName == "BattleScene")
		{
			TaskPanel.ShowItemPromotion();
		}
		else
		{
			GuideManager.Instance.OnEnterSelectLevelScene();
		}
	}

	public void SetPanelBack(bool back)
	{
		panelBack = back;
	}

	void ClickMap(GameObject mapButton)
	{
		if (Input.touchCount != 1 || panelBack)
		{
			return;
		}
		// The text after the last underscore is parsed, so "Map_101" gives 101; a name without a
		// numeric suffix makes int.Parse throw.
		int mapID = int.Parse(mapButton.name.Substring(mapButton.name.LastIndexOf('_') + 1));
		if (PlayerStoreData.Instance.IsMapAccessable(mapID))
		{
			TaskPanel.ShowStartTaskBattle(mapID);
		}
	}
}
