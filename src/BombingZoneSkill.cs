/*
 * Plays the skill_5010 animation, hides the gun and freezes the character, then after 0.83 seconds
 * spawns a bombing zone set up with this skill's duration and per-missile damage. A coroutine
 * started from StartSkill spawns the zone and later restores the gun and movement. Separately,
 * UpdateSkill counts timeLeft down from duration and clears active once it runs out. The two
 * timers are independent: the animation side ends through controller.OnEndSkillAnimation, the
 * timer side through EndSkill.
 */
using UnityEngine;
using System.Collections;

public class BombingZoneSkill : SkillBase
{
	private GameObject bombZonePrefab;
	
	private float timeLeft;
	private float dmgPerMissle;
	private float duration;
	
	public BombingZoneSkill(int level, SkillData skillData,SpecialSkillsController controller)
		:base(level, skillData, controller)
	{
	}
	
	public override float DurationPercentage 
	{
		get 
		{
			// Fraction of the duration used so far: with duration 8 and timeLeft 2 it returns
			// 0.75.
			return 1 - timeLeft / duration;
		}
	}
	
	public override void StartSkill()
	{
		AnimationState animState = controller.animation["skill_5010"];
		animState.layer = (int)AnimationLayer.Skill;
		animState.time = 0;
		controller.animation.Blend("skill_5010", 1, 0.1f);
		
		foreach(Transform t in controller.GetComponent<Weapon>().gunTransforms)
		{
			if(t)
			{
				Renderer[] renderers = t.GetComponentsInChildren<Renderer>();
				foreach(Renderer r in renderers)
				{
					r.enabled = false;
				}
			}
		}
		
		controller.rigidbody.isKinematic = true;
		controller.GetComponent<PlayerMovementMoter>().IsActive = false;
		
		controller.StartCoroutine(WaitForThrowAnimation());
	
		active = true;
		avaliable = false;
		timeLeft = duration;
	}
	
    public override void UpdateSkill()
	{
		base.UpdateSkill();
		
		if(!active) return;
		
		// Counts down only while active; the first tick after timeLeft reaches zero or below calls
		// EndSkill, which only clears active.
		if(timeLeft > 0.0f)
		{
			timeLeft -= Time.deltaTime;
		}
		else
		{
			EndSkill();
		}
	}
	
	public override void EndSkill()
	{
		active = false;
	}
	
	protected override void InitialParameters()
	{
		bombZonePrefab = Resources.Load("Skill/BombingZone") as GameObject;
		
		// As read here, param[0] is the zone's lifetime and param[1] the damage per missile.
		duration = param[0];
		dmgPerMissle = param[1];
	}
	
	IEnumerator WaitForThrowAnimation()
	{
		yield return new WaitForSeconds(0.83f);
		
		GameObject bombZone = Object.Instantiate(bombZonePrefab) as GameObject;
		// Subtracting the camera-rotated offset places the zone, relative to the character, 2.5
		// units to the camera's left, 5 units along its up axis and 5 units back along its forward
		// axis.
		bombZone.transform.position = controller.transform.position - Camera.mainCamera.transform.TransformDirection(new Vector3(2.5f, -5, 5));
		bombZone.GetComponent<BombingZone>().setter = controller.gameObject;
		bombZone.GetComponent<BombingZone>().duration = duration;
		bombZone.GetComponent<BombingZone>().dmgPerMissle = dmgPerMissle;
		bombZone.GetComponent<BombingZone>().areaSize = 5f;

		// The whole coroutine lasts the clip length plus 0.17 seconds: with a 2-second clip it
		// waits 1.34 more after the first 0.83.
		yield return new WaitForSeconds(controller.animation["skill_5010"].length - 0.66f);

		foreach(Transform t in controller.GetComponent<Weapon>().gunTransforms)
		{
			if(t)
			{
				Renderer[] renderers = t.GetComponentsInChildren<Renderer>();
				foreach(Renderer r in renderers)
				{
					// MuzzleFlash renderers stay hidden; StartSkill turned every gun renderer off.
					if(r.name != "MuzzleFlash")
						r.enabled = true;
				}
			}
		}
		
		// Movement is handed back only if the character is still alive, so a death during the
		// throw leaves the body frozen.
		if(controller.GetComponent<CharacterStatus>().alive)
		{
			controller.rigidbody.isKinematic = false;
			controller.GetComponent<PlayerMovementMoter>().IsActive = true;
		}
		
		controller.OnEndSkillAnimation();
	}
}
