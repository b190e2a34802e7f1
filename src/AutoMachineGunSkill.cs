/*
 * Places a timed automatic turret in front of the caster. StartSkill roots the caster, hides the
 * held guns, plays the animation and starts WaitForAnimEnd. That coroutine spawns the turret 0.8 s
 * in, then waits out the rest of the animation before showing the guns and restoring movement.
 * Separately, UpdateSkill counts timeLeft down from duration and calls EndSkill at zero, which
 * only clears active. The turret gets the same duration through DestroyInTime, along with the
 * cooldown, damage and the caster as its applier.
 */
using UnityEngine;
using System.Collections;

public class AutoMachineGunSkill : SkillBase 
{
	private float duration;
	private float cd;
	private float dmgPerBullet;
	
	private float timeLeft;
	
	public AutoMachineGunSkill(int level, SkillData skillData, SpecialSkillsController controller) : base(level, skillData, controller)
	{
	}

	public override float DurationPercentage
	{
		get
		{   
			// Fraction elapsed: duration 10 and timeLeft 4 give 0.6.
			return 1 - timeLeft/duration;
		}
	}
	
	protected override void InitialParameters ()
	{
		dmgPerBullet = param[0];
		cd = param[1];
		duration = param[2];
	}

	public override void StartSkill()
	{
		CharacterStatus status = controller.GetComponent<CharacterStatus>();
		status.PlayCharSoundFX(status.adiSkills[0]);
		
		AnimationState anim = controller.animation["skill_5020"];
		anim.layer = 8;
		anim.time = 0;
		controller.animation.Blend("skill_5020",1f,0.1f);
		controller.rigidbody.isKinematic = true;
		controller.GetComponent<PlayerMovementMoter>().IsActive = false;
		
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
		
		controller.StartCoroutine(WaitForAnimEnd());
		
		timeLeft = duration;
		
		active = true;
		avaliable = false;
	}

	public override void UpdateSkill ()
	{
		base.UpdateSkill ();
		
		if (active)
		{
			// EndSkill runs on the first frame timeLeft is at or below zero; clearing active stops
			// any further calls.
			if (timeLeft > 0)
			{
				timeLeft -= Time.deltaTime;
			}
			else
				EndSkill();
		}
	}

	public override void EndSkill()
	{
		active = false;
	}
	
	IEnumerator WaitForAnimEnd()
	{
		yield return new WaitForSeconds(0.8f);
		
		GameObject machineGun = Object.Instantiate(Resources.Load("Skill/AutoMachineGun")) as GameObject;
		// 0.3 to the right of the caster and 0.3 in front of it, in its local space, with its
		// facing copied on the next line.
		machineGun.transform.position = controller.transform.TransformPoint(new Vector3(0.3f,0f,0.3f));
		machineGun.transform.eulerAngles = controller.transform.eulerAngles;
		DestroyInTime autoDestroy = machineGun.AddComponent<DestroyInTime>();
		autoDestroy.timeLength = duration;
		machineGun.GetComponent<AutoMachineGun>().cdTime = cd;
		machineGun.GetComponent<AutoMachineGun>().dmgPerBullet = dmgPerBullet;
		machineGun.GetComponent<AutoMachineGun>().atkApplier = controller.gameObject;
		
		// Subtracting the 0.8 s already waited makes the total wait equal to the animation length.
		yield return new WaitForSeconds(controller.animation["skill_5020"].length - 0.8f);
		
		foreach(Transform gunTransform in controller.GetComponent<Weapon>().gunTransforms)
		{
			if (gunTransform)
			{
				foreach(Renderer renderer in gunTransform.GetComponentsInChildren<Renderer>())
				{
					// Renderers named MuzzleFlash are left off while all others are shown again.
					if (renderer.name != "MuzzleFlash")
						renderer.enabled = true;
				}
			}
		}
		
		if (controller.GetComponent<CharacterStatus>().alive)
        {
			controller.rigidbody.isKinematic = false;
			controller.GetComponent<PlayerMovementMoter>().IsActive = true;
		}
		
		controller.OnEndSkillAnimation();
	}
}
