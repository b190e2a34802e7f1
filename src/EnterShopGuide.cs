/*
 * Guides a first visit to the shop in four phases: an info board with the GuideTip1 text, then
 * three finger prompts. Phase 1 also writes item 21 and the Weapon category into the shopSceneInfo
 * defaults of the GlobalPlayerInfo on the GlobalData object. Phases 2 and 3 lock the weapon
 * showcase's sliding, and OnGuideComplete unlocks it again before calling the base.
 */
using UnityEngine;

/// <summary>
/// 挑战商店引导
/// </summary>
public class EnterShopGuide : GuideProcessBase {
	
     /// <summary>
     /// The 4 given to the base matches the phases 0 to 3 that OnBeginPhase handles.
     /// </summary>
     public EnterShopGuide(GuideManager manager):base(manager,GuideIdentifier.EnterShopOperation,4){
	}
	
	 public override void OnGuideComplete(){
		Camera.mainCamera.GetComponent<ShopGUI>().weaponShowcasePanel.EnableSlide=true;
		base.OnGuideComplete();
	 }

    protected override void OnBeginPhase(int phase)
    {
		if(phase==0){
			Camera.mainCamera.GetComponent<GuideUI>().ShowGuideInfoBroad(ShowEnterShopTip,OnOperationComplete,0);
		}
		else if(phase==1){
			Camera.mainCamera.GetComponent<GuideUI>().ShowFingerGuide(
				new Rect(390,680,206,89),FingerShowType.PointDown,
				StaticGameScripts.GetSceneScript("Guide").GetScript("GuideFingerTip1")
					as SignPostScript,true);
			GlobalPlayerInfo globalInfo=GameObject.Find("GlobalData")
						.GetComponent<GlobalPlayerInfo>();
			globalInfo.shopSceneInfo.defaultItemID=21;
			globalInfo.shopSceneInfo.defaultCategory=ShopCategory.Weapon;
		}
		else if(phase==2){
			Camera.mainCamera.GetComponent<ShopGUI>().weaponShowcasePanel.EnableSlide=false;
			Camera.mainCamera.GetComponent<GuideUI>().ShowFingerGuide(
				new Rect(455,630,120,55),new Rect(384,442,260,250),FingerShowType.PointRight,
					StaticGameScripts.GetSceneScript("Guide").GetScript("GuideFingerTip1-1")
						as SignPostScript,true,false);
		}
		else if(phase==3){
			// Phase 3 repeats phase 2's lock on the weapon showcase. Both stay in force until
			// OnGuideComplete sets EnableSlide back to true.
			Camera.mainCamera.GetComponent<ShopGUI>().weaponShowcasePanel.EnableSlide=false;
			Camera.mainCamera.GetComponent<GuideUI>().ShowFingerGuide(
				new Rect(5,5,97,97),FingerShowType.PointLeft,
					StaticGameScripts.GetSceneScript("Guide").GetScript("GuideFingerTip1-2")
						as SignPostScript,true,false);
		}
    }

	private void ShowEnterShopTip(){
		GUI.Label(CsGUI.CRect(245,250,525,175,UIRelative.AllRelative),
			StaticGameScripts.GetSceneScript("Guide").GetScript("GuideTip1")
			,Camera.mainCamera.GetComponent<GuideUI>().infoStyle);
	}
}
