/*
 * Has a single phase that points a finger at one rect with the GuideFingerTip8-1 tip and adds 3 to
 * the player's Diamond count.
 */
using UnityEngine;

public class ResurrectionGuide : GuideProcessBase {
	public ResurrectionGuide(GuideManager manager):base(manager,GuideIdentifier.UseResurrection,1){
	
	}

    protected override void OnBeginPhase(int phase)
    {
		if(phase==0){
			Camera.mainCamera.GetComponent<GuideUI>().ShowFingerGuide(
				new Rect(608,612,120,57),FingerShowType.PointLeft,
				StaticGameScripts.GetSceneScript("Guide").GetScript("GuideFingerTip8-1")
				as SignPostScript,true);
			// The diamonds are added whenever phase 0 begins, not on completion.
			PlayerStoreData.Instance.Diamond+=3;
		}
    }
}
