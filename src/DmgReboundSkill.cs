/*
 * Gives the caster a damage-rebound buff and a shield effect for duration seconds, while the cast
 * animation plays with the caster rooted. StartSkill adds the buff with auto off and sets the
 * skill's own timeLeft. UpdateSkill counts timeLeft down and copies it into the buff each frame,
 * so the buff's duration follows the skill's. EndSkill removes the buff and destroys the shield
 * when time runs out. WaitForAnimEnd restores movement separately, after the animation length, and
 * only if the caster is alive.
 */
using UnityEngine;
using System.Collections;

public class DmgReboundSkill : SkillBase
{
	
	private float rebondPercentage;
	private float duration;
    private CharacterStatus status;

    private float timeLeft;
	
	private GameObject shieldFX;
	
	private BuffBase reboundBuff;

    public DmgReboundSkill(int level, SkillData skillData, SpecialSkillsController controller) : base(level, skillData, controller)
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
		rebondPercentage = param[0];
		duration = param[1];
	}

	public override void StartSkill()
	{
		status = controller.GetComponent<CharacterStatus>();
		status.PlayCharSoundFX(status.adiSkills[1]);
		
		AnimationState anim = controller.animation["skill_5002"];
		anim.layer = 8;
		anim.time = 0;
		controller.animation.Blend("skill_5002",1f,0.1f);
		controller.rigidbody.isKinematic = true;
		controller.GetComponent<PlayerMovementMoter>().IsActive = false;
		
		controller.StartCoroutine(WaitForAnimEnd());
		
		reboundBuff = status.buffManager.AddBuff(PlayerBuff.DmgRebound);
        reboundBuff.SetFloat("ReboundPercentage", rebondPercentage);
		reboundBuff.duration = duration;
		reboundBuff.auto = false;
		
		timeLeft = duration;

        shieldFX = Object.Instantiate(Resources.Load("Skill/SkillFX_5002")) as GameObject;
		// Parented to the caster so the shield follows it, 0.04 above its origin.
		shieldFX.transform.parent = controller.transform;
		shieldFX.transform.localPosition = new Vector3(0,0.04f,0);
		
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
				// Keeps the buff's remaining time equal to the skill's countdown.
				reboundBuff.duration = timeLeft;
			}
			else
				EndSkill();
		}
	}

	public override void EndSkill()
	{
		status.buffManager.RemoveBuff(PlayerBuff.DmgRebound);
        Object.Destroy(shieldFX);
		active = false;
	}
	
	IEnumerator WaitForAnimEnd()
	{
        yield return new WaitForSeconds(controller.animation["skill_5002"].length);

        // A caster that died during the animation is left rooted.
        if (status.alive)
        {
			controller.rigidbody.isKinematic = false;
			controller.GetComponent<PlayerMovementMoter>().IsActive = true;
		}
		
		controller.OnEndSkillAnimation();
	}
}
