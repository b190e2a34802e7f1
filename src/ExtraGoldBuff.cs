/*
 * An auto buff that adds buffValue to goldGainPer while active, and subtracts it again on end.
 */
using UnityEngine;

public class ExtraGoldBuff : BuffBase {

	public ExtraGoldBuff(CharacterStatus charState): base(PlayerBuff.ExtraGold, charState) {
		auto = true;
	}

	public override void OnBuffBegin() {
		charState.buffAttribute.goldGainPer += buffValue;
		base.OnBuffBegin();
	}

	public override void OnBuffEnd() {
		charState.buffAttribute.goldGainPer -= buffValue;
		base.OnBuffEnd();
	}

	public override void RefreshBuff(BuffBase newBuff) {
		ExtraGoldBuff newExtraGoldBuff = newBuff as ExtraGoldBuff;
		duration = newExtraGoldBuff.duration;
		// The old value is swapped for the new one, so only the latest value counts. For example,
		// 0 + 0.5 − 0.5 + 0.3 leaves goldGainPer at 0.3.
		charState.buffAttribute.goldGainPer -= buffValue;
		buffValue = newExtraGoldBuff.buffValue;
		charState.buffAttribute.goldGainPer += buffValue;
	}

}
