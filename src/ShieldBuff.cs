/*
 * Shield buff that shows a skill effect on the character while active and stores its value and
 * duration without applying them here.
 */
using UnityEngine;


public class ShieldBuff : BuffBase
{
	private GameObject fx;

	public ShieldBuff(CharacterStatus charState) : base(PlayerBuff.DmgAbsorb, charState) {
		auto = true;
	}

	public override string BuffInfo {
		get {
			return StaticGameScripts.GetSceneScript("GainItemInfo").GetScript("Shield");
		}
	}

	public override void OnBuffBegin()
	{
		// Always loads this fixed effect rather than the id-named one, and skips the base hook.
		fx = GameObject.Instantiate(Resources.Load("Skill/SkillFX_5012")) as GameObject;
		fx.transform.parent = charState.transform;
		fx.transform.localPosition = new Vector3(0f, 0.1f, 0f);
		fx.transform.localRotation = Quaternion.identity;
	}

	public override void OnBuffEnd ()
	{
		GameObject.Destroy(fx);
	}

	/// <summary>
	/// Refresh replaces duration and value instead of adding to them.
	/// </summary>
	public override void RefreshBuff(BuffBase newBuff)
	{
		ShieldBuff buff = newBuff as ShieldBuff;
		duration = buff.duration;
		buffValue = buff.buffValue;
	}
}
