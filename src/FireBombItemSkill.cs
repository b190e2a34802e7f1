/*
 * Throws a fire bomb. StartSkill plays the grenade animation, hides the held guns and roots the
 * caster. WaitForThrowAnimation then spawns the bomb 0.2 s in and calls EndSkill 0.3 s later.
 * EndSkill shows the guns again except MuzzleFlash renderers, unroots a living caster, reports the
 * animation end and makes the item available, so it can be used again 0.5 s after the throw.
 */
using UnityEngine;
using System.Collections;

public class FireBombItemSkill : ItemSkillBase
{   
	private GameObject fireBombPrefab;
	private float timeLeft;
	
    public FireBombItemSkill(ItemData itemData, SpecialSkillsController controller)	: base(itemData, controller)
	{
	}

	protected override void InitialParameters()
	{
		// Loaded once here; every throw instantiates a copy.
		fireBombPrefab = Resources.Load("Item/FireBomb") as GameObject;
	}

	public override void StartSkill ()
	{
		base.StartSkill();
		
		AnimationState anim = controller.animation["grenade"];
		anim.layer = 8;
		anim.time = 0;
		controller.animation.Blend("grenade", 1f, 0.1f);
		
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
		
		controller.rigidbody.isKinematic = true;
		controller.GetComponent<PlayerMovementMoter>().IsActive = false;
		
		avaliable = false;
		
		controller.StartCoroutine(WaitForThrowAnimation());
	}

	public override void EndSkill ()
	{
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
		
		if (controller.GetComponent<CharacterStatus>().alive)
        {
			controller.rigidbody.isKinematic = false;
			controller.GetComponent<PlayerMovementMoter>().IsActive = true;
		}
		
		controller.OnEndSkillAnimation();
		
		avaliable = true;
	}
	
	IEnumerator WaitForThrowAnimation()
	{
		yield return new WaitForSeconds(0.2f);
		
		GameObject mine = Object.Instantiate(fireBombPrefab) as GameObject;
		// Spawned 1.6 up and 0.2 ahead of the caster in its local space.
		mine.transform.position = controller.transform.TransformPoint(new Vector3(0f, 1.6f, 0.2f));
		// An instant forward impulse of 5 along the caster's facing.
		mine.rigidbody.AddForce(controller.transform.TransformDirection(0,0,5f), ForceMode.Impulse);
		mine.GetComponent<FireBomb>().applier = controller.gameObject;
		// Damage is 1.5 times the caster's DPS at the moment of the throw.
		mine.GetComponent<FireBomb>().dmg = controller.GetComponent<CharacterStatus>().DPS * 1.5f;
		
		yield return new WaitForSeconds(0.3f);
		
		EndSkill();
	}
}
