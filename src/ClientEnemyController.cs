/*
 * Applies hits, buffs, AI states, targets and facing received over the network to a locally
 * simulated enemy. Damage goes through EnemyStatus and state changes go through
 * ZombieAIStateController. Damage first passes CalculateActualDamage, then fires the hurt event
 * while health still holds the pre-hit value, then goes to ApplyBulletDamage or ApplyBuffDamage.
 * StartDying follows when either reports death.
 */
using UnityEngine;
using System.Collections;

public class ClientEnemyController : EnemyController
{
    private EnemyStatus status;
    private ZombieAIStateController aiController;

    private ZombieNetworkView netView;
    private ZombieNetworkView NetView
    {
        get {
            if (netView == null) {
                netView = GetComponent<ZombieNetworkView>();
            }
            return netView;
        }
    }

    void Awake()
    {
        status = GetComponent<EnemyStatus>();
        aiController = GetComponent<ZombieAIStateController>();
        var dropItem = GetComponent<DropItem>();
        dropItem.dropMethod = new DropItemMethodBase(dropItem);
    }

    public override void OnNetBulletHurt(float dmg, int effect, Vector3 dir, GameObject applier)
    {
        var actualDmg = status.CalculateActualDamage(dmg);
        // Hits are ignored once health is at or below zero, so a dead enemy is not hurt or killed
        // again.
        if (status.currentHealth > 0)
        {
            status.InvokeOnHurtEvent();
            if (status.ApplyBulletDamage(actualDmg, dir)) 
            {
                status.StartDying();
            }
        }
    }

    public override void OnNetBuffHurt(float dmg, int buff, int duration, GameObject applier)
    {
        if (duration > 0)
        {
            // A positive duration starts periodic damage at one fifth of dmg per tick instead of
            // an immediate hit.
            StartCoroutine(ApplyContinueDamage(new BuffDmgInfo(dmg * 0.2f, 3, applier, DamageType.Other, 0), duration));
        }
        else
        {
            var actualDmg = status.CalculateActualDamage(dmg);
            if (status.currentHealth > 0)
            {
                status.InvokeOnHurtEvent();
                if (status.ApplyBuffDamage(actualDmg, buff))
                {
                    status.StartDying();
                }
            }
        }
    }

    private IEnumerator ApplyContinueDamage(BuffDmgInfo dmgInfo, float duration)
    {
        // Ticks every 0.2 seconds, so a duration of 3 gives about 15 ticks. Each tick re-enters
        // OnNetBuffHurt with the stored damage info.
        while (duration > 0)
        {
            yield return new WaitForSeconds(0.2f);
            OnNetBuffHurt(dmgInfo.dmg, dmgInfo.buff, (int)dmgInfo.duration, dmgInfo.applier);
            duration -= 0.2f;
        }
    }

    public override void OnNetSetState(ZombieState state)
    {
        aiController.SetState(state);
    }

    public override void OnNetSetTarget(bool isDecoy, GameObject target)
    {
        if (isDecoy)
        {
            // A decoy found by its tag overrides the sent target. If no decoy exists, the current
            // target is kept.
            var decoy = GameObject.FindGameObjectWithTag("Decoy");
            if (decoy)
            {
                this.target = new AvaliableTarget(decoy, transform);
            }
        }
        else if (target)
        {
            this.target = new AvaliableTarget(target, transform);
        }
        else
        {
            // With no decoy flag and no target object, the enemy loses its target.
            this.target = null;
        }
    }

    public override void OnNetSetWondeDir(Vector3 faceDir)
    {
        aiController.motionController.FaceDir = faceDir;
    }
}
