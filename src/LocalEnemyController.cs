/*
 * Drives one zombie when damage, targeting and drops are resolved on this machine. Bullet and buff
 * damage both apply health loss through EnemyStatus; the blow that kills credits the scorer and
 * starts the death sequence. Entering Wondering starts a once-per-second target search, which a
 * decoy overrides and which otherwise picks from buildings and players. Entering Dying or
 * DieBlasting stops that search. Awake must run before Start, because Start fills in drop settings
 * on the DropItem whose drop method Awake installed.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class LocalEnemyController : EnemyController
{
    EnemyStatus status;
    ZombieAIStateController aiController;
    
    DropItem dropScript; // dropItem script
    
    /// <summary>
    /// Last object that hurt this zombie. It gets the experience reward if it is tagged Player when
    /// the killing blow lands.
    /// </summary>
    GameObject lastHitter = null;

    /// <summary>
    /// Cached decoy. While its transform still exists it overrides every other target.
    /// </summary>
    AvaliableTarget decoyTarget = null;
    /// <summary>
    /// Snapshot of buildings and players taken when CheckTarget starts. Objects that appear later
    /// are not considered until the coroutine restarts.
    /// </summary>
    List<AvaliableTarget> targetList;
	
#region unity method
    void Awake()
    {
        status = GetComponent<EnemyStatus>();
        aiController = GetComponent<ZombieAIStateController>();
        dropScript = GetComponent<DropItem>();
        // Installed here rather than in Start so the drop method already exists when Start
        // configures the other drop fields.
        dropScript.dropMethod = new SingleDropItemImp(dropScript);
    }

    // Use this for initialization
    void Start()
    {
        // Item name is built from the monster ID, e.g. MonsterID 3 gives "Zombie3".
        dropScript.itemName = "Zombie" + status.data.MonsterID;
        dropScript.goldProb = status.data.DropOdds;
        dropScript.goldItemMutual = false;
        dropScript.ActualDropGold = status.DropGold;
    }
#endregion

#region implements interface ZombieController
    public override void ApplyDamage(BulletInfo bullet)
    {
        // Damage is converted before the health check, but nothing is applied to an already dead
        // zombie.
        float hurt = status.CalculateActualDamage(bullet.dmg);
        if (status.currentHealth <= 0)
        {
            return;
        }
        else
        {
            lastHitter = bullet.shooter;
            
            //call OnHurt event.
            status.InvokeOnHurtEvent();

            // A true result means this hit took the zombie's health to zero, so the kill is
            // counted and dying starts exactly once here.
            if (status.ApplyBulletDamage(hurt, bullet.direction))
            {
                Counter.OnKillMonster(status.data.MonsterID, DamageType.Weapon, status.Point);
                //extra score  for killing this zombie.
                if (lastHitter != null && lastHitter.tag == "Player")
                {
                    lastHitter.GetComponent<PlayerController>().OnKilledEnemy(status.Exp);
                }
                status.StartDying(true);
            }
        }
    }

    /// <summary>
    /// A positive duration turns the hit into a damage-over-time run; zero or less applies the
    /// damage at once.
    /// </summary>
    public override void ApplyDamage(BuffDmgInfo dmgInfo)
    {
        if (dmgInfo.duration > 0)
        {
            // Each tick deals a fifth of the damage with duration 0, so every tick takes the
            // immediate branch below instead of starting a new run. For example, dmg 50 gives 10
            // per tick.
            StartCoroutine(ApplyContinueDamage(
                new BuffDmgInfo(dmgInfo.dmg * 0.2f, 
                    3, 
                    dmgInfo.applier, 
                    dmgInfo.dmgType, 
                    0), 
                dmgInfo.duration));
        }
        else 
        {
	        float hurt = status.CalculateActualDamage(dmgInfo.dmg);
	        if (status.currentHealth <= 0)
	        {
	            return;
	        }
	        else
	        {
	            lastHitter = dmgInfo.applier;

	            //call OnHurt event.
	            status.InvokeOnHurtEvent();
	
	            // ApplyBuffDamage returns true only on the killing tick, which also reports the
	            // buff's own damage type to the kill counter.
	            if (status.ApplyBuffDamage(hurt, dmgInfo.buff))
	            {
                    Counter.OnKillMonster(status.data.MonsterID, dmgInfo.dmgType, status.Point);
	                //extra score  for killing this zombie.
	                if (lastHitter != null && lastHitter.tag == "Player")
	                {
	                    lastHitter.GetComponent<PlayerController>().OnKilledEnemy(status.Exp);
	                }
	                status.StartDying(true);
	            }
	        }
        }
    }

    /// <summary>
    /// Ticks every 0.2 seconds until the remaining duration is used up. A duration of 1 gives about
    /// five ticks, the exact count depending on float rounding of the repeated subtraction.
    /// </summary>
    IEnumerator ApplyContinueDamage(BuffDmgInfo dmgInfo, float duration)
    {
        while (duration > 0)
        {
            yield return new WaitForSeconds(0.2f);
            ApplyDamage(dmgInfo);
            duration -= 0.2f;
        }
    }
    public override void OnDeadDrop()
    {
        dropScript.OnDropItem();
    }

    /// <summary>
    /// The coroutine and the repeating call are started by name so they can be stopped by the same
    /// names when the zombie dies.
    /// </summary>
    public override void SetState(ZombieState state)
    {
        if (state == ZombieState.Wondering)
        {
            StartCoroutine("CheckTarget");
            
            //update target's value.
            InvokeRepeating("UpdateTarget", 0.1f, 0.1f);
        }
        else if (state == ZombieState.Dying || state == ZombieState.DieBlasting)
        {
            StopCoroutine("CheckTarget");
            CancelInvoke("UpdateTarget");
        }
        aiController.SetState(state);
    }
    
    public override void SetWonderDir()
    {
        // Direction comes from RandomFaceDir and is applied straight to the local motion
        // controller, with no network message.
        aiController.motionController.FaceDir = RandomFaceDir();
    }
#endregion

#region private method
    /// <summary>
    /// Rebuilds the target list, then re-decides the target every second for as long as the
    /// component is enabled.
    /// </summary>
    IEnumerator CheckTarget()
    {
        if (targetList == null)
        {
            targetList = new List<AvaliableTarget>();
        }
        else
        {
            targetList.Clear();
        }
        //find all target recording.
        GameObject[] targetBuildings = GameObject.FindGameObjectsWithTag("ZombieTarget");
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");

        foreach (GameObject building in targetBuildings)
        {
            targetList.Add(new AvaliableTarget(building, transform));
        }
        foreach (GameObject player in players)
        {
            targetList.Add(new AvaliableTarget(player, transform));
        }

        //finding target continuously
        for (; enabled; )
        {
            DetermineTarget();
            yield return new WaitForSeconds(1);
        }
    }

    /// <summary>
    /// A decoy always wins. Otherwise the best live target in targetList becomes Target, and Target
    /// stays null if none qualifies.
    /// </summary>
    void DetermineTarget()
    {
        //check if decoy target exists
        if (decoyTarget == null)
        {
            GameObject decoyObj = GameObject.FindGameObjectWithTag("Decoy");
            if (decoyObj)
            {
                decoyTarget = new AvaliableTarget(decoyObj, transform);
            }
        }
        if (decoyTarget != null)
        {
            // A destroyed decoy is dropped, and the normal search below runs in the same call.
            if (!decoyTarget.targetTransform)
            {
                decoyTarget = null;
            }
            else
            {
                Target = decoyTarget;
                return;
            }
        }
        // Cleared first so Target ends up null when no candidate is alive.
        Target = null;
        float hateValue = -100;
        float priority = 0;
        foreach (AvaliableTarget tg in targetList)
        {
            tg.UpdateValue();
            
            //determine which target to be hated by this zombie
            if (tg.targetInfo.alive
                && tg.HateValue > hateValue
                && tg.targetInfo.priority >= priority)
            {
                Target = tg;
                hateValue = tg.HateValue;
                priority = tg.targetInfo.priority;
            }
        }
    }
    
#endregion
		
}
