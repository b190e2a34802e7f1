/*
 * Raises the weapon's per-bullet damage multiplier by param[0] while active and subtracts the same
 * amount in EndSkill. The weapon is cached in StartSkill, so EndSkill must come after it.
 */
using UnityEngine;

public class SuperAtkSkill : SkillBase {
	private float atkPer;
	
	private Weapon weapon;
	
	public SuperAtkSkill(int level, SkillData skillData, SpecialSkillsController controller) : base(level, skillData, controller)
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
		atkPer = param[0];
	}
	
	public override void StartSkill()
	{
		weapon = controller.GetComponent<Weapon>();
		weapon.buffAttribute.dmgPerBulletPer += atkPer;
		
		active = true;
		avaliable = false;
	}
	
	public override void UpdateSkill ()
	{
		base.UpdateSkill();
	}
	
	public override void EndSkill ()
	{
		weapon.buffAttribute.dmgPerBulletPer -= atkPer;
		active = false;
	}
}
