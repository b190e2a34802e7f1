/*
 * Adds param[0] to the character's buffed defence in StartSkill and subtracts the same amount in
 * EndSkill, so the two calls must come in pairs to leave defence unchanged; with no timer,
 * DurationPercentage is a fixed 1.
 */
using UnityEngine;

public class HardDefendSkill : SkillBase
{
	private float extraDef;
	private CharacterStatus status;

	public HardDefendSkill(int level, SkillData skillData, SpecialSkillsController controller)
		:base(level, skillData, controller)
	{
		
	}
	
	public override float DurationPercentage 
	{
		get 
		{
			return 1;
		}
	}
	
	protected override void InitialParameters()
	{
		extraDef = param[0];
	}
	
	public override void StartSkill()
	{
		status = controller.GetComponent<CharacterStatus>();
		
		status.buffAttribute.def += extraDef;
		
		active = true;
		avaliable = false;
	}
	
	public override void UpdateSkill()
	{
		base.UpdateSkill();
	}
	
	public override void EndSkill()
	{
		status.buffAttribute.def -= extraDef;
		
		active = false;
	}
}
