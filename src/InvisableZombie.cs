/*
 * Keeps the zombie's skinned mesh hidden except while it attacks, while it dies, or while it lies
 * in front of the player. It also shows the health bar for about a second after damage. Damage
 * arrives through EnemyStatus's OnHurt event, and the state-named handlers are invoked by name.
 * The facing check runs once per second from the end of birth until dying.
 */
using UnityEngine;
using System.Collections;

public class InvisableZombie : MonoBehaviour {

    private bool showHealthBar;
    private float timeCounter;
    private EnemyStatus status;
    private ZombieAIStateController controller;
    private bool alive;
    private bool beLookedAt;

    void Start()
    {
        status = GetComponent<EnemyStatus>();
        controller = GetComponent<ZombieAIStateController>();
        status.OnHurt += OnDamaged;
    }

    void OnDestroy()
    {
        if (status)
        {
            status.OnHurt -= OnDamaged;
        }
    }

    void Update()
    {
        // One second after the last hurt the bar flag clears, and the bar is hidden unless the
        // zombie is attacking.
        if (Time.time - timeCounter > 1.0f)
        {
            showHealthBar = false;
            if (controller.CurrentState != ZombieState.Attacking)
            {
                status.ShowHealthBar = false;
            }
        }
        // Requests the bar again if it was released while still inside the one-second window.
        if (showHealthBar && !status.ShowHealthBar)
        {
            status.ShowHealthBar = true;
        }
    }

    void OnDamaged(GameObject self, float currentHp, float maxHp)
    {
        timeCounter = Time.time;
        showHealthBar = true;
        status.ShowHealthBar = true;
    }

    void OnEnterAttackState()
    {
        GetComponentInChildren<SkinnedMeshRenderer>().enabled = true;
        status.ShowHealthBar = true;
    }

    void OnEndAttackState()
    {
        // Stays visible after an attack when the player is looking toward it.
        if (!beLookedAt)
        {
            GetComponentInChildren<SkinnedMeshRenderer>().enabled = false;
        }
    }

    void OnStartBirthState()
    {
        alive = true;
        GetComponentInChildren<SkinnedMeshRenderer>().enabled = false;
    }

    void OnEndBirthState()
    {
        StartCoroutine(CheckPlayerDirection());
    }

    void OnStartDying()
    {
        alive = false;
        GetComponentInChildren<SkinnedMeshRenderer>().enabled = true;
    }

    IEnumerator CheckPlayerDirection()
    {
        while (alive)
        {
            var player = GameObject.FindGameObjectWithTag("Player");
            if (player)
            {
                Vector3 player2Zombie = transform.position - player.transform.position;
                player2Zombie.y = 0;
                // A dot product above 0.5 means the zombie lies within 60 degrees of the player's
                // forward direction, ignoring height.
                if (Vector3.Dot(player.transform.forward, player2Zombie.normalized) > .5f)
                {
                    beLookedAt = true;
                    GetComponentInChildren<SkinnedMeshRenderer>().enabled = true;
                }
                else
                {
                    // A zombie in the middle of an attack is not hidden even when out of view.
                    if (controller.CurrentState != ZombieState.Attacking)
                    {
                        GetComponentInChildren<SkinnedMeshRenderer>().enabled = false;
                    }
                    beLookedAt = false;
                }
            }
            yield return new WaitForSeconds(1);
        }
    }
}
