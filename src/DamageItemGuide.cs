/*
 * Runs a single battle tip. Phase 0 pauses the game, disables main panel events and shows an info
 * board with the GuideTip3 text. OnGuideComplete unpauses the game and re-enables those events.
 */
using UnityEngine;

public class DamageItemGuide : GuideProcessBase {
	
	public DamageItemGuide(GuideManager manager):base(manager,GuideIdentifier.DamageItem,1){
	
	}
	
	public override void OnGuideComplete(){
		GameObject.Find("BattleSceneManager").GetComponent<BattleSceneManager>().PauseGame(false,0);
		Camera.mainCamera.GetComponent<BattleSceneNGUI>().EnableMainPanelEvent=true;
		base.OnGuideComplete();
	}

    protected override void OnBeginPhase(int phase)
    {
		if(phase==0){
			GameObject.Find("BattleSceneManager").GetComponent<BattleSceneManager>().PauseGame(true,1);
			Camera.mainCamera.GetComponent<GuideUI>().ShowGuideInfoBroad(ShowDamageTip,OnOperationComplete,1);
			Camera.mainCamera.GetComponent<BattleSceneNGUI>().EnableMainPanelEvent=false;
		}
    }

	/// <summary>
	/// Uses GUI.Label, so it only works when called during Unity's OnGUI pass. Its rect is laid out
	/// by CsGUI.CRect with AllRelative.
	/// </summary>
	private void ShowDamageTip(){
		GUI.Label(CsGUI.CRect(245,250,525,175,UIRelative.AllRelative),
			StaticGameScripts.GetSceneScript("Guide").GetScript("GuideTip3")
			,Camera.mainCamera.GetComponent<GuideUI>().infoStyle);
	}
}
