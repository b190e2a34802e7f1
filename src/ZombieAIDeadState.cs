/*
 * Normal death. On enable it freezes physics and movement, blends the death clip in from zero
 * weight, triggers the death drop and plays the die sound. Once the clip length has passed, Update
 * sinks the body at burySpeed per second. The state switches to UnderGround when the body falls
 * below y = -2.
 */
using UnityEngine;

public class ZombieAIDeadState : ZombieAIState
{
	public float burySpeed;
	
	private float timeStamp;
	
	void Awake()
	{
		Init(ZombieState.Dying);
	}
	
	void OnEnable()
	{
		SendMessage("OnStartDyingState", SendMessageOptions.DontRequireReceiver);
		
		rigidbody.isKinematic = true;
		
		collider.enabled = false;
		
		aiController.motionController.enabled = false;
		aiController.motionController.WalkSpeed = 0f;
		
		animation.Stop();
		// Starting at zero weight makes the following Blend fade in over 0.1 s.
		animation[aiController.deadAnim.name].weight = 0;
		animation.Blend(aiController.deadAnim.name, 1f, 0.1f);
		timeStamp = Time.time;
		
		Controller.OnDeadDrop();
		
		aiController.PlayZombieSound(aiController.dieSound);
	}
	
	void OnDisable()
	{
		animation.Blend(aiController.deadAnim.name, 0f);
	}
	
	protected override void OnStateDecision()
	{
		if(transform.position.y < -2.0f)
		{
			Controller.SetState(ZombieState.UnderGround);
		}
	}
	
	void Update()
	{
		OnStateDecision();
		
		if(Time.time - timeStamp > aiController.deadAnim.length)
			transform.position += -Vector3.up * Time.deltaTime * burySpeed;
	}
}
