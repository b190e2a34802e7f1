/*
 * Guides upgrading a weapon in five phases: an info board with the GuideTip6 text, then finger
 * prompts. Phase 1 ends the guide at once if gun 21 already has a grade above zero. Otherwise
 * phase 1 points at the shop entry and writes the Weapon category and item 21 as the shop
 * defaults.
 */
using UnityEngine;

public class UpgradeWeaponGuide : GuideProcessBase {
	
	public UpgradeWeaponGuide(GuideManager manager):base(manager,GuideIdentifier.UpgradeWeapon,5){
		
	}
	


    protected override void OnBeginPhase(int phase)
    {
		if(phase==0){
			// The method passed here is named ShowBuySkillTip, but it draws the GuideTip6 text,
			// not the text BuySkillGuide uses.
			Camera.mainCamera.GetComponent<GuideUI>().ShowGuideInfoBroad(ShowBuySkillTip,OnOperationComplete,
				0f);
		}
		else if(phase==1){//第一次点击武器
			GlobalPlayerInfo globalInfo=GameObject.Find("GlobalData")
						.GetComponent<GlobalPlayerInfo>();
			// Example: if gun 21 has grade 1, the code calls OnGuideComplete and returns. No
			// finger appears and the shop defaults below are left unwritten.
			if(PlayerStoreData.Instance.GetGun(21).grade>0){
				OnGuideComplete();
				return;
			}
			Camera.mainCamera.GetComponent<GuideUI>().ShowFingerGuide(
				new Rect(390,680,206,89),FingerShowType.PointDown,
				StaticGameScripts.GetSceneScript("Guide").GetScript("GuideFingerTip6-1")
					as SignPostScript,true);
			globalInfo.shopSceneInfo.defaultCategory=ShopCategory.Weapon;
			globalInfo.shopSceneInfo.defaultItemID=21;
		}
		else if(phase==2){
			Camera.mainCamera.GetComponent<ShopGUI>().weaponShowcasePanel.EnableSlide=false;
			Camera.mainCamera.GetComponent<GuideUI>().ShowFingerGuide(
				new Rect(510,625,120,55),new Rect(384,442,260,250),FingerShowType.PointLeft,
					StaticGameScripts.GetSceneScript("Guide").GetScript("GuideFingerTip6-2")
						as SignPostScript,true,false);
		}
		else if(phase==3){
			// Phase 3 uses the same rect, highlight area and tip as phase 2, so the player is
			// pointed at one button twice in a row.
			Camera.mainCamera.GetComponent<GuideUI>().ShowFingerGuide(
				new Rect(510,625,120,55),new Rect(384,442,260,250),FingerShowType.PointLeft,
					StaticGameScripts.GetSceneScript("Guide").GetScript("GuideFingerTip6-2")
						as SignPostScript,true,false);
		}
		else if(phase==4){
			Camera.mainCamera.GetComponent<ShopGUI>().weaponShowcasePanel.EnableSlide=false;
			Camera.mainCamera.GetComponent<GuideUI>().ShowFingerGuide(
				new Rect(5,5,97,97),FingerShowType.PointLeft,
					StaticGameScripts.GetSceneScript("Guide").GetScript("GuideFingerTip6-3")
						as SignPostScript,true,false);
		}
    }

	private void ShowBuySkillTip(){
		GUI.Label(CsGUI.CRect(245,250,525,175,UIRelative.AllRelative),StaticGameScripts.GetSceneScript("Guide").GetScript("GuideTip6")
			,Camera.mainCamera.GetComponent<GuideUI>().infoStyle);
	}
}
