/*
 * Raises the weapon's cdTimePer by param[0] for param[1] seconds, adding a ShootFast buff and an
 * effect attached to the caster. A short cast animation roots the caster meanwhile. UpdateSkill
 * counts timeLeft down and copies it into the buff's duration. EndSkill subtracts the same amount,
 * refreshes the weapon and destroys the effect. Movement comes back from WaitForAnimEnd on its own
 * schedule.
 */
using UnityEngine;
using System.Collections;

public class FastShootSkill : SkillBase
{
    
    private float speedRate;
    private float duration;
	
	private GameObject fx;
	
	private Weapon weapon;
    private float timeLeft;
	
	private BuffBase shootBuff;

	public FastShootSkill(int level, SkillData skillData, SpecialSkillsController controller) : base(level, skillData, controller)
	{
	}

	public override float DurationPercentage
	{
		get
		{
			return 1 - timeLeft / duration;
		}
	}
	
	protected override void InitialParameters ()
	{
		speedRate = param[0];
        duration = param[1];
	}

	public override void StartSkill()
	{
		shootBuff = controller.GetComponent<PlayerBuffManager>().AddBuff(PlayerBuff.ShootFast);
		shootBuff.duration = duration;
		
		AnimationState anim = controller.animation["skill_5017"];
		anim.layer = 8;
		anim.time = 0;
		controller.animation.Blend("skill_5017",1f,0.1f);
		controller.rigidbody.isKinematic = true;
		controller.GetComponent<PlayerMovementMoter>().IsActive = false;
		
		controller.StartCoroutine(WaitForAnimEnd());
		
		weapon =  controller.GetComponent<Weapon>();
		// Additive, so EndSkill must subtract exactly speedRate once, and ChangeCDTime follows
		// each change to apply it. With speedRate 0.5 and a cdTimePer of 1, the value is 1.5 while
		// the skill runs.
		weapon.buffAttribute.cdTimePer += speedRate;
		weapon.ChangeCDTime();
        timeLeft = duration;

        fx = Object.Instantiate(Resources.Load("Skill/SkillFX_5017")) as GameObject;
        fx.transform.parent = controller.transform;
        fx.transform.localPosition = Vector3.zero;
		
		active = true;
		avaliable = false;
	}

	public override void UpdateSkill ()
	{
		base.UpdateSkill ();
		
		if (active)
		{
			if (timeLeft > 0)
			{
				timeLeft -= Time.deltaTime;
				shootBuff.duration = timeLeft;
			}
			else
				EndSkill();
		}
	}

	public override void EndSkill()
	{
		weapon.buffAttribute.cdTimePer -= speedRate;
		weapon.ChangeCDTime();
        Object.Destroy(fx);
		active = false;
	}
	
	IEnumerator WaitForAnimEnd()
	{
		// Movement returns when the animation ends, whatever time the buff still has.
		yield return new WaitForSeconds(controller.animation["skill_5017"].length);
		
        if (controller.GetComponent<CharacterStatus>().alive)
        {
			controller.rigidbody.isKinematic = false;
			controller.GetComponent<PlayerMovementMoter>().IsActive = true;
		}
		
		controller.OnEndSkillAnimation();
	}
}
