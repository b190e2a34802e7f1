/*
 * Base enemy controller holding the current target and a wander-direction generator. Subclasses
 * override the empty damage, state and network hooks.
 */
using UnityEngine;

public class EnemyController : MonoBehaviour
{
    protected AvaliableTarget target;
    private const float wanderDistance = 120;
    private const float wanderRadium = 5;
    private Vector2 wanderTarget = new Vector2(1, 0);

    public AvaliableTarget Target
    {
        get
        {
            // A target whose transform was destroyed is dropped on read, so callers get null
            // instead of a dead reference.
            if (target != null && target.targetTransform == null)
            {
                target = null;
            }
            return target;
        }
        set
        {
            target = value;
        }
    }

    protected void UpdateTarget()
    {
        if (Target != null)
        {
            Target.UpdateValue();
        }
    }

    public virtual void ApplyDamage(BulletInfo bullet) { }
    public virtual void ApplyDamage(BuffDmgInfo dmgInfo) { }
    public virtual void OnDeadDrop() { }
    public virtual void SetState(ZombieState state) { }
    public virtual void AddBuff(ZombieBuff buffType, float buffValue) { }
    public virtual void SetWonderDir() { }

    public virtual void OnNetBulletHurt(float dmg, int effect, Vector3 dir, GameObject applier) { }
    public virtual void OnNetBuffHurt(float dmg, int buff, int duration, GameObject applier) { }
    public virtual void OnNetSetState(ZombieState state) { }
    public virtual void OnNetSetTarget(bool isDecoy, GameObject target) { }
    public virtual void OnNetAddBuff(ZombieBuff buffType, float buffValue) { }
    public virtual void OnNetSetWondeDir(Vector3 faceDir) { }


    /// <summary>
    /// Wander steering: the persistent point is jittered, kept on a circle of radius 5 and pushed
    /// 120 units ahead, so successive directions drift gradually instead of jumping.
    /// </summary>
    public Vector3 RandomFaceDir()
    {
        wanderTarget += Random.insideUnitCircle;
        wanderTarget.Normalize();
        wanderTarget = wanderTarget.normalized * wanderRadium;
        var localTarget = wanderTarget + new Vector2(wanderDistance, 0);
        // The 2D x becomes local forward (z) and y becomes local right (x). For example, a point
        // (0, 5) gives local (5, 0, 120), a mostly forward world direction of length about 120.
        var direction = transform.TransformDirection(localTarget.y, 0, localTarget.x);
        return direction;
    }
}
