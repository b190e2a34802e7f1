/*
 * Drives a player rigidbody from a move direction and a facing direction that other components
 * set. Update turns the transform toward the facing, or toward the move direction when no facing
 * is set, easing in each frame and snapping when close. FixedUpdate pushes the rigidbody's
 * velocity toward moveDir times walk speed. IsActive false stops only that force, not turning.
 */
using UnityEngine;

[RequireComponent (typeof (Rigidbody))]
public class PlayerMovementMoter : MonoBehaviour {
	
	public float       walkSpeed           = 4.0f;  /// Walk speed
	public float       moveDamp            = 50.0f; /// How long does it take to accelerate to 100%
	public float       turnDamp            = 10.0f; /// How long does it take to rotate to desired direction
	public float       minTurnAngle        = 180f;  /// Min angle at which CC turn back direction instantly
    
	public AnimationClip walkAnim;
	public float walkAnimAdaptSpeed;
	public AnimationClip runAnim;
	public float runAnimAdaptSpeed;
	
    private bool turning = false;
    private Vector3 moveDir      = Vector3.zero;
    private Vector3 faceDir    = Vector3.zero;
	private Vector3 lastFaceDir = Vector3.zero;
    private bool isActive = true;
	
	[HideInInspector] public bool bLocal = false;
	
	public Vector3 MoveDir {
		get {
			return moveDir;
		}
		set {
			moveDir = value.normalized;
		}
	}

	public Vector3 FaceDir {
		get {
			return faceDir;
		}
		set {
            // Zero is kept as the "no facing" signal, which makes Update fall back to the move
            // direction.
            if(value == Vector3.zero) {
                faceDir = value;
            } else {
                faceDir = value.normalized;
            }
		}
	}
	
	public bool IsActive {
		get {
			return isActive;
		}
		set {
			isActive = value;
		}
	}
	
	public float WalkSpeed{
		get {
			return walkSpeed;
		}
		set {
            // Clip speeds scale with walk speed: walkSpeed 2.4 with walkAnimAdaptSpeed 4 plays the
            // walk clip at 0.6x.
            if (value != walkSpeed) {
                walkSpeed = value;
                if(walkAnim)
                    animation[walkAnim.name].speed = walkSpeed / walkAnimAdaptSpeed;
                if(runAnim)
                    animation[runAnim.name].speed = walkSpeed / runAnimAdaptSpeed; 
            }
		}
	}

    void Update()
    {
        Vector3 actualFaceDir = faceDir;
        if(faceDir == Vector3.zero && moveDir != Vector3.zero)
            actualFaceDir = moveDir;
        // start turning
        if(actualFaceDir != lastFaceDir && actualFaceDir != Vector3.zero)
        {
            turning = true;
            lastFaceDir = actualFaceDir;
        }
        
        if(turning == true)
        {
            float deltaAngle = AngleAroundYAxis(transform.forward, lastFaceDir);
            // The step is proportional to the remaining angle: 90 degrees with deltaTime 0.02 and
            // turnDamp 10 rotates 18 degrees this frame, so the turn slows as it closes.
            float turnAngle = deltaAngle * Time.deltaTime * this.turnDamp;
            
            float absAngle = Mathf.Abs(deltaAngle);
            // Snaps under 1 degree; Vector3.Angle never exceeds 180, so with minTurnAngle at 180
            // the second test is never true.
            if(absAngle < 1f || absAngle > minTurnAngle)
            {
                transform.rotation = Quaternion.LookRotation(lastFaceDir);
                turning = false;
            }
            else
            {
                transform.Rotate(Vector3.up, turnAngle);
            }
        }
    }
    
	void FixedUpdate () {
		if(IsActive == false)       return;

		// calculate how fast we should be moving
		Vector3 targetVelocity = moveDir * WalkSpeed;
			
		// apply a force that attempts to reach our target velocity
		Vector3 velocity = targetVelocity - rigidbody.velocity;
        // With gravity on, vertical speed is left to gravity and only the horizontal error is
        // corrected.
        if(rigidbody.useGravity)
            velocity.y = 0;
		// Acceleration is the velocity error times moveDamp: from rest toward 4 units/s with
		// moveDamp 50 it applies 200 units/s² for that step.
		rigidbody.AddForce(velocity * moveDamp, ForceMode.Acceleration);
	}
	
    private static float AngleAroundYAxis (Vector3 dirA, Vector3 dirB) 
	{
		dirA.y = 0;
		dirB.y = 0;

		float angle = Vector3.Angle(dirA, dirB);

		// The sign is the y component of dirA × dirB: from forward (0,0,1) to right (1,0,0) it is
		// positive, giving +90, which Rotate around up turns rightward.
		return (dirA.z * dirB.x - dirA.x * dirB.z) > 0 ? angle : -angle;
	}
}
