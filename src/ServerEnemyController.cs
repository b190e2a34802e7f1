/*
 * Drives a zombie in a networked game, where local decisions are sent as protocol messages and
 * their effects are applied when the matching OnNet callbacks arrive. Damage, state changes,
 * wander direction and chosen targets all go out through NetworkManager and come back in through
 * OnNetBulletHurt, OnNetBuffHurt, OnNetSetState, OnNetSetTarget and OnNetSetWondeDir. While the
 * zombie wanders, a coroutine re-evaluates targets and a repeating call sends its position every
 * five seconds. The startInvoke flag keeps those loops from being started twice or stopped when
 * not running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ServerEnemyController : EnemyController
{
    EnemyStatus status;
    ZombieAIStateController aiController;

    DropItem dropScript;

    // 防止重复执行
    bool startInvoke = false;

    ZombieNetworkView netView;
    float lastTime = 0f;
    /// <summary>
    /// Last target reported over the network. It is compared against each new pick so a message
    /// goes out only when the choice changes.
    /// </summary>
    AvaliableTarget lastDeterminatedTarget;

    List<AvaliableTarget> targetList;

#region private properties

    ZombieNetworkView NetView
    {
        get
        {
            if (!netView)
            {
                netView = GetComponent<ZombieNetworkView>();
            }
            return netView;
        }
    }
#endregion
#region unity methods
    void Awake()
    {
        status = GetComponent<EnemyStatus>();
        aiController = GetComponent<ZombieAIStateController>();
        dropScript = GetComponent<DropItem>();
        dropScript.dropMethod = new ServerDropItemImp(dropScript);
    }

    // Use this for initialization
    void Start()
    {

        dropScript.itemName = "Zombie" + status.data.MonsterID;
        dropScript.goldProb = status.data.DropOdds;
        dropScript.goldItemMutual = false;
        dropScript.ActualDropGold = status.DropGold;
    }

    /// <summary>
    /// Stops the target loop and every pending Invoke, including SyncTransform, when the object
    /// goes away.
    /// </summary>
    void OnDestroy()
    {
        Debug.Log("[ServerEnemyController] On Destroy");
        StopCoroutine("CheckTarget");
        CancelInvoke();
    }
#endregion
#region implements interface EnemyController
    /// <summary>
    /// Only sends the hit. Health changes happen in OnNetBulletHurt when the message comes back, so
    /// the shooter must carry a WNetworkViewBase for its view ID.
    /// </summary>
    public override void ApplyDamage(BulletInfo bullet)
    {
        // 部分计算在本地进行
        NetworkManager.Instance.SendProtocol(
                    new ZombieBulletHurt(NetView.ViewID,
                        0,
                        bullet.dmg,
                        bullet.effect,
                        CsUtil.ToWitVector3(bullet.direction),
                        bullet.shooter.GetComponent<WNetworkViewBase>().ViewID));
    }

    /// <summary>
    /// The duration is sent truncated to whole seconds, so a 0.5 second buff arrives as 0 and is
    /// applied as instant damage.
    /// </summary>
    public override void ApplyDamage(BuffDmgInfo dmgInfo)
    {
        Debug.Log("[ServerEnemyController] ApplyDamage " + dmgInfo.applier.name);
        NetworkManager.Instance.SendProtocol(
                    new ZombieBuffHurt(NetView.ViewID,
                        0,
                        dmgInfo.dmg,
                        dmgInfo.buff,
                        (int)dmgInfo.duration,
                        dmgInfo.applier.GetComponent<WNetworkViewBase>().ViewID));
    }

    public override void OnDeadDrop()
    {
        dropScript.OnDropItem();
    }

    // last State of this object.
    ZombieState lastSetState = ZombieState.UnderGround;

    /// <summary>
    /// Only a change from the last requested state is sent, so repeated calls with the same state
    /// produce no traffic. The local AI is parked in Idle until OnNetSetState applies the real
    /// state.
    /// </summary>
    public override void SetState(ZombieState state)
    {
        if (state != lastSetState)
        {
            aiController.SetState(ZombieState.Idle);
            NetworkManager.Instance.SendProtocol(
                new ZombieStateChange(NetView.ViewID,
                    0,
                    (int)state));
            lastSetState = state;
        }
    }

    /// <summary>
    /// The threshold is an integer from 2 to 4, rolled again on every call. If this is called
    /// often, a roll of 2 soon comes up once 2 seconds have passed, so the gap usually lands just
    /// over 2 seconds.
    /// </summary>
    public override void SetWonderDir()  //This function update wondering direction by every 3s
    {
        if (Time.time - this.lastTime > Random.Range(2, 5))
        {
            Vector3 faceDir = RandomFaceDir();
            // Only the horizontal x and z of the direction are sent. OnNetSetWondeDir applies the
            // received value.
            NetworkManager.Instance.SendProtocol(
                        new ZombieWonderDir(NetView.ViewID,
                            0,
                            new WitVector2(faceDir.x, faceDir.z)));
            this.lastTime = Time.time;
        }
    }

#endregion

#region private method
    /// <summary>
    /// check target periodically.
    /// </summary>
    /// <returns></returns>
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
            // With a target, its value is refreshed ten times at 0.1 second intervals (about one
            // second) before the next decision. Without one, the next decision waits 2 seconds.
            if (Target != null)
            {
                for (int i = 0; i < 10; i++)
                {
                    if (Target == null)
                    {
                        break;
                    }
                    Target.UpdateValue();
                    yield return new WaitForSeconds(0.1f);
                }
            }
            else
            {
                yield return new WaitForSeconds(1.0f * 2);
            }
        }
    }

    /// <summary>
    /// Decides the target and reports it. A decoy is reported as a decoy flag. Otherwise the best
    /// entry is reported by its view ID, and 0 stands for no target.
    /// </summary>
    void DetermineTarget()
    {
        GameObject decoyObj = GameObject.FindGameObjectWithTag("Decoy");
        if (decoyObj)
        {
            // Sent on every pass while a decoy exists, with no change check.
            NetworkManager.Instance.SendProtocol(
                new ZombieSetTarget(NetView.ViewID,
                    0,
                    0,
                    true));
            // A fresh object is stored, so it never equals a targetList entry and the next
            // non-decoy pick is always reported.
            lastDeterminatedTarget = new AvaliableTarget(decoyObj, transform);
            return;
        }
        AvaliableTarget newTarget = null;
        float hateValue = -100;
        float priority = 0;
        foreach (AvaliableTarget tg in targetList)
        {
            // Entries whose object is gone are skipped instead of updated.
            if (tg.IsNull)
            {
                continue;
            }
            tg.UpdateValue();
            //determine which target to be hated by this zombie
            if (tg.targetInfo.alive
                && tg.HateValue > hateValue
                && tg.targetInfo.priority >= priority)
            {
                newTarget = tg;
                hateValue = tg.HateValue;
                priority = tg.targetInfo.priority;
            }
        }
        //determine target changed.
        if (lastDeterminatedTarget != newTarget)
        {
            if (newTarget != null && newTarget.targetTransform)
            {
                NetworkManager.Instance.SendProtocol(
                    new ZombieSetTarget(NetView.ViewID,
                        0,
                        newTarget.targetTransform.GetComponent<WNetworkViewBase>().ViewID,
                        false));
            }
            else
            {
                NetworkManager.Instance.SendProtocol(
                    new ZombieSetTarget(NetView.ViewID,
                        0,
                        0,
                        false));
            }
            lastDeterminatedTarget = newTarget;
        }
    }
#endregion

#region implements interface ZombieController
    /// <summary>
    /// Applies a bullet hit received from the network. It ignores a dead zombie and awards
    /// experience to a Player applier on the killing hit.
    /// </summary>
    public override void OnNetBulletHurt(float dmg, int effect, Vector3 dir, GameObject applier)
    {
        float hurt = status.CalculateActualDamage(dmg);
        if (status.currentHealth <= 0)
        {
            return;
        }
        else
        {
            //call OnHurt event.
            status.InvokeOnHurtEvent();

            if (status.ApplyBulletDamage(hurt, dir))
            {
                //extra score  for killing this zombie.
                if (applier != null && applier.tag == "Player")
                {
                    applier.GetComponent<PlayerController>().OnKilledEnemy(status.Exp);
                }
                status.StartDying(true);
            }
        }
    }

    public override void OnNetBuffHurt(float dmg, int buff, int duration, GameObject applier)
    {
        // Same split as the offline controller: a positive duration starts fifth-damage ticks, and
        // zero applies the damage at once.
        if (duration > 0)
        {
            StartCoroutine(ApplyContinueDamage(
                new BuffDmgInfo(dmg * 0.2f,
                    3,
                    applier,
                    DamageType.Other,
                    0),
                duration));
        }
        else
        {
            float hurt = status.CalculateActualDamage(dmg);
            if (status.currentHealth <= 0)
            {
                return;
            }
            else
            {
                //call OnHurt event.
                status.InvokeOnHurtEvent();

                if (status.ApplyBuffDamage(hurt, buff))
                {
                    //extra score  for killing this zombie.
                    if (applier != null && applier.tag == "Player")
                    {
                        applier.GetComponent<PlayerController>().OnKilledEnemy(status.Exp);
                    }
                    status.StartDying(true);
                }
            }
        }
    }

    IEnumerator ApplyContinueDamage(BuffDmgInfo dmgInfo, float duration)
    {
        while (duration > 0)
        {
            yield return new WaitForSeconds(0.2f);
            // The tick info was built with duration 0, so each call takes OnNetBuffHurt's
            // immediate branch and never starts a new run.
            OnNetBuffHurt(dmgInfo.dmg, dmgInfo.buff, (int)dmgInfo.duration, dmgInfo.applier);
            duration -= 0.2f;
        }
    }



    /// <summary>
    /// Applies a state confirmed by the network. Wondering starts target search, transform sync and
    /// UpdateTarget once; Dying or DieBlasting stops them once.
    /// </summary>
    public override void OnNetSetState(ZombieState state)
    {
        if (state == ZombieState.Wondering)
        {
            if (!startInvoke)
            {
                StartCoroutine("CheckTarget");

                InvokeRepeating("UpdateTarget", 0.1f, 0.1f);

                // Position sync begins 1 second after wandering starts and repeats every 5
                // seconds.
                InvokeRepeating("SyncTransform", 1f, 5f);
                startInvoke = true;
            }
        }
        else if (state == ZombieState.Dying || state == ZombieState.DieBlasting)
        {
            if (startInvoke)
            {
                StopCoroutine("CheckTarget");

                CancelInvoke("UpdateTarget");

                CancelInvoke("SyncTransform");
                startInvoke = false;
            }
        }
        // Once the AI is dying, later states are ignored so death cannot be interrupted.
        if (aiController.CurrentState != ZombieState.Dying
            && aiController.CurrentState != ZombieState.DieBlasting)
            aiController.SetState(state);
    }

    /// <summary>
    /// A decoy is resolved to the local object tagged Decoy. If none exists, the current target is
    /// left as it was. A null target clears it.
    /// </summary>
    public override void OnNetSetTarget(bool isDecoy, GameObject target)
    {
        if (isDecoy)
        {
            GameObject decoyObj = GameObject.FindGameObjectWithTag("Decoy");
            if (decoyObj)
            {
                this.target = new AvaliableTarget(decoyObj, transform);
            }
            return;
        }
        if (target)
        {
            this.target = new AvaliableTarget(target, transform);
        }
        else
        {
            this.target = null;
        }
    }

    public override void OnNetSetWondeDir(Vector3 faceDir)
    {
        aiController.motionController.FaceDir = faceDir;
    }

    #endregion

    /// <summary>
    /// Sends x and z of the position and the y rotation, matching the xz_rotationY axis flag. It
    /// does nothing once the zombie is dead.
    /// </summary>
    void SyncTransform()
    {
        if (this.status.alive == false)
            return;

        NetworkManager.Instance.SendProtocol(
            new ZombieTransformSync(NetView.ViewID,
                (byte)WNetworkViewBase.Axis.xz_rotationY,
                CsUtil.ToWitVector3(this.transform.position),
                transform.eulerAngles.y));
    }
}
