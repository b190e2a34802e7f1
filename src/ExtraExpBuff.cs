/*
 * Sets the character's experience multiplier to buffValue while active and resets it to 1 on end.
 */
using UnityEngine;


public class ExtraExpBuff : BuffBase
{
	public ExtraExpBuff(CharacterStatus charState) : base(PlayerBuff.ExtraExp, charState)
	{
		auto = true;
	}

	public override string BuffInfo {
		get {
			return StaticGameScripts.GetSceneScript("GainItemInfo").GetScript("Chees") + (int)(buffValue * 100) + "%";
		}
	}
	
	public override void OnBuffBegin()
	{
		// Assigns rather than adds, so buffValue is the whole multiplier, not a bonus.
		charState.buffAttribute.expPer = buffValue;
		Debug.Log(charState.buffAttribute.expPer);
		base.OnBuffBegin();
	}
	
	public override void OnBuffEnd()
	{
		charState.buffAttribute.expPer = 1f;
		base.OnBuffEnd();
	}
	
	public override void RefreshBuff(BuffBase newBuff)
	{
		// Refresh replaces multiplier and duration with the newer buff's.
		ExtraExpBuff buff = newBuff as ExtraExpBuff;
		buffValue = buff.buffValue;
		charState.buffAttribute.expPer = buffValue;
		duration = buff.duration;
	}
}
