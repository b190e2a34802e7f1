/*
 * Runs the boss scene. StartSpawn creates every boss in the first wave, hooks their hurt events to
 * a shared health bar and starts a repeating summon. Every summonCD the summon rebuilds the second
 * wave's remaining counts and spawns an initial batch. A second coroutine then adds one zombie per
 * spawnCD under the alive cap until the wave is exhausted. Kills are reported through
 * OnZombieKilled. The bar moves to the next living boss, and when none are left spawning stops and
 * the mode controller is told.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

///<summary>
///该类用于BossScene中刷新boss僵尸，及后续小怪
///</summary>
public class ZombieBossSpawn : MonoBehaviour
{
    /// <summary>
    /// 生成CD
    /// </summary>
    public float spawnCD = 1.0f;
    /// <summary>
    /// boss召唤CD
    /// </summary>
    public float summonCD = 20f;
    /// <summary>
    /// 最大刷新僵尸数量
    /// </summary>
    public int maxExistZombieNum = 20;
    /// <summary>
    /// 爆发僵尸数量上限
    /// </summary>
    public int maxSpawnBurst = 10;
    /// <summary>
    /// 爆发僵尸数量
    /// </summary>
    public int spawnBurstNum = 10;

    /// <summary>
    /// 预制总是否开始实例化
    /// </summary>
    public bool startSummon = false;
    /// <summary>
    /// 该系统是否已开始工作
    /// </summary>
    public bool isActive = false;

    /// <summary>
    /// Bosss Hp bar
    /// </summary>
    public BossLife bossLifeUI;

    /// <summary>
    /// current boss left life percentage
    /// </summary>
    public float healthPercentage = 1.0f;

    /// <summary>
    /// boss name string
    /// </summary>
    public string bossName = string.Empty;

    /// <summary>
    /// the live boss is exist
    /// </summary>
    private GameObject currentBoss;
    /// <summary>
    /// 游戏中文本管理脚
    /// </summary>
    TextScript scripts;

    /// <summary>
    /// 场景血条显示开关
    /// </summary>
    public bool showBar;

    //既能刷新的僵尸总数
    protected int totalUnspawnZombieNum;
    /// <summary>
    /// Remaining counts for the current summon wave. Only types with a positive count are kept.
    /// </summary>
    protected List<WaveZombie> unspawnZombies;

    /// <summary>
    /// Bosses still alive. Index 0 is the one shown on the bar after a boss dies.
    /// </summary>
    List<GameObject> aliveBossList;

    ZombieSpawnManager spawnManager;
    ZombieSpawnManager SpawnManager
    {
        get
        {
            if (!spawnManager)
            {
                spawnManager = GetComponent<ZombieSpawnManager>();
            }
            return spawnManager;
        }
    }

    BossModeController modeController;
    BossModeController ModeController
    {
        get
        {
            if (!modeController)
            {
                // Found by object name on first use and cached.
                modeController = GameObject.Find("BattleSceneManager").GetComponent<BossModeController>();
            }
            return modeController;
        }
    }
    WaveInfo bossWaveInfo;
    public WaveInfo BossWaveInfo
    {
        get
        {

            if (bossWaveInfo == null)
            {
                // Wave index 0 holds the bosses and index 1 the summoned minions.
                bossWaveInfo = SpawnManager.waveData.zombieWaves[0];
            }
            return bossWaveInfo;
        }
    }

    WaveInfo summonWaveInfo;
    public WaveInfo SummonWaveInfo
    {
        get
        {
            if (summonWaveInfo == null)
            {
                summonWaveInfo = SpawnManager.waveData.zombieWaves[1];
            }

            return summonWaveInfo;
        }
    }

    public void StartSpawn()
    {
		scripts = StaticGameScripts.GetSceneScript("BattleScene");
        aliveBossList = new List<GameObject>();
        isActive = true;
        showBar = true;
        foreach (WaveZombie wave in BossWaveInfo.zombieList)
        {
            for (int i = 0; i < wave.num; ++i)
            {
                GameObject zombieBoss = SpawnManager.SpawnZombie(wave.zombieID, SpawnManager.NearbyRandomPosition());
                // Every boss reports damage to OnBossHurt, which updates the shared bar.
                zombieBoss.GetComponent<EnemyStatus>().OnHurt += this.OnBossHurt;
                zombieBoss.GetComponent<EnemyStatus>().ShowIcon = true;
                //record spawned zombie
                aliveBossList.Add(zombieBoss);
            }
        }
		// The name and portrait come from the first boss spawned. The portrait texture is matched
		// by a name ending in the model ID.
		bossName = scripts.GetScript("BossName"+ aliveBossList[0].GetComponent<EnemyStatus>().data.ModelID);
        int index = aliveBossList[0].GetComponent<EnemyStatus>().data.ModelID;
        bossLifeUI.BossName = bossName;
        foreach (Texture t in bossLifeUI.bossPics)
        {
            if (t.name == "bg_Zombie_instructions_" + (index))
            {
                bossLifeUI.BossHead = t;
            }
        }
        bossLifeUI.IsShow = true;

        //boss 召唤行为
        StartCoroutine("SummonWave");
    }

    //召唤行为，开始生成predefine中定义的僵尸波
    IEnumerator SummonWave()
    {
        while (isActive)
        {
            Camera.mainCamera.GetComponent<BattleSceneNGUI>().ShowWaveInfo(0, 0);
            // Stops the previous wave's trickle before its counts are replaced.
            StopCoroutine("SpawnWaveZombie");
            if (unspawnZombies != null)
            {
                unspawnZombies.Clear();
            }

            int totalZombieThisWave = 0;
            totalUnspawnZombieNum = 0;
            unspawnZombies = new List<WaveZombie>();
            foreach (WaveZombie wave in SummonWaveInfo.zombieList)
            {
                WaveZombie wZombie = new WaveZombie();
                wZombie.zombieID = wave.zombieID;
                wZombie.num = wave.num;

                if (wZombie.num > 0)
                {
                    unspawnZombies.Add(wZombie);
                }

                totalUnspawnZombieNum += wave.num;
                totalZombieThisWave += wave.num;
            }

            // The initial batch is limited by both maxSpawnBurst and the free room. With 10 and 20
            // and 15 alive it spawns 5. A negative room spawns nothing.
            int initSpawnNum = Mathf.Min(maxSpawnBurst, maxExistZombieNum - SpawnManager.CurrentAliveZombieNum);
            while (initSpawnNum > 0)
            {
                SpawnZombie(SpawnManager.NearbyRandomPosition());
                initSpawnNum--;
            }

            startSummon = true;
            StartCoroutine("SpawnWaveZombie");

            // The next summon rebuilds the wave even if this one is not yet exhausted.
            yield return new WaitForSeconds(summonCD);
        }
    }

    //协程方法，不断总产生一波僵尸直到完成，然后进入生成周期
    protected IEnumerator SpawnWaveZombie()
    {
        // Runs until SpawnZombie finds nothing left and clears startSummon.
        while (startSummon)
        {
            yield return new WaitForSeconds(spawnCD);

            //若不超过最大可在线僵尸数，由此布置随机生成一只僵尸。
            if (maxExistZombieNum > SpawnManager.CurrentAliveZombieNum)
            {
                SpawnZombie(SpawnManager.NearbyRandomPosition());
            }
        }
    }

    //根据概率随机选取某僵尸布置生成
    protected void SpawnZombie(Vector3 pos)
    {
        // Reaching zero remaining ends the trickle loop by clearing startSummon.
        if (totalUnspawnZombieNum <= 0)
        {
            startSummon = false;
            return;
        }
        totalUnspawnZombieNum--;

        // Picks among remaining types with equal chance and removes a type once its count reaches
        // zero.
        int index = Random.Range(0, unspawnZombies.Count);

        WaveZombie zombie = unspawnZombies[index];

        unspawnZombies[index].num--;
        if (unspawnZombies[index].num == 0)
        {
            unspawnZombies.RemoveAt(index);
        }
        SpawnManager.SpawnZombie(zombie.zombieID, pos);
    }

    /// <summary>
    /// Ignored once the boss fight has ended. Deaths of non-boss zombies change nothing.
    /// </summary>
    public void OnZombieKilled(GameObject zombie)
    {
        if (!isActive)
        {
            return;
        }
        if (aliveBossList.Contains(zombie))
        {
            aliveBossList.Remove(zombie);
            if (aliveBossList.Count == 0)
            {
                // The last boss's death removes the bar, stops both spawn loops and hands off to
                // the mode controller.
                Destroy(bossLifeUI.gameObject);
                isActive = false;
                StopCoroutine("SummonWave");
                StopCoroutine("SpawnWaveZombie");

                ModeController.OnAllBossKilled();
            }
            else
            {
                // Otherwise the bar switches to the boss now at index 0, showing its current
                // health fraction, name and portrait.
                EnemyStatus zombieStatus = aliveBossList[0].GetComponent<EnemyStatus>();
                healthPercentage = zombieStatus.currentHealth / zombieStatus.MaxHP;
                bossName = scripts.GetScript("BossName" + zombieStatus.data.ModelID);
                bossLifeUI.BossName = bossName;
                bossLifeUI.HpPercentage = healthPercentage;
                int index = zombieStatus.data.ModelID;
                Debug.Log("bg_Zombie_instructions_" + index);
                foreach (Texture t in bossLifeUI.bossPics)
                {
                    if (t.name == "bg_Zombie_instructions_" + (index))
                    {
                        bossLifeUI.BossHead = t;
                    }
                }
                currentBoss = aliveBossList[0];
            }
        }
    }

    /// <summary>
    /// Hurting a boss other than the one shown switches the bar to it. The fraction is then current
    /// over max, e.g. 300 of 1200 shows 0.25.
    /// </summary>
    private void OnBossHurt(GameObject boss, float currentHp, float maxHp)
    {
        if (currentBoss != boss)
        {
            currentBoss = boss;

			bossName = scripts.GetScript("BossName" + boss.GetComponent<EnemyStatus>().data.ModelID);
            bossLifeUI.BossName = bossName;
            int index = boss.GetComponent<EnemyStatus>().data.ModelID;
            foreach (Texture t in bossLifeUI.bossPics)
            {
                if (t.name == "bg_Zombie_instructions_" + (index))
                {
                    Debug.Log("bg_Zombie_instructions_" + (index));
                    bossLifeUI.BossHead = t;
                }
            }

        }

        healthPercentage = currentHp / maxHp;
        bossLifeUI.HpPercentage = healthPercentage;
    }
}
