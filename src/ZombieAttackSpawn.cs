/*
 * Spawns zombies for the attack mode with two timed loops started together by StartSpawner. The
 * general loop spawns from the first wave every spawnCD, bursting when few are alive and staying
 * under a cap. That cap reserves room for the special wave. The special loop spawns the whole
 * second wave in specialSpawnArea every specialSpawnCD. It marks the first zombie of that wave as
 * the one whose death shows a mission message. StopSpawner halts both loops by name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ZombieAttackSpawn : MonoBehaviour
{
    //==========================
    /// <summary>
    /// 生成CD
    /// </summary>
    public float spawnCD = 0.2f;
    /// <summary>
    /// 稀有僵尸生成CD
    /// </summary>
    public float specialSpawnCD = 20f;
    /// <summary>
    /// 僵尸生成最大数
    /// </summary>
    public int maxAliveZombieNumber = 20;
    /// <summary>
    /// 爆发生成触发数
    /// </summary>
    public int burstSpawnTrigger = 0;
    /// <summary>
    /// 爆发生成的数量
    /// </summary>
    public int burstSpawnNumber = 5;
    /// <summary>
    /// 生成开关
    /// </summary>
    public bool startSpawn = false;

    public SpawnArea specialSpawnArea;

    ZombieSpawnManager spawnManager;
    protected ZombieSpawnManager SpawnManager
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

    WaveInfo generalWave;
    protected WaveInfo GeneralWaveInfo
    {
        get
        {
            if (generalWave == null)
            {
                generalWave = SpawnManager.waveData.zombieWaves[0];
            }
            return generalWave;
        }
    }

    WaveInfo specialWave;
    protected WaveInfo SpecialWaveInfo
    {
        get
        {
            if (specialWave == null)
            {
                specialWave = SpawnManager.waveData.zombieWaves[1];
            }
            return specialWave;
        }
    }

    List<WaveZombie> waveZombies;
    /// <summary>
    /// Set by InitMaxGeneralZombieNumber. It stays 0 until StartSpawner runs, so no single general
    /// spawns happen before then.
    /// </summary>
    int maxGeneralAliveZombieNumber = 0;

    public void StartSpawner()
    {
        startSpawn = true;
        InitMaxGeneralZombieNumber();
        waveZombies = new List<WaveZombie>();
        RefreshWaveZombie();
        StartCoroutine("SpawnGeneralZombie");
        StartCoroutine("SpawnSpecialZombieWave");
    }

    public void StopSpawner()
    {
        startSpawn = false;
        StopCoroutine("SpawnGeneralZombie");
        StopCoroutine("SpawnSpecialZombieWave");
    }

    /// <summary>
    /// Subtracts the special wave's total from the overall cap. For example, 20 max with special
    /// counts 2 and 1 gives 17 general slots.
    /// </summary>
    void InitMaxGeneralZombieNumber()
    {
        int specialNumber = 0;
        foreach (WaveZombie current in SpecialWaveInfo.zombieList)
        {

            specialNumber += current.num;
        }
        maxGeneralAliveZombieNumber = maxAliveZombieNumber - specialNumber;
    }

    //刷新本波僵尸的种类和数量
    void RefreshWaveZombie()
    {
        waveZombies.Clear();

        foreach (WaveZombie current in GeneralWaveInfo.zombieList)
        {
            WaveZombie wZombie = new WaveZombie();
            wZombie.num = current.num;
            wZombie.zombieID = current.zombieID;
            waveZombies.Add(wZombie);

        }
    }

    //协程方法，每隔CD产生一只僵尸
    protected IEnumerator SpawnGeneralZombie()
    {
        while (startSpawn)
        {
            yield return new WaitForSeconds(spawnCD);
            if (!startSpawn)
            {
                break;
            }

            //爆发生成区域
            if (SpawnManager.CurrentAliveZombieNum <= burstSpawnTrigger)
            {
                BurstSpawnZombie();
            }

            if (maxGeneralAliveZombieNumber > SpawnManager.CurrentAliveZombieNum)
            {
                //全局生成
                SpawnZombie(SpawnManager.RandomPosition(SpawnStrategy.Global));
            }
        }
    }

    //协程方法，每隔specialSpawnCD产生一只稀有僵尸波，一波内的所有僵尸在每一速生区生
    protected IEnumerator SpawnSpecialZombieWave()
    {
        while (startSpawn)
        {
            yield return new WaitForSeconds(specialSpawnCD);
            if (!startSpawn)
            {
                break;
            }
            
            // Only the first zombie spawned in each special wave is marked, and sneakBoss is
            // replaced each time a wave spawns.
            bool spawnBoss = false;
            foreach (WaveZombie wave in SpecialWaveInfo.zombieList)
            {
                for (int i = 0; i < wave.num; ++i)
                {
                    // Special zombies ignore both alive caps.
                    GameObject zombie = SpawnManager.SpawnZombie(wave.zombieID, specialSpawnArea.RandomInPosition());
                    if (!spawnBoss)
                    {
                        sneakBoss = zombie;
						zombie.GetComponent<EnemyStatus>().ShowIcon = true;
                        spawnBoss = true;
                    }
                }
            }
            StartCoroutine(ShowSnatchInfo());
        }
    }

    //根据概率随机选取某僵尸布置生成
    protected void SpawnZombie(Vector3 pos)
    {
        if (waveZombies.Count == 0)
        {
            RefreshWaveZombie();
        }

        WaveZombie zombie = waveZombies[UnityEngine.Random.Range(0, waveZombies.Count)];
        SpawnManager.SpawnZombie(zombie.zombieID, pos);
        zombie.num--;
        if (zombie.num == 0)
        {
            waveZombies.Remove(zombie);
        }
    }

    //爆发至多burstSpawnNumberTrigger只僵尸
    protected void BurstSpawnZombie()
    {
        // Keeps the burst larger than the trigger by rewriting the public field. For example,
        // trigger 6 and number 5 make the burst 7 from then on.
        if (burstSpawnNumber <= burstSpawnTrigger)
        {
            burstSpawnNumber = burstSpawnTrigger + 1;
        }
        // Burst spawns skip the general cap check.
        for (int i = 0; i < burstSpawnNumber; ++i)
        {
            SpawnZombie(SpawnManager.RandomPosition(SpawnStrategy.Global));
        }
    }
    GameObject sneakBoss;
    /// <summary>
    /// Only the marked zombie of the latest special wave triggers the mission message. Other deaths
    /// are ignored.
    /// </summary>
    public void OnZombieKilled(GameObject zombie)
    {
        if (zombie == sneakBoss)
        {
            ((BattleSceneNGUI)Camera.mainCamera.GetComponent(typeof(BattleSceneNGUI))).ShowMissionInfo(StaticGameScripts.GetSceneScript("BattleScene").GetScript("GatherBattery"), 2);
        }
    }

    /// <summary>
    /// Shows the wave warning in red for 2 seconds, then hides it.
    /// </summary>
    IEnumerator ShowSnatchInfo()
    {
        BattleSceneNGUI nguiScript = Camera.mainCamera.GetComponent<BattleSceneNGUI>();
        nguiScript.ShowSceneInfo(StaticGameScripts.GetSceneScript("BattleScene").GetScript("SneakAttackWave"), Color.red, false);
        yield return new WaitForSeconds(2);
        nguiScript.DisableSceneInfo();
    }
}
