/*
 * Sets the caster's cooldown scale to 1 - param[0] while active and resets it to 1 on EndSkill;
 * param[0] = 0.2 gives 0.8.
 */
using UnityEngine;

public class CDReduceSkill : SkillBase 
{

	private float cdReduce;

	public CDReduceSkill(int level, SkillData skillData, SpecialSkillsController controller) : base(level, skillData, controller)
	{
	}

	public override float DurationPercentage
	{
		get
		{   
			return 1;
		}
	}
	
	protected override void InitialParameters ()
	{
		cdReduce = param[0];
	}

	public override void StartSkill()
	{
		controller.GetComponent<CharacterStatus>().buffAttribute.cdTimePer = 1 - cdReduce;
		
		active = true;
		avaliable = false;
	}

	public override void UpdateSkill ()
	{
		base.UpdateSkill ();
	}

	public override void EndSkill()
	{
		// Resets to exactly 1 rather than adding cdReduce back, so any other value cdTimePer held
		// before is not restored.
		controller.GetComponent<CharacterStatus>().buffAttribute.cdTimePer = 1;
		active = false;
	}
}
