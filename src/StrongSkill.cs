/*
 * Adds (int)param[0] to the caster's hp attribute while the skill is active and fills CurrentHp to
 * MaxHp on start. EndSkill subtracts the same amount and leaves CurrentHp as it is. The cast
 * truncates, so param[0] = 50.7 adds 50. DurationPercentage is fixed at 1.
 */
using UnityEngine;


public class StrongSkill : SkillBase 
{
	private int extraLife;

	private CharacterStatus status;

    public StrongSkill(int level, SkillData skillData, SpecialSkillsController controller)
        : base(level, skillData, controller)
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
		extraLife = (int)param[0];
	}

	public override void StartSkill()
	{
		status = controller.GetComponent<CharacterStatus>();
		status.buffAttribute.hp += extraLife;
		status.CurrentHp =  status.MaxHp;
		
		active = true;
		avaliable = false;
	}

	public override void UpdateSkill ()
	{
		base.UpdateSkill ();
	}

	public override void EndSkill()
	{
		status.buffAttribute.hp -= extraLife;
		active = false;
	}
}
