/*
 * Plays a skill animation, freezes movement, shows an effect and hides the guns, then heals
 * param[0] hit points capped at max hp. When the animation ends, WaitForAnimEnd calls EndSkill,
 * which restores the guns and movement, unlocks skill input and removes the effect.
 */
using UnityEngine;
using System.Collections;

public class MeikenSkill : SkillBase {
	private int healHp;
	private GameObject fx;
		
	public MeikenSkill(int level, SkillData skillData, SpecialSkillsController controller) : base(level, skillData, controller)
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
		healHp = (int)param[0];
	}
	
	public override void StartSkill()
	{
		AnimationState animState = controller.animation["skill_5015"];
		animState.layer = 8;
		animState.time = 0;
		controller.animation.Blend("skill_5015", 1f, .1f);
		controller.rigidbody.isKinematic = true;
		controller.GetComponent<PlayerMovementMoter>().IsActive = false;
		
		fx = Object.Instantiate(Resources.Load("Skill/SkillFX_5015")) as GameObject;
		fx.transform.parent = controller.transform;
		// The effect sits one unit above the player's origin.
		fx.transform.localPosition = new Vector3(0,1,0);
		
		controller.StartCoroutine(WaitForAnimEnd());
		
		foreach(Transform gunObj in controller.GetComponent<Weapon>().gunTransforms)
		{
				if(gunObj)
					foreach(Renderer r in gunObj.GetComponentsInChildren<Renderer>())
					{
						r.enabled = false;
					}
				
		}

		CharacterStatus status = controller.GetComponent<CharacterStatus>();
		status.PlayCharSoundFX(status.adiSkills[1]);
		// The clamp follows the raise: 95 of 100 hp with healHp 20 goes to 115 and is then set to
		// 100, firing the hp events twice.
		status.CurrentHp += healHp;
		if (status.CurrentHp > status.MaxHp)
			status.CurrentHp = status.MaxHp;	
		
		avaliable = false;
	}
	
	public override void UpdateSkill ()
	{
		base.UpdateSkill();					
	}
	
	public override void EndSkill ()
	{	
		foreach(Transform gunObj in controller.GetComponent<Weapon>().gunTransforms)
		{
			
				if(gunObj)
					foreach(Renderer r in gunObj.GetComponentsInChildren<Renderer>())
					{
						
						// Muzzle flashes stay hidden when the guns are shown again.
						if(r.name != "MuzzleFlash")
							r.enabled = true;
					}
				
		}
		
		// Physics and movement return only if the player is still alive.
		if(controller.GetComponent<CharacterStatus>().alive)
		{
			controller.rigidbody.isKinematic = false;
			controller.GetComponent<PlayerMovementMoter>().IsActive = true;
		}
		active = false;
		controller.OnEndSkillAnimation();
		
		if(fx)
		{
			Object.Destroy(fx);
		}
	}
	
	private IEnumerator WaitForAnimEnd()
	{
		yield return new WaitForSeconds(controller.animation["skill_5015"].length);
		EndSkill();
	}
}
