/*
 * Raises the character's movement speed percentage by param[0] for param[1] seconds, shows a speed
 * buff and attaches a visual effect to the character. The skill_5007 animation reports its end to
 * the controller from its own coroutine, apart from the speed timer. UpdateSkill counts that timer
 * down, mirroring it into the buff, then EndSkill removes the buff, the bonus and the effect.
 */
using UnityEngine;
using System.Collections;

public class SpeedFastSkill : SkillBase {

	private float speedIncreasePer;
	private float duration;
	private CharacterStatus status;
	private BuffBase buff;
	private GameObject fx;
	private float timeLeft;
	
	public SpeedFastSkill(int level, SkillData skillData,SpecialSkillsController controller)
		:base(level, skillData, controller)
	{
		
	}

	
	public override float DurationPercentage 
	{
		get 
		{
			return 1 - timeLeft / duration;
		}
	}
	
	protected override void InitialParameters()
	{
		speedIncreasePer = param[0];
		duration = param[1];
	}
	
	public override void StartSkill()
	{
		status = controller.GetComponent<CharacterStatus>();
		status.PlayCharSoundFX(status.adiSkills[1]); //add sound fx
		// The buff's duration is overwritten every tick with timeLeft, so it shows the skill's
		// remaining time.
		buff = status.buffManager.AddBuff(PlayerBuff.SpeedFast);
		buff.duration = duration;

		AnimationState animState = controller.animation["skill_5007"];
		animState.layer = (int)AnimationLayer.Skill;
		animState.time = 0;
		controller.animation.Blend("skill_5007", 1, 0.1f);
		controller.StartCoroutine(WaitForAnimationEnd(animState.length));
		
		status.buffAttribute.mSpeedPer += speedIncreasePer;
		
		fx = GameObject.Instantiate(Resources.Load("Skill/SkillFX_5007")) as GameObject;
		// Parented at the character's origin so the effect follows it until EndSkill destroys it.
		fx.transform.parent = controller.transform;
		fx.transform.localPosition = Vector3.zero;
		
		active = true;
		avaliable = false;
		timeLeft = duration;
	}
	
    public override void UpdateSkill()
	{
		base.UpdateSkill();
		
		if(!active) return;
		
		if(timeLeft > 0.0f)
		{
			timeLeft -= Time.deltaTime;
			buff.duration = timeLeft;
		}
		else
		{
			EndSkill();
		}
	}
	
	public override void EndSkill()
	{		
		status.buffManager.RemoveBuff(PlayerBuff.SpeedFast);
		// Subtracts exactly what StartSkill added, so each start must be matched by one end.
		status.buffAttribute.mSpeedPer -= speedIncreasePer;

		active = false;
		GameObject.Destroy(fx);
	}
	
	IEnumerator WaitForAnimationEnd(float time)
	{
		yield return new WaitForSeconds(time);
		
		controller.OnEndSkillAnimation();
	}
}
