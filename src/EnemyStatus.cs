/*
 * Holds a zombie's health, level-scaled stats, movement speed and on-screen health bar and icon.
 * It turns damage into hit-back, chasing or dying states through its EnemyController. Damage takes
 * the path CalculateActualDamage, InvokeOnHurtEvent, then ApplyBulletDamage or ApplyBuffDamage,
 * then StartDying when those return true. OnAlive must run on each spawn to reset health and the
 * hit-back threshold. The health bar is borrowed from spawnManager, keyed by the head transform,
 * and handed back when hidden.
 */
using UnityEngine;
using System.Collections;

public class EnemyStatus : DamagableObject
{
    public event OnHurtEvent OnHurt;

    //public projerty
    public MonsterData data;
    public float explosionRate = 0.5f;

    [HideInInspector]
    public float currentHealth = 100;

    //血量条显示
    [HideInInspector]
    public ZombieSpawnManager spawnManager;

    //Unity3d
    private ZombieAIStateController aiController;

    //显示怪物指示
    public Texture2D instructFrame;

    private Transform headTransform;
    private HealthBar healthBar;

    /// <summary>
    /// Wave slowdown factor multiplied into targetSpeed to give the motor's WalkSpeed.
    /// </summary>
    private float speedPer = 1.0f; //波次时减速
    private bool showIcon;
    private bool showHealthBar;
    private float showHealthBarTimeCount;

    private float targetSpeed;
    /// <summary>
    /// Damage collected since the last hit-back; a hit-back needs it to exceed onHitDmg.
    /// </summary>
    private float dmgAccum;
    private int onHitDmg;
    private int maxHp;

    private int level = 1;

    private EnemyController controller;

    //LazyField
    private EnemyController Controller
    {
        get
        {
            if (controller == null)
            {
                controller = GetComponent<EnemyController>();
            }
            return controller;
        }
    }

    //Interface
    public bool ShowHealthBar
    {
        get
        {
            return showHealthBar;
        }
        set
        {
            if (value)
            {
                // If the bar is already showing, only the one-second hide timer restarts.
                if (showHealthBar)
                {
                    showHealthBarTimeCount = 0;
                }
                else
                {
                    // If the spawn manager returns no bar, the flag stays false and no fade
                    // coroutine starts.
                    healthBar = spawnManager.RequireHealthBar(headTransform);
                    if (healthBar != null)
                    {
                        showHealthBar = true;
                        showHealthBarTimeCount = 0;
                        StartCoroutine(WaitForHealthBarDisappear());
                    }
                }
            }
            else
            {
                if (showHealthBar)
                {
                    showHealthBar = false;
                    spawnManager.ReleaseHealthBar(headTransform);
                }
            }
        }
    }

    public bool ShowIcon
    {
        get
        {
            return showIcon;
        }
        set
        {
            // The icon is only added for a live enemy, using an instructor sprite name built from
            // the model ID.
            if (value && !showIcon && alive)
            {
                showIcon = true;
                var bg = Camera.mainCamera.GetComponent<BattleSceneNGUI>();
                bg.AddInstructor(headTransform, "bg_Zombie_instructions_" + data.ModelID);
            }
            else if (!value && showIcon)
            {
                showIcon = false;
                var bg = Camera.mainCamera.GetComponent<BattleSceneNGUI>();
                bg.RemoveInstructor(headTransform);
            }
        }
    }

    public int AtkDmg
    {
        get
        {
            return CsConst.CalculateZombieAtkDmg(data.Atk, Level);
        }
    }

    public int Level
    {
        get { return level; }
        set {
            level = value;
            // Changing the level recomputes max health at once; current health is left alone until
            // OnAlive.
            maxHp = CsConst.CalculateZombieHealth(data.HP, Level, 0.8f);
        }
    }

    public int MaxHP
    {
        get
        {
            // Zero marks max health as not yet computed.
            if (maxHp == 0)
            {
                maxHp = CsConst.CalculateZombieHealth(data.HP, Level, 0.8f);
            }
            return maxHp;
        }
    }

    public int DropGold
    {
        get
        {
            // Level 1 gives a factor of 0.003 - 0.039 + 1.174 = 1.138, so 100 base gold drops 113.
            return (int)(data.Gold * (0.003f * level * level - 0.039f * level + 1.174f));
        }
    }

    public int Point
    {
        get
        {
            // Level 10 gives 1.5 to the power 1.8, about 2.07, so a base of 100 yields about 208
            // points.
            return (int)(data.Point * Mathf.Pow(level * 0.15f, 1.8f) + 1);
        }
    }

    public int Exp
    {
        get
        {
            // Level 1 gives a factor of 0.851, so 100 base exp yields 86.
            return (int)(data.Exp * (0.001f * Level * Level + 0.078f * Level + 0.772) + 1);
        }
    }

