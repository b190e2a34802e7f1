/*
 * Runs a single battle phase. It pauses the game, gives the player one of item 2007, disables main
 * panel events, enables the collider of item button 2 and points a finger at it. OnGuideComplete
 * re-enables the events and unpauses the game.
 */
using UnityEngine;

public class UseHealthBagGuide : GuideProcessBase {
	
	public UseHealthBagGuide(GuideManager manager):base(manager,GuideIdentifier.UseHealthBag,1){
	
	}

    protected override void OnBeginPhase(int phase)
    {
		if(phase==0){
			GameObject.Find("BattleSceneManager").GetComponent<BattleSceneManager>().PauseGame(true,0);
			Camera.mainCamera.GetComponent<GuideUI>().ShowFingerGuide(
				new Rect(0,305,125,125),FingerShowType.PointLeft,
				StaticGameScripts.GetSceneScript("Guide").GetScript("GuideFingerTip9-1")
				as SignPostScript,true);
			PlayerStoreData.Instance.BuyItem(2007,1);
			// Main panel events are switched off first and the collider of item button 2 is
			// switched on after. This leaves that button open while the panel's events stay
			// disabled.
			Camera.mainCamera.GetComponent<BattleSceneNGUI>().EnableMainPanelEvent=false;
			//开启血瓶交互组件
			GameObject.FindGameObjectWithTag("Player")
				.GetComponent<SpecialSkillGUI>()
				.GetItemButtonUI(2).collider.enabled=true;
		}
    }

    public override void OnGuideComplete()
    {
		Camera.mainCamera.GetComponent<BattleSceneNGUI>().EnableMainPanelEvent=true;
		GameObject.Find("BattleSceneManager").GetComponent<BattleSceneManager>().PauseGame(false,0);
		base.OnGuideComplete();
    }
}
