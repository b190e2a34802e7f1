/*
 * Underground state: while enabled the zombie is invisible, non-colliding, kinematic and
 * motionless. Leaving the state restores rendering and collision, but the rigidbody stays frozen
 * in position and rotation and walk speed stays zero.
 */
using UnityEngine;

public class ZombieAIUnderGroundState : ZombieAIState
{
    void Awake()
    {
        Init(ZombieState.UnderGround);
    }

    void OnEnable()
    {
        rigidbody.isKinematic = true;
        collider.enabled = false;
        aiController.motionController.enabled = false;
        aiController.motionController.WalkSpeed = 0;
        foreach (var renderer in GetComponentsInChildren<SkinnedMeshRenderer>())
        {
            renderer.enabled = false;
        }
    }

    void OnDisable()
    {
        collider.enabled = true;
        rigidbody.isKinematic = false;
        rigidbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ;
        aiController.motionController.enabled = true;
        aiController.motionController.WalkSpeed = 0;
        foreach (var renderer in GetComponentsInChildren<SkinnedMeshRenderer>())
        {
            renderer.enabled = true;
        }
    }
}
