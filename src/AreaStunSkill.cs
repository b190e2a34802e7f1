/*
 * Plays a cast sound and animation and roots the caster, then a coroutine stuns every eligible
 * zombie within range and frees the caster afterwards. StartSkill sets active and avaliable and
 * starts StunZombies on the controller. After 0.25 s the coroutine places the effect, adds a
 * StunBuff to each zombie in range and calls EndSkill. After a further 0.55 s it unroots a living
 * caster, destroys the effect and reports the animation end. The skill has no running timer, so
 * DurationPercentage stays 1.
 */
using UnityEngine;
using System.Collections;

public class AreaStunSkill : SkillBase
{
	
	private GameObject fx;
    private float sqrStunRadius;
    private float stunTime;
	
    public AreaStunSkill(int level, SkillData skillData, SpecialSkillsController controller) : base(level, skillData, controller)
	{
	}

	public override float DurationPercentage
	{
		get
		{   
			return 1; 
		}
	}
	
	protected override void InitialParameters ()
	{
        // Squared so the range test can compare against sqrMagnitude without a square root;
        // param[0] = 5 gives 25.
        sqrStunRadius = param[0] * param[0];
        stunTime = param[1];
	}

	public override void StartSkill()
	{
		CharacterStatus status = controller.GetComponent<CharacterStatus>();
		status.PlayCharSoundFX(status.adiSkills[1]);
		
		AnimationState anim = controller.animation["skill_5005"];
		anim.layer = 8;
		anim.time = 0;
		controller.rigidbody.isKinematic = true;
		controller.GetComponent<PlayerMovementMoter>().IsActive = false;
		controller.animation.Blend("skill_5005",1f,0.1f);
		
		active = true;
		avaliable = false;
		
		fx = Object.Instantiate(Resources.Load("Skill/SkillFX_5003")) as GameObject;
		controller.StartCoroutine(StunZombies());
	}

	public override void UpdateSkill ()
	{
		base.UpdateSkill ();
	}

	public override void EndSkill()
	{
		active = false;
	}
	
	IEnumerator StunZombies()
	{
		// The stun lands 0.25 s after the cast, and the caster stays rooted until 0.8 s after the
		// start in total.
		yield return new WaitForSeconds(0.25f);
		
		fx.transform.position = controller.transform.position;
		
		GameObject[] zombies = GameObject.FindGameObjectsWithTag("Zombie");

        foreach(GameObject zombie in zombies)
		{
            ZombieState zState = zombie.GetComponent<ZombieAIStateController>().CurrentState;
            // Zombies under ground or already dying are skipped, so they get no stun buff.
            if (zState != ZombieState.UnderGround && zState != ZombieState.Dying && zState != ZombieState.DieBlasting)
			{
                // Strictly less than: a zombie exactly at the radius is not stunned.
                if ((zombie.transform.position - controller.transform.position).sqrMagnitude < sqrStunRadius)
				{
					StunBuff buff = new StunBuff(zombie.GetComponent<ZombieBuffManager>());
                    buff.buffValue = stunTime;
					zombie.GetComponent<ZombieBuffManager>().AddBuff(buff);
				}
			}
		}
		
		EndSkill();
		
		yield return new WaitForSeconds(0.55f);
		
		if (controller.GetComponent<CharacterStatus>().alive)
        {
			controller.rigidbody.isKinematic = false;
			controller.GetComponent<PlayerMovementMoter>().IsActive = true;
		}

        Object.Destroy(fx);
		controller.OnEndSkillAnimation();
	}
}
