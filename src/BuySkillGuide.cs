/*
 * Walks the player through buying a skill in the shop. Phase 0 shows an info board drawn by
 * ShowBuySkillTip and hands it OnOperationComplete as its callback. Phases 1 to 4 each point a
 * finger at a fixed screen rect, with a tip script taken from the Guide scene script. Phase 3
 * stops the skill showcase from sliding, and OnGuideComplete turns sliding back on before the base
 * completion runs.
 */
using UnityEngine;

public class BuySkillGuide : GuideProcessBase {
	
	/// <summary>
	/// The 5 given to the base matches the phases 0 to 4 that OnBeginPhase handles.
	/// </summary>
	public BuySkillGuide(GuideManager manager):base(manager,GuideIdentifier.BuySkillOperation,5){
		
	}
	
	public override void OnGuideComplete(){
		Camera.mainCamera.GetComponent<ShopGUI>().skillShowcasePanel.EnableSlide=true;
		base.OnGuideComplete();
	}

    protected override void OnBeginPhase(int phase)
    {
		if(phase==0){
			GuideUI.Instance.ShowGuideInfoBroad(ShowBuySkillTip,OnOperationComplete,0f);
		}
		else if(phase==1){
			GuideUI.Instance.ShowFingerGuide(
				new Rect(390,680,206,89),FingerShowType.PointDown
				,StaticGameScripts.GetSceneScript("Guide").GetScript("GuideFingerTip2") as SignPostScript,
				true,false);
		}
		else if(phase==2){
			GuideUI.Instance.ShowFingerGuide(
				new Rect(621,84,130,70),FingerShowType.PointRight,
				StaticGameScripts.GetSceneScript("Guide").GetScript("GuideFingerTip2-1") as SignPostScript,
				true,true);
		}
		else if(phase==3){
			Camera.mainCamera.GetComponent<ShopGUI>().skillShowcasePanel.EnableSlide=false;
			GuideUI.Instance.ShowFingerGuide(
				new Rect(450,375,120,55),new Rect(384,190,260,250),FingerShowType.PointRight
				,StaticGameScripts.GetSceneScript("Guide").GetScript("GuideFingerTip2-2") as SignPostScript,
				true,false);
		}
		else if(phase==4){
			Camera.mainCamera.GetComponent<ShopGUI>().weaponShowcasePanel.EnableSlide=false;
			GuideUI.Instance.ShowFingerGuide(
				new Rect(5,5,97,97),FingerShowType.PointLeft,
					StaticGameScripts.GetSceneScript("Guide").GetScript("GuideFingerTip2-3") as SignPostScript,
						true,false);
		}
    }

	private void ShowBuySkillTip(){
		GUI.Label(CsGUI.CRect(245,250,525,175,UIRelative.AllRelative),StaticGameScripts.GetSceneScript("Guide").GetScript("GuideTip2")
			,Camera.mainCamera.GetComponent<GuideUI>().infoStyle);
	}
}
