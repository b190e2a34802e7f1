/*
 * Raises max HP by a percentage while active, giving the gained max HP to current HP on begin and
 * clamping current HP to the lowered max on end.
 */
using UnityEngine;

public class ExtraHpBuff : BuffBase
{
	public ExtraHpBuff(CharacterStatus charState) : base(PlayerBuff.ExtraHp, charState) {
		auto = true;
	}

	public override string BuffInfo {
		get {
			return StaticGameScripts.GetSceneScript("GainItemInfo").GetScript("Wine") + (int)(buffValue * 100) + "%";
		}
	}

	public override void OnBuffBegin()
	{
		// Max HP is read before and after changing hpPer and current HP grows by the difference;
		// max 100 becoming 120 adds 20 HP.
		int dmg = charState.MaxHp;
		charState.buffAttribute.hpPer += buffValue;
		int addDmg = charState.MaxHp - dmg;
		charState.CurrentHp += addDmg;
		base.OnBuffBegin();
	}
	
	public override void OnBuffEnd()
	{
		charState.buffAttribute.hpPer -= buffValue;
		
		if(charState.CurrentHp > charState.MaxHp) {
			charState.CurrentHp = charState.MaxHp;
		}
		else {
			charState.CurrentHp = charState.CurrentHp;
		}
		base.OnBuffEnd();
	}

	public override void RefreshBuff (BuffBase newBuff)
	{
		ExtraHpBuff buff = newBuff as ExtraHpBuff;
		// Removes the old bonus and clamps current HP first, then applies the new bonus the same
		// way as OnBuffBegin.
		charState.buffAttribute.hpPer -= buffValue;
		if(charState.CurrentHp > charState.MaxHp) {
			charState.CurrentHp = charState.MaxHp;
		}
		int dmg = charState.MaxHp;
		buffValue = buff.buffValue;
		charState.buffAttribute.hpPer += buffValue;
		int addDmg = charState.MaxHp - dmg;
		charState.CurrentHp += addDmg;
		duration = buff.duration;
	}
}