    public float SpeedPer
    {
        get { return speedPer; }
        set
        {
            speedPer = value;
            // Effective walk speed is target speed times the wave factor, for example 2 * 0.5 = 1.
            GetComponent<PlayerMovementMoter>().WalkSpeed = targetSpeed * speedPer;
        }
    }

    public float TargetSpeed
    {
        get { return targetSpeed; }
        set
        {
            GetComponent<PlayerMovementMoter>().WalkSpeed = value * speedPer;
            targetSpeed = value;
        }
    }

    public float RunSpeed
    {
        get { return targetSpeed * speedPer; }
    }

    void Awake()
    {
        headTransform = transform.FindChild("Header");
        aiController = GetComponent<ZombieAIStateController>();
    }

    public float CalculateActualDamage(float dmg)
    {
        // Def acts as a percentage: 50 damage against Def 20 gives 40. Results below 1, including
        // those for Def of 100 or more, become 1.
        var actualDmg = dmg * (100 - data.Def) * 0.01f;
        if (actualDmg < 1)
        {
            actualDmg = 1;
        }
        return actualDmg;
    }

    public bool ApplyBulletDamage(float dmg, Vector3 bulletDir)
    {
        currentHealth -= dmg;
        dmgAccum += (dmg > currentHealth ? currentHealth : dmg);
        // A hit-back needs four things: the shot coming from ahead (the reversed bullet direction
        // within about 37 degrees of facing), enough accumulated damage, the zombie not dying, and
        // a registered HitBack state.
        if (Vector3.Dot(-bulletDir, transform.forward) > 0.8f &&
            dmgAccum > onHitDmg && 
            aiController.CurrentState != ZombieState.Dying && 
            aiController.HasState(ZombieState.HitBack))
        {
            aiController.PlayZombieSound(aiController.woundSound);
            Controller.SetState(ZombieState.HitBack);
            dmgAccum = 0;
        }
        if (currentHealth > 0)
        {
            ShowHealthBar = true;
            // A wandering zombie that survives being shot starts chasing.
            if (aiController.CurrentState == ZombieState.Wondering)
            {
                Controller.SetState(ZombieState.Chasing);
            }
            return false;
        }
        else
        {
            // Health at or below zero reports death so the caller can start dying.
            return true;
        }
    }

    public bool ApplyBuffDamage(float dmg, int buffID)
    {
        currentHealth -= dmg;
        if (currentHealth > 0)
        {
            ShowHealthBar = true;
            switch (buffID)
            {
                // Buff 1 knocks back with force 30 under the same dying and HitBack checks as
                // bullets. Buff 2 sets the zombie burning. Any other buff only deals damage.
                case 1:
                    if (aiController.CurrentState != ZombieState.Dying && aiController.HasState(ZombieState.HitBack))
                    {
                        GetComponent<ZombieAIOnHitState>().force = 30;
                        Controller.SetState(ZombieState.HitBack);
                    }
                    break;
                case 2:
                    GetComponent<ZombieBuffManager>().AddBuff(ZombieBuff.Burning);
                    break;
            }
            return false;
        }
        return true;
    }

    public void InvokeOnHurtEvent()
    {
        if (OnHurt != null)
        {
            OnHurt(gameObject, currentHealth, MaxHP);
        }
    }

    public void StartDying(bool canBlast = true)
    {
        alive = false;
        ShowIcon = false;
        GetComponent<ZombieBuffManager>().RemoveAll();
        // Random.value lies in 0..1, so explosionRate 0.5 blasts about half the time and a rate of
        // 0 never does.
        if (canBlast && Random.value > 1.0f - explosionRate)
        {
            Controller.SetState(ZombieState.DieBlasting);
        }
        else
        {
            Controller.SetState(ZombieState.Dying);
        }
    }

    public void OnAlive()
    {
        alive = true;
        currentHealth = MaxHP;
        // Example: MaxHP 200 and OnHitDmgPer 0.3 give a hit-back threshold of 60 damage.
        onHitDmg = (int)(MaxHP * data.OnHitDmgPer);
    }

    IEnumerator WaitForHealthBarDisappear()
    {
        // Each 0.04 s tick refreshes the bar fraction and adds 0.04 to the timer. The bar hides
        // after about one second with no new hit, and hiding ends the loop.
        while (showHealthBar)
        {
            showHealthBarTimeCount += 0.04f;
            if (healthBar != null)
            {
                healthBar.SetHealth(currentHealth / MaxHP);
            }
            if (showHealthBarTimeCount > 1f)
            {
                ShowHealthBar = false;
            }
            yield return new WaitForSeconds(0.04f);
        }
        showHealthBarTimeCount = 0;
    }
}
