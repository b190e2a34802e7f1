/*
 * Makes the caster charge forward. StartSkill saves the walk speed and rigidbody mass, sets them
 * to 20 and 2000, hides the guns, plays the charge animation and attaches an effect. Each
 * UpdateSkill reapplies the speed and, with no movement input, drives the motor along the caster's
 * facing until rushTime runs out. EndSkill stops movement, restores the saved speed and mass,
 * fades out the animation, shows the guns and reports the animation end.
 */
using UnityEngine;

public class RushSkill : SkillBase
{
	
	private float rushTime;
	private float rushSpeed = 20f;
	
	private GameObject skillFx;
	
	private PlayerMovementMoter moter;
	private float originSpeed;
	private float originMass;
	
	private float timeLeft;
	
	public RushSkill(int level, SkillData skillData, SpecialSkillsController controller) : base(level, skillData, controller)
	{
	}

	public override float DurationPercentage
	{
		get
		{   
			return 1 - timeLeft/rushTime;
		}
	}
	
	protected override void InitialParameters ()
	{
		// Divided by 20, rushSpeed's value, so that rushTime times rushSpeed equals param[0];
		// param[0] = 10 gives 0.5 s.
		rushTime = param[0] / 20;
	}

	public override void StartSkill()
	{
		CharacterStatus status = controller.GetComponent<CharacterStatus>();
		status.PlayCharSoundFX(status.adiSkills[0]);
		
		skillFx = Object.Instantiate(Resources.Load("Skill/SkillFX_5001")) as GameObject;
		skillFx.transform.parent = controller.transform;
		skillFx.transform.localPosition = new Vector3(0,1f,1f);
		skillFx.transform.localRotation = Quaternion.identity;
		
		moter = controller.GetComponent<PlayerMovementMoter>();
		
		AnimationState anim = controller.animation["charge"];
		anim.layer = 8;
		anim.time = 0f;
		controller.animation.Blend("charge", 1f, 0.1f);
		
		foreach(Transform gunTransform in controller.GetComponent<Weapon>().gunTransforms)
		{
			if (gunTransform)
			{
				foreach(Renderer renderer in gunTransform.GetComponentsInChildren<Renderer>())
				{
					renderer.enabled = false;
				}
			}
		}
		
		// Saved so EndSkill can put the original speed and mass back.
		originSpeed = moter.WalkSpeed;
		moter.WalkSpeed = rushSpeed;
		
		originMass = controller.rigidbody.mass;
		controller.rigidbody.mass = 2000;
		
		timeLeft = rushTime;
		
		active = true;
		avaliable = false;
	}

	public override void UpdateSkill ()
	{
		base.UpdateSkill();
		
		if (active)
		{
			if (timeLeft > 0)
			{
				moter.WalkSpeed = rushSpeed;
				// With no input direction (squared length below 0.01), the caster still rushes
				// straight ahead.
				if (moter.MoveDir.sqrMagnitude < 0.01f)
				{
					moter.MoveDir = controller.transform.forward.normalized;
				}
				timeLeft -= Time.deltaTime;
			}
			else
				EndSkill();
		}
	}
	
	public override void EndSkill()
	{
		// Zeroed so the forced forward direction does not continue after the rush.
		moter.MoveDir = Vector3.zero;
		
		moter.WalkSpeed = originSpeed;
        controller.rigidbody.mass = originMass;
		
		//anim
		controller.animation.Blend("charge", 0f, 0.1f);
		
		foreach(Transform gunTransform in controller.GetComponent<Weapon>().gunTransforms)
		{
			if (gunTransform)
			{
				foreach(Renderer renderer in gunTransform.GetComponentsInChildren<Renderer>())
				{
					if (renderer.name != "MuzzleFlash")
						renderer.enabled = true;
				}
			}
		}
		
		Object.Destroy(skillFx);
		
		active = false;
		
		controller.OnEndSkillAnimation();
	}
}
