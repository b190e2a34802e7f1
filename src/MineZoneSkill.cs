/*
 * Plays the skill_5006 animation and a sound, hides the gun and freezes the character, then a
 * coroutine drops a landmine after 0.264 seconds and calls EndSkill once the clip has finished.
 * EndSkill restores the gun and movement and reports the animation end to the controller. The
 * skill has no timer of its own, so DurationPercentage stays at 1.
 */
using UnityEngine;
using System.Collections;

public class MineZoneSkill : SkillBase
{
	private int dmg;
	private float radius;
	private GameObject minePrefab;
	
	public MineZoneSkill(int level, SkillData skillData,SpecialSkillsController controller)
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
		// param[0] is truncated to whole damage, e.g. 37.9 becomes 37; param[1] is the blast
		// radius.
		dmg = (int)param[0];
		radius = param[1];
		
		minePrefab = Resources.Load("Skill/Landmine") as GameObject;
	}
	
	public override void StartSkill()
	{
		CharacterStatus status = controller.GetComponent<CharacterStatus>();
		// Plays the second entry of the character's skill sound list.
		status.PlayCharSoundFX(status.adiSkills[1]); //add sound fx

		AnimationState animState = controller.animation["skill_5006"];
		animState.layer = (int)AnimationLayer.Skill;
		animState.time = 0;
		controller.animation.Blend("skill_5006", 1, 0.1f);
		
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
	}
	
    public override void UpdateSkill()
	{
		base.UpdateSkill();
	}
	
	public override void EndSkill()
	{
		foreach(Transform t in controller.GetComponent<Weapon>().gunTransforms)
		{
			if(t)
			{
				Renderer[] renderers = t.GetComponentsInChildren<Renderer>();
				foreach(Renderer r in renderers)
				{
					if(r.name != "MuzzleFlash")
						r.enabled = true;
				}
			}
		}
		
		// Movement comes back only if the character survived the throw.
		if(controller.GetComponent<CharacterStatus>().alive)
		{
			controller.rigidbody.isKinematic = false;
			controller.GetComponent<PlayerMovementMoter>().IsActive = true;
		}
		
		active = false;
		controller.OnEndSkillAnimation();
	}
	
	IEnumerator WaitForThrowAnimation()
	{
		yield return new WaitForSeconds(0.264f);
		
		GameObject mine = Object.Instantiate(minePrefab) as GameObject;
		// Local offset in the character's space: half a unit to its right, just above its origin
		// and 0.6 units ahead.
		mine.transform.position = controller.transform.TransformPoint(new Vector3(0.5f,0.1f,0.6f));
		mine.GetComponent<Landmine>().maxDmg = dmg;
		mine.GetComponent<Landmine>().radius = radius;
		mine.GetComponent<Landmine>().setter = controller.gameObject;
		
		// Subtracts the first wait, so EndSkill runs one clip length after the coroutine started.
		yield return new WaitForSeconds(controller.animation["skill_5006"].length - 0.264f);
		EndSkill();
	}
}
