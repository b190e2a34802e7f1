/*
 * Classifies the enemy's activity each frame by its flat distance to the object tagged Player.
 * Squared ranges are compared so no square root is needed.
 */
using UnityEngine;

[RequireComponent(typeof(ZombieAnimController))]
public class EnemyAI : MonoBehaviour {
    public Transform target;
    public float alertRange;
    public float attackRange;

    private float sqrAlertRange;
    private float sqrAttackRange;

    private ZombieAnimController animController;

    /// <summary>
    /// Stays UnderGround until Update has a target to measure against.
    /// </summary>
    private EnemyActiveState state = EnemyActiveState.UnderGround;

    public EnemyActiveState GetAction() {
        return state;
    }

    private float SqrDist() {
        return new Vector2(target.position.x - transform.position.x, target.position.z - transform.position.z).sqrMagnitude;
    }

    void Start() {
        target = GameObject.FindWithTag("Player").transform;
        sqrAttackRange = attackRange * attackRange;
        sqrAlertRange = alertRange * alertRange;
    }
    
    void Update() {
        
        if (target == null) {
            return;
        }

        float sqrDistToPlayer = SqrDist();
        if (sqrDistToPlayer > sqrAlertRange) {
            state = EnemyActiveState.Wondering;
        } else if (sqrDistToPlayer < sqrAttackRange) {
            state = EnemyActiveState.Attacking;
        } else {
            state = EnemyActiveState.Chasing;
        }
    }
}
