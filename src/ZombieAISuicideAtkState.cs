/*
 * Suicide attack state: on entry the zombie runs toward its target at double speed while flashing
 * between red and normal materials. It explodes when within 1.4 units of the target or when
 * maxTime runs out. Boom spawns an explosion effect with an ExplosionDmg component and then starts
 * dying. Dying switches state and disables this script, so Update stops.
 */
using UnityEngine;
using System.Collections;

public class ZombieAISuicideAtkState : ZombieAIBaseAtkState
{
    public float maxTime = 5f;
    public GameObject explosionEffect;
    public LayerMask dmgLayer;

    public Material redMaterial;
    private Material normalMaterial;

    private bool isRed;

    protected override void Awake()
    {
        base.Awake();
        // Saves the original shared material so flashing and OnDisable can restore it.
        this.normalMaterial = GetComponentInChildren <SkinnedMeshRenderer>().sharedMaterial;
    }

    protected override void OnEnable()
    {
        aiController.PlayZombieSound(aiController.attackSound);
        var monsterStatus = GetComponent<EnemyStatus>();
        AtkRange = monsterStatus.data.AtkRange;
        AtkDmg = monsterStatus.AtkDmg;
        // Runs at twice the monster's base move speed.
        monsterStatus.TargetSpeed = monsterStatus.data.MSpeed * 2;
        animation.Blend(aiController.runAnim.name, 1, 0.1f);
        timeCounter = maxTime;
        isRed = true;
        StartCoroutine(ChangeColor());
    }

    protected override void OnDisable()
    {
        animation.Blend(aiController.runAnim.name, 0, 0.1f);
        GetComponentInChildren<SkinnedMeshRenderer>().sharedMaterial = normalMaterial;
    }

    protected override void OnStateDecision()
    {
        if (Controller.Target == null)
        {
            Controller.SetState(ZombieState.Wondering);
        }
    }

    protected override void Update()
    {
        timeCounter -= Time.deltaTime;
        OnStateDecision();
        if (Controller.Target != null)
        {
            aiController.motionController.FaceDir = Controller.Target.toDir;
            aiController.motionController.MoveDir = transform.forward;
            // Distance is the edge distance from AvaliableTarget, so the 1.4 is measured from the
            // target's radius.
            if (Controller.Target.Distance < 1.4f)
            {
                Boom();
                return;
            }
        }
        if (timeCounter <= 0)
        {
            Boom();
        }
    }

    private void Boom()
    {
        var explosion = Instantiate(explosionEffect) as GameObject;
        explosion.transform.position = transform.position + new Vector3(0, 1.5f, 0);
        ExplosionDmg explosionDmg = explosion.AddComponent<ExplosionDmg>();
        if (Controller.Target != null && !Controller.Target.IsNull && Controller.Target.targetTransform)
        {
            // With a live target the explosion damage info names it; otherwise the zombie itself
            // is used.
            explosionDmg.dmgInfo = new BuffDmgInfo(atkDmg, 1, Controller.Target.targetTransform.gameObject, DamageType.Other, 0f);
        }
        else
        {
            explosionDmg.dmgInfo = new BuffDmgInfo(atkDmg, 1, gameObject, DamageType.Other, 0f);
        }
        explosionDmg.playerDmgInfo = new BuffDmgInfo(atkDmg, 1, gameObject, DamageType.Other, 0f);
        explosionDmg.dmgObjectLayer = dmgLayer;
        var status = GetComponent<EnemyStatus>();
        status.StartDying();
        // Counts the kill with the zombie's point value.
        Counter.OnKillMonster(status.data.MonsterID, DamageType.Other, status.Point);
    }

    private IEnumerator ChangeColor()
    {
        while (enabled)
        {
            GetComponentInChildren<SkinnedMeshRenderer>().sharedMaterial = isRed ? redMaterial : normalMaterial;
            isRed = !isRed;
            // The flash interval shrinks as time runs out: a tenth of the remaining time, clamped
            // to 0.1..0.4. For example, 5 s left gives 0.4, 2 s gives 0.2, and under 1 s gives
            // 0.1.
            yield return new WaitForSeconds(Mathf.Clamp(timeCounter * 0.1f , 0.1f , 0.4f));
        }
    }
}
