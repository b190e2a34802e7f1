/*
 * Stands still with the idle animation and switches to Wondering after idleTime seconds, 1 by
 * default.
 */
using UnityEngine;

public class ZombieAIIdleState : ZombieAIState
{
	public float idleTime = 1f;
	private float timeCount;
	
	void Awake()
	{
		Init(ZombieState.Idle);
	}
	
	void OnEnable()
	{
		animation.CrossFade(aiController.idleAnim.name);
		aiController.motionController.WalkSpeed = 0f;
		
		timeCount = 0f;
	}
	void OnDisable()
	{
		animation.Blend(aiController.idleAnim.name, 0f);
	}
	protected override void OnStateDecision()
	{
		if(timeCount > idleTime)
			Controller.SetState(ZombieState.Wondering);
	}
	void Update()
	{
		// The decision is checked before the timer advances, so the switch lands one frame after
		// idleTime is exceeded.
		OnStateDecision();
		timeCount += Time.deltaTime;
	}
}
