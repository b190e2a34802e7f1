/*
 * Walks the player through learning an innate in six phases: an info board with the GuideTip7
 * text, then five finger prompts read from the Guide scene script. Phase 3 locks the innate
 * showcase's sliding and points at a button inside a second rect. Phase 4 points at that same
 * button and rect, but uses the GuideFingerTip7-5 tip instead of GuideFingerTip7-2. The class does
 * not override OnGuideComplete, so completion is left to the base.
 */
using UnityEngine;

public class LearnInnateGuide : GuideProcessBase {
	
	/// <summary>
	/// The 6 given to the base matches the phases 0 to 5 below.
	/// </summary>
	public LearnInnateGuide(GuideManager manager):base(manager,GuideIdentifier.LearnInnate,6){
		
	}
	


    protected override void OnBeginPhase(int phase)
    {
		if(phase==0){
			Camera.mainCamera.GetComponent<GuideUI>().ShowGuideInfoBroad(ShowLearnInnateTip,OnOperationComplete,
				0f);
		}
		else if(phase==1){
			Camera.mainCamera.GetComponent<GuideUI>().ShowFingerGuide(
				new Rect(390,680,206,89),FingerShowType.PointDown,
				StaticGameScripts.GetSceneScript("Guide").GetScript("GuideFingerTip6-1")
					as SignPostScript,true);
		}
		else if(phase==2){
			Camera.mainCamera.GetComponent<GuideUI>().ShowFingerGuide(
				new Rect(871,84,130,70),FingerShowType.PointRight,
				StaticGameScripts.GetSceneScript("Guide").GetScript("GuideFingerTip7-1")
					as SignPostScript,true,true);
		}
		else if(phase==3){
			Camera.mainCamera.GetComponent<ShopGUI>().innateShowcasePanel.EnableSlide=false;
			Camera.mainCamera.GetComponent<GuideUI>().ShowFingerGuide(
				new Rect(415,380,200,55),new Rect(384,190,260,250),FingerShowType.PointLeft
				,StaticGameScripts.GetSceneScript("Guide").GetScript("GuideFingerTip7-2") as SignPostScript,
				true);
		}
		else if(phase==4){
			Camera.mainCamera.GetComponent<GuideUI>().ShowFingerGuide(
				new Rect(415,380,200,55),new Rect(384,190,260,250),FingerShowType.PointLeft
				,StaticGameScripts.GetSceneScript("Guide").GetScript("GuideFingerTip7-5") as SignPostScript,
				true);
		}
		else if(phase==5){
			// The final phase points at the top-left rect (5,5,97,97). BuySkillGuide,
			// EnterShopGuide and UpgradeWeaponGuide use the same rect for their last phase.
			Camera.mainCamera.GetComponent<GuideUI>().ShowFingerGuide(
				new Rect(5,5,97,97),FingerShowType.PointLeft
				,StaticGameScripts.GetSceneScript("Guide").GetScript("GuideFingerTip6-3") as SignPostScript,
				true);
		}
    }

	private void ShowLearnInnateTip(){
		GUI.Label(CsGUI.CRect(245,250,525,175,UIRelative.AllRelative),
			StaticGameScripts.GetSceneScript("Guide").GetScript("GuideTip7")
			,Camera.mainCamera.GetComponent<GuideUI>().infoStyle);
	}
	
	private void ShowCancelInnateCDTip(){
		GUI.Label(CsGUI.CRect(245,250,525,175,UIRelative.AllRelative),
			StaticGameScripts.GetSceneScript("Guide").GetScript("GuideTip7-1")
			,Camera.mainCamera.GetComponent<GuideUI>().infoStyle);
	}
}
