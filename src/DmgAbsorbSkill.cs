/*
 * Plays a shield animation, locks movement for its length, and adds a ShieldBuff holding
 * absorbAmount for duration seconds. The skill ends when either the time runs out or the shield is
 * used up, both tracked through DurationPercentage.
 */
using UnityEngine;
using System.Collections;

public class DmgAbsorbSkill : SkillBase {
	private float absorbAmount;
	private float duration;
	
	private CharacterStatus status;
	private float timeLeft;
	private GameObject fx;
	private BuffBase buff;
	
	public DmgAbsorbSkill(int level, SkillData skillData, SpecialSkillsController controller) : base(level, skillData, controller)
	{
	}
	
	public override float DurationPercentage
	{
		get
		{
			// Progress is the larger consumed fraction. For example, 4 of 10 seconds left and 60
			// of 100 shield left give 1 - min(0.4, 0.6) = 0.6. Without the buff it reads 1.
			if(status.buffManager.HasBuff(PlayerBuff.DmgAbsorb))
				return 1f - Mathf.Min(timeLeft / duration,
					((ShieldBuff)status.buffManager.GetBuffData(PlayerBuff.DmgAbsorb)).buffValue / absorbAmount);
			return 1;
		}
	}
	
	protected override void InitialParameters()
	{
		// param[0] is the shield amount and param[1] the duration in seconds.
		absorbAmount = param[0];
		duration = param[1];
	}
	
	public override void StartSkill()
	{
		status = controller.GetComponent<CharacterStatus>();
		status.PlayCharSoundFX(status.adiSkills[0]);
		
		// play animation
		AnimationState animState = controller.animation["skill_5012"];
		animState.layer = 8;
		animState.time = 0;
		controller.animation.Blend("skill_5012", 1f, .1f);
		controller.rigidbody.isKinematic = true;
		controller.GetComponent<PlayerMovementMoter>().IsActive = false;
		controller.StartCoroutine(WaitForAnimEnd());
		
		ShieldBuff buff = new ShieldBuff(status);
		buff.buffValue = absorbAmount;
		buff.duration = duration;
		status.buffManager.AddBuff(buff);
		
		timeLeft = duration;
		
		active = true;
		avaliable = false;
	}
	
	private IEnumerator WaitForAnimEnd()
	{
		yield return new WaitForSeconds(controller.animation["skill_5012"].length);
		// Movement is restored only if the player survived; skill input is unlocked either way.
		if(controller.GetComponent<CharacterStatus>().alive)
		{
			controller.rigidbody.isKinematic = false;
			controller.GetComponent<PlayerMovementMoter>().IsActive = true;
		}
		
		controller.OnEndSkillAnimation();
	}
	
	public override void UpdateSkill ()
	{
		base.UpdateSkill();
			
		if(active)
		{
			if(timeLeft > 0)
				timeLeft -= Time.deltaTime;
				
			// Ending removes the buff, so the shield does not outlast the skill.
			if(DurationPercentage >= 1)
				EndSkill();
		}
		
	}
	
	public override void EndSkill ()
	{
		status.buffManager.RemoveBuff(PlayerBuff.DmgAbsorb);
		active = false;
	}
}
