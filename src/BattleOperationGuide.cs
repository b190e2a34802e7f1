/*
 * Runs a two-phase battle tutorial. The base constructor begins phase 0, which hides the battle
 * buttons and points a finger at the left-hand turn control. The next completed operation begins
 * phase 1, which points at the right-hand control. The operation after that completes the guide.
 */
using UnityEngine;

public class BattleOperationGuide : GuideProcessBase
{
	public BattleOperationGuide(GuideManager manager)
		: base(manager, GuideIdentifier.BattlePlayOperation, 2)
	{
	}
	
	/// <summary>
	/// Reached when the base class advances to phase 2. The buttons return and the battle scene
	/// manager is told the pre-game guide ended, then the base hides the guide UI and unregisters
	/// the guide.
	/// </summary>
	public override void OnGuideComplete()
	{
		Camera.mainCamera.GetComponent<BattleSceneNGUI>().ShowButton = true;
	    GameObject.Find("BattleSceneManager").GetComponent<BattleSceneManager>().OnPreGameGuideEnd();
		base.OnGuideComplete();
	}
	
	protected override void OnBeginPhase(int phase)
	{
		if(phase == 0)//指导转向
		{
			Camera.mainCamera.GetComponent<BattleSceneNGUI>().ShowButton = false;
			Camera.mainCamera.GetComponent<GuideUI>().ShowFingerGuide(new Rect(100, 570, 100,100), FingerShowType.LeftRotate, StaticGameScripts.GetSceneScript("Guide").GetScript("GuideFingerTip0"), false,false);
		}
		if(phase == 1) // 发射
		{
			Camera.mainCamera.GetComponent<GuideUI>().ShowFingerGuide(new Rect(824, 570,100,100), FingerShowType.RightRotate, StaticGameScripts.GetSceneScript("Guide").GetScript("GuideFingerTip0-1"), false,false);
		}
	}
	
	private void ShowMoveTip()
	{
		GUI.Label(CsGUI.CRect(245, 250, 525, 175, UIRelative.AllRelative), StaticGameScripts.GetSceneScript("Guide").GetScript("GuideTip0"),
				Camera.mainCamera.GetComponent<GuideUI>().infoStyle);
	}
	
	private void ShowShootTip()
	{
		GUI.Label(CsGUI.CRect(245, 250, 525, 175, UIRelative.AllRelative), StaticGameScripts.GetSceneScript("Guide").GetScript("GuideTip0-1"),
				Camera.mainCamera.GetComponent<GuideUI>().infoStyle);
	}
}
