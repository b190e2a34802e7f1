/*
 * Hit reaction. It blends in the wound clip, stops walking, knocks the body backward with an
 * impulse scaled by its mass, and plays a sound. About 0.2 s before the wound clip ends, or once
 * the clip is no longer enabled, it returns to lastState, or to Idle if lastState is HitBack.
 */
using UnityEngine;

public class ZombieAIOnHitState : ZombieAIState
{
	public float force = 40f;
	[HideInInspector]
	public ZombieState lastState;
	
	private float timeStamp;
	
	void Awake()
	{
		Init(ZombieState.HitBack);
	}

	void OnEnable()
	{
		animation.Blend(aiController.woundAnim.name, 1f, 0.1f);
		
		aiController.motionController.WalkSpeed = 0f;
		
		rigidbody.AddForce(-transform.forward * force * rigidbody.mass, ForceMode.Impulse);
		
		
		//play wound sound here
		aiController.PlayZombieSound(aiController.dieSound);
		
		timeStamp = Time.time;
	}
	
	protected override void OnStateDecision()
	{
		if(Time.time - timeStamp > aiController.woundAnim.length - 0.2f || !animation[aiController.woundAnim.name].enabled)
		{
			if(lastState == ZombieState.HitBack)
				Controller.SetState(ZombieState.Idle);
			else
				Controller.SetState(lastState);
		}
	}
	
	void Update()
	{
		OnStateDecision();
	}
}
