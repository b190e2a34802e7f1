/*
 * Adds param[0] to the weapon's loader size percentage in StartSkill and removes the same amount
 * in EndSkill; it has no timer, so DurationPercentage is a fixed 1.
 */
using UnityEngine;

public class SuperLoaderSizeSkill : SkillBase 
{
	private float sizeIncreasePer;
	private Weapon weapon;

	public SuperLoaderSizeSkill(int level, SkillData skillData, SpecialSkillsController controller)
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
		sizeIncreasePer = param[0];
	}
	
	public override void StartSkill()
	{
		weapon = controller.GetComponent<Weapon>();
		
		weapon.buffAttribute.loaderSizePer += sizeIncreasePer;
		active = true;
		avaliable = false;
	}

	public override void UpdateSkill()
	{
		base.UpdateSkill();
	}
	
	public override void EndSkill()
	{
		weapon.buffAttribute.loaderSizePer -= sizeIncreasePer;
		active = false;
	}
}
