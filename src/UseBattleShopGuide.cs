/*
 * Teaches the in-battle shop in four phases. Phase 0 turns off battle UI events, pauses the game
 * and shows the GuideTip5 board. Phase 1 re-enables UIInteractive entry 3, points at it, buys five
 * of item 2002 and clears item slots. Phase 2 locks the shop showcase's sliding. Phase 3 restores
 * events and sliding, closes the shop through BattleGUIEventHandler and points at one last spot.
 */
using UnityEngine;

public class UseBattleShopGuide : GuideProcessBase {
	
	public UseBattleShopGuide(GuideManager manager):base(manager,GuideIdentifier.UseBattleShop,4){
	
	}

    protected override void OnBeginPhase(int phase)
    {
		if(phase==0){
			//关闭原有交互组件
			Camera.mainCamera.GetComponent<BattleSceneNGUI>().EnableEvent=false;
			GameObject.Find("BattleSceneManager").GetComponent<BattleSceneManager>().PauseGame(true,0);
			
			Camera.mainCamera.GetComponent<GuideUI>().ShowGuideInfoBroad(ShowShopTip,OnOperationComplete,1);
		}
		else if(phase==1){
			Camera.mainCamera.GetComponent<BattleSceneNGUI>().UIInteractive[3].enabled=true;
			Camera.mainCamera.GetComponent<GuideUI>().ShowFingerGuide(
				new Rect(430,720,160,48),FingerShowType.PointDown,
				StaticGameScripts.GetSceneScript("Guide").GetScript("GuideFingerTip5")
				as SignPostScript,true);
			// Slot 0 is cleared whatever it holds, while slot 1 is cleared only when it holds item
			// 2002; -1 marks an empty slot. Each clear also calls UnloadItemSkill on the player's
			// SpecialSkillGUI with the slot index and the old item.
			PlayerStoreData.Instance.BuyItem(2002,5);
			int item_id=PlayerStoreData.Instance.itemPackage[0];
			if(item_id!=-1){
				PlayerStoreData.Instance.itemPackage[0]=-1;
				GameObject.FindGameObjectWithTag("Player").GetComponent<SpecialSkillGUI>().UnloadItemSkill(0,item_id);
			}
			item_id=PlayerStoreData.Instance.itemPackage[1];
			if(item_id==2002){
				PlayerStoreData.Instance.itemPackage[1]=-1;
				GameObject.FindGameObjectWithTag("Player").GetComponent<SpecialSkillGUI>().UnloadItemSkill(1,item_id);
			}
		}
		else if(phase==2){
			Camera.mainCamera.GetComponent<OverlayPanelGUI>().shopShowCase.EnableSlide=false;
			Camera.mainCamera.GetComponent<GuideUI>().ShowFingerGuide(
				new Rect(190,575,120,55),FingerShowType.PointLeft,
				StaticGameScripts.GetSceneScript("Guide").GetScript("GuideFingerTip5-1")
				as SignPostScript,true);
		}
		else if(phase==3){
			Camera.mainCamera.GetComponent<BattleSceneNGUI>().EnableEvent=true;
			Camera.mainCamera.GetComponent<OverlayPanelGUI>().shopShowCase.EnableSlide=true;
			Camera.mainCamera.GetComponent<BattleGUIEventHandler>().OnCloseShop();
			// The last argument here is false, while every earlier prompt in this guide passes
			// true.
			Camera.mainCamera.GetComponent<GuideUI>().ShowFingerGuide(
				new Rect(903,350,120,120),FingerShowType.PointRight,
				StaticGameScripts.GetSceneScript("Guide").GetScript("GuideFingerTip5-2")
				as SignPostScript,false);
		}
    }

	private void ShowShopTip(){
		GUI.Label(CsGUI.CRect(245,250,525,175,UIRelative.AllRelative),
			StaticGameScripts.GetSceneScript("Guide").GetScript("GuideTip5")
			,Camera.mainCamera.GetComponent<GuideUI>().infoStyle);
	}
}
