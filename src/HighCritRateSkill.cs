/*
 * Raises the character's crit rate by param[0] while active. EndSkill subtracts the same amount,
 * so it must follow StartSkill once to leave the stat unchanged.
 */
using UnityEngine;

public class HighCritRateSkill : SkillBase {
	private float critRatePer;

	private CharacterStatus status;

	public HighCritRateSkill(int level, SkillData skillData, SpecialSkillsController controller) : base(level, skillData, controller)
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
		critRatePer = param[0];
	}
	
	public override void StartSkill()
	{
		// status is cached here for EndSkill to use.
		status = controller.GetComponent<CharacterStatus>();
		status.buffAttribute.critRate += critRatePer;
		
		active = true;
		avaliable = false;
	}
	
	public override void UpdateSkill ()
	{
		base.UpdateSkill();
	}
	
	public override void EndSkill ()
	{
		status.buffAttribute.critRate -= critRatePer;
		active = false;
	}
}
