/*
 * Drives the player's legacy Animation layers. Awake assigns each clip a layer, a weight and
 * mixing transforms. Control switches between an alive state machine and a die state through
 * OnStartDying and OnAlive. FixedUpdate derives speed and facing angle from position change.
 * LateUpdate updates the current state and, while the right joystick is active, twists the leg
 * bones so the lower body follows the movement direction.
 */
using UnityEngine;

public class PlayerAnimation : MonoBehaviour {
	
	public Transform rootBone;
	public Transform upperBodyBone;
	public Transform leftLegBone;
	public Transform rightLegBone;
	
	public AnimationClip idle;
	public AnimationClip shoot;
	public AnimationClip run;
	public AnimationClip rest;
	public AnimationClip reload;
    public AnimationClip dead;
    public AnimationClip rebirth;
	
	/// <summary>
	/// Move clips play on layer 1 on the legs only, and SyncLayer keeps their normalized times
	/// aligned.
	/// </summary>
	public MoveAnimation[] moveAnimations;
	
	
	[HideInInspector]
	public float speed;			//Actual character speed
	[HideInInspector]
	public float angle;			//Character facing angle relative to velocity direction
	[HideInInspector]
	public bool rightJoystickActive;
	[HideInInspector]
	public bool leftJoystickActive;

	private Vector3 lastPosition = Vector3.zero;
	private Vector3 velocity = Vector3.zero;
	private Vector3 localVelocity = Vector3.zero;
	private float lowerBodyDeltaAngle;
	private Vector3 lowerBodyForwardTarget = Vector3.forward;
	private Vector3 lowerBodyForward = Vector3.forward;
	
	private AliveAnimStateMachine aliveStateMachine;
	private DieAnimState dieState;
	private IState currentState;
	private CharacterStatus charState;
	
	public Weapon weapon
	{
		get { return GetComponent<Weapon>(); }
	}
	
	void Awake()
	{
		// initialize animation layer
		foreach(MoveAnimation moveAnimation in moveAnimations)
		{
			moveAnimation.Init();
			animation[moveAnimation.clip.name].layer = 1;
			animation[moveAnimation.clip.name].enabled = true;
			animation[moveAnimation.clip.name].AddMixingTransform(leftLegBone);
			animation[moveAnimation.clip.name].AddMixingTransform(rightLegBone);
		}
		animation.SyncLayer(1);
		
		// Higher layers take weight priority: idle 2, shoot 3, run and reload 4, rest 5, and dead
		// and rebirth 10 above all the others.
		animation[idle.name].layer = 2;
		animation[idle.name].enabled = true;
		animation[idle.name].weight = 1;
		
		animation[run.name].layer = 4;
		animation[run.name].enabled = true;
		animation[run.name].weight = 0;
		
		animation[shoot.name].layer = 3;
		animation[shoot.name].weight = 0;
		animation[shoot.name].speed = 1;
		animation[shoot.name].enabled = true;
		
		animation[reload.name].layer = 4;
		animation[reload.name].weight = 0;
		animation[reload.name].enabled = true;
		// Reload is limited to the upper body, so the legs keep their move animation.
		animation[reload.name].AddMixingTransform(upperBodyBone);
		
		animation[rest.name].layer = 5;
		animation[rest.name].wrapMode = WrapMode.Loop;
		animation[rest.name].enabled = false;
		animation[rest.name].weight = 0;
		
		animation[dead.name].layer = 10;
		animation[dead.name].enabled = false;
		animation[dead.name].weight = 0;
		animation[rebirth.name].layer = 10;
		animation[rebirth.name].enabled = false;
		animation[rebirth.name].weight = 0;
		
		aliveStateMachine = new AliveAnimStateMachine(this);
		dieState = new DieAnimState(this);
		charState = GetComponent<CharacterStatus>();
	}
	
	void Start()
	{
		lastPosition = transform.position;
	}
	
	void OnEnable()
	{
		if(aliveStateMachine != null)
		{
			currentState = aliveStateMachine;
			currentState.OnEnterState();
		}
	}
	
	void OnDisable()
	{
		// The flags are cleared so that re-enabling does not resume the leg twist from stale
		// input.
		rightJoystickActive = false;
		leftJoystickActive = false;
		if(currentState != null) currentState.OnExitState();
	}
	
