/*
 * An auto buff that adds buffValue to mSpeedPer while active, and takes it back on end.
 */
using UnityEngine;

public class SpeedUpBuff : BuffBase {
	public SpeedUpBuff(CharacterStatus charState): base(PlayerBuff.SpeedUp, charState){
		auto = true;
	}

	public override void OnBuffBegin (){
		base.OnBuffBegin();
		charState.buffAttribute.mSpeedPer += buffValue;
	}

	public override void OnBuffEnd (){
		charState.buffAttribute.mSpeedPer-= buffValue;
		base.OnBuffEnd();
	}

	public override void RefreshBuff(BuffBase newBuff) {
		SpeedUpBuff newSpeedUpBuff = newBuff as SpeedUpBuff;
		duration = newSpeedUpBuff.duration;
		// Takes off the old value before adding the new one, so speed reflects only the refreshed
		// value.
		charState.buffAttribute.mSpeedPer -= buffValue;
		buffValue = newSpeedUpBuff.buffValue;
		charState.buffAttribute.mSpeedPer += buffValue;
	}

}
