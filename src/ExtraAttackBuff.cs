/*
 * Adds buffValue to the owner's Weapon per-bullet damage percentage while active and removes it on
 * end.
 */
using UnityEngine;

public class ExtraAttackBuff : BuffBase
{
	public ExtraAttackBuff(CharacterStatus charState) : base(PlayerBuff.ExtraAttack, charState) {
		auto = true;
	}

	public override string BuffInfo {
		get {
			// Label text followed by the value as a whole percent; 0.25 shows 25%.
			return StaticGameScripts.GetSceneScript("GainItemInfo").GetScript("Cigar") + (int)(buffValue * 100) + "%";
		}
	}

	public override void OnBuffBegin()
	{
		charState.GetComponent<Weapon>().buffAttribute.dmgPerBulletPer += buffValue;
		base.OnBuffBegin();
	}
	
	public override void OnBuffEnd()
	{
		charState.GetComponent<Weapon>().buffAttribute.dmgPerBulletPer -= buffValue;
		base.OnBuffEnd();
	}

	public override void RefreshBuff (BuffBase newBuff)
	{
		ExtraAttackBuff buff = newBuff as ExtraAttackBuff;
		// Removes the old bonus before adding the new one, so 0.2 refreshed by 0.3 leaves +0.3,
		// not +0.5.
		charState.GetComponent<Weapon>().buffAttribute.dmgPerBulletPer -= buffValue;
		buffValue = buff.buffValue;
		charState.GetComponent<Weapon>().buffAttribute.dmgPerBulletPer += buffValue;
		duration = buff.duration;
	}
}