	public void OnStartReload()
	{
		((ShootAnimState)aliveStateMachine.GetState(StateName.Shoot)).OnNeedReload();
	}
	
	public void OnStartDying()
	{
		// The current state is exited before the new one is entered. currentState is set in
		// OnEnable.
		currentState.OnExitState();
		currentState = dieState;
		currentState.OnEnterState();
	}
	
	public void OnAlive()
	{
		currentState.OnExitState();
		currentState = aliveStateMachine;
		currentState.OnEnterState();
		// Resetting lastPosition stops a resurrection relocation from producing a one-frame
		// velocity spike.
		lastPosition = transform.position;
	}
	
	void PlayFootStepSound()
	{
		if(animation[run.name].weight > 0.2f)
		{
			charState.PlayCharSoundFX(charState.adiRun);
		}
	}
	
	void FixedUpdate()
	{
		// we need world space velocity! 
		// rigid body will be not zero because turning and joystick collision
		velocity = (transform.position - lastPosition) / Time.deltaTime;
		localVelocity = transform.InverseTransformDirection(velocity);
		// Vertical motion is ignored for speed and angle.
		localVelocity.y = 0;
		speed = localVelocity.magnitude;
		
		angle = HorizontalAngle(localVelocity);
		
		// remember last position
		lastPosition = transform.position;
	}
	
	void LateUpdate()
	{
		currentState.StateUpdate();
		
		if(rightJoystickActive == false)
		    return;
		// Equals 1 at a speed of 0.5 or less and 0 at 2 or more. For example, a speed of 1.25
		// gives 0.5. Below 1 the player counts as moving.
		float shootParam = 1 - Mathf.InverseLerp(0.5f, 2, speed);
	    if(shootParam < 1) 
		{
 			Vector3 weightedMoveDir = Vector3.zero;
 			foreach(MoveAnimation moveAnim in moveAnimations)
 			{
				if(animation[moveAnim.clip.name].weight == 0) continue;
				// Only active move clips pointing along the current local velocity add to the
				// weighted direction.
				if(Vector3.Dot(moveAnim.velocity, localVelocity) <= 0) continue;
				weightedMoveDir += moveAnim.velocity * animation[moveAnim.clip.name].weight;
 			}
		
			float actualAngle = Mathf.DeltaAngle(HorizontalAngle(transform.rotation * weightedMoveDir), HorizontalAngle(velocity));
			// The leg twist eases toward the gap between the animated and actual move direction at
			// a rate of deltaTime * 10.
			lowerBodyDeltaAngle = Mathf.LerpAngle(lowerBodyDeltaAngle, actualAngle, Time.deltaTime * 10);
			lowerBodyForwardTarget = transform.forward;
			lowerBodyForward = Quaternion.Euler(0, lowerBodyDeltaAngle, 0) * lowerBodyForwardTarget;
		}
		
		else
		{
			// When standing, the lower body turns toward its target at 540 degrees per second.
			// Once the twist exceeds 60 degrees, the target snaps to the current facing.
			lowerBodyForward = Vector3.RotateTowards(lowerBodyForward, lowerBodyForwardTarget, Time.deltaTime * 360 * Mathf.Deg2Rad * 1.5f, 1);
			lowerBodyDeltaAngle = Mathf.DeltaAngle(HorizontalAngle(transform.forward), HorizontalAngle(lowerBodyForward));
		
 			if (Mathf.Abs(lowerBodyDeltaAngle) > 60f) lowerBodyForwardTarget = transform.forward;
		}
		
		// This runs in LateUpdate after animation sampling, so the twist is applied on top of this
		// frame's pose.
		Quaternion rotation = Quaternion.Euler(0, lowerBodyDeltaAngle, 0);
		leftLegBone.rotation = rotation * leftLegBone.rotation;
		rightLegBone.rotation = rotation * rightLegBone.rotation;
	}
	
	static public float HorizontalAngle(Vector3 direction)
	{
		// 0 degrees points along +z and 90 along +x. For example, (1, 0, 0) gives 90.
		return Mathf.Atan2(direction.x, direction.z) * Mathf.Rad2Deg;
	}
}
