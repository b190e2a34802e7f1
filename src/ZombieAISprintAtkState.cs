/*
 * Charge attack. On enable it plays a prepare clip scaled to holdbackTime, freezes the body, and
 * sets sprintTime to the time needed to cover the current distance at sprintSpeed. The coroutine
 * then plays the attack clip and drives forward at sprintSpeed for sprintTime while hits are
 * allowed. It then stops and returns to Chasing. Update replaces the base logic and applies damage
 * once, when the target comes within 0.8 units during the sprint. LateUpdate pins the height to
 * the starting y.
 */
using UnityEngine;
using System.Collections;

public class ZombieAISprintAtkState : ZombieAIBaseAtkState
{
	public float holdbackTime = 1f;
	public float sprintSpeed = 14f;
	
	private float sprintTime;
	
	private bool hasApplyAttack;
	private bool canAttack;
	
	private float lastY;
	
	protected override void OnEnable()
	{
		base.OnEnable();
		
		animation["prepare"].time = 0;
		// A holdbackTime of 1 plays prepare at double speed; a longer hold slows it.
		animation["prepare"].speed = 2f/holdbackTime;
		animation.Blend("prepare", 1f, 0.1f);
		
		rigidbody.isKinematic = true;
		if(Controller.Target == null)
		{
			Controller.SetState(ZombieState.Wondering);
			return;
		}
		//check the distance to determine the sprint time
		float dist = (Controller.Target.targetTransform.position - transform.position).magnitude;
		// Example: 7 units at the default 14 gives 0.5 s of sprinting.
		sprintTime = dist/sprintSpeed;
		
		hasApplyAttack = false;
		canAttack = false;
		
		lastY = transform.position.y;
		
		StartCoroutine(SprintAttack());
	}
	
	/// <summary>
	/// This fully overrides the base Update, so no cooldown check or state decision runs while
	/// sprinting.
	/// </summary>
	protected override void Update()
	{
		if(Controller.Target != null && canAttack && !hasApplyAttack && Controller.Target.Distance < 0.8f)
		{
			Controller.Target.targetTransform.gameObject.SendMessage("ApplyDamage", new BuffDmgInfo(atkDmg, 0, gameObject), SendMessageOptions.DontRequireReceiver);
			hasApplyAttack = true;
		}
	}
	
	/// <summary>
	/// Runs after movement each frame, so the sprint never changes height.
	/// </summary>
	private void LateUpdate()
	{
		transform.position = new Vector3 (transform.position.x, lastY, transform.position.z);
	}
	
	IEnumerator SprintAttack()
	{
		yield return new WaitForSeconds(holdbackTime);
		
		if(!enabled)
			yield break;
		
		animation.CrossFade(aiController.attackAnim.name, 0.1f);
		
		aiController.PlayZombieSound(aiController.attackSound);
		
		yield return new WaitForSeconds(0.189f);
		
		if(!enabled)
			yield break;
		
		rigidbody.isKinematic = false;
		// The clip is slowed so that 0.3 s of it spans the whole sprint: with sprintTime 0.5 the
		// speed is 0.6.
		animation [aiController.attackAnim.name].speed = 0.3f/sprintTime;
		
		aiController.motionController.MoveDir = transform.forward;
		aiController.motionController.WalkSpeed = sprintSpeed;
		canAttack = true;
		
		yield return new WaitForSeconds(sprintTime);
		
		if(!enabled)
			yield break;
		
		aiController.motionController.WalkSpeed = 0f;
		animation [aiController.attackAnim.name].speed = 1f;
		canAttack = false;
		
		yield return new WaitForSeconds(0.2f);
		
		if(!enabled)
			yield break;
		
		rigidbody.isKinematic = false;
		Controller.SetState(ZombieState.Chasing);
	}
}
