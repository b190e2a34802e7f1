/*
 * Runs a level as a sequence of waves read from the sibling ZombieSpawnManager's wave data,
 * spawning through the ISpawnZombie given to StartSpawner. Each wave copies its zombie counts and
 * spawns an initial burst at global positions. A coroutine then adds one zombie near a player
 * every spawnCD seconds while the count is below maxExistZombieNum. When a wave's zombies are all
 * spawned and none remain alive, the next wave starts; past the last wave the scene is told to
 * finish after 2 s.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ZombieWaveSpawn : MonoBehaviour
{
    //当前总共需要生成的僵尸数
    [HideInInspector]
    public int totalZombieNum;
    [HideInInspector]
    public int totalWaveCount;

    public float spawnCD = 0.5f;
    public int maxExistZombieNum = 20;
    public int maxSpawnBurst = 15;

    //未生成的僵尸数
    protected int totalUnspawnZombieNum;
    protected List<WaveZombie> unspawnZombies;
    [HideInInspector]
    public int currentWaveIndex = -1;//没有在生成中

    public bool spawning;

    private ZombieSpawnManager spawnManager;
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

    private BattleSceneManager sceneManager;
    protected BattleSceneManager SceneManager
    {
        get
        {
            if (!sceneManager)
            {
                sceneManager = GameObject.Find("BattleSceneManager").GetComponent<BattleSceneManager>();
            }
            return sceneManager;
        }
    }

    protected ISpawnZombie spawnZombieImp;

    public virtual void StartSpawner(ISpawnZombie spawnImp)
    {
        spawnZombieImp = spawnImp;

        // Sums every wave, so waves of 4 + 6 and 10 zombies give 20; the spawning itself counts
        // down totalUnspawnZombieNum per wave.
        totalZombieNum = 0;
        foreach (WaveInfo waveInfo in SpawnManager.waveData.zombieWaves)
        {
            foreach (WaveZombie waveZom in waveInfo.zombieList)
            {
                totalZombieNum += waveZom.num;
            }
        }
        totalWaveCount = SpawnManager.waveData.zombieWaves.Count;
        StartSpawnWave();
    }

    protected virtual void OnDestroy()
    {
    }

    protected void StartSpawnWave()
    {
        spawning = true;

        // Incremented before the check, so reaching Count means every wave has been played.
        currentWaveIndex++;
        if (CheckNewWaveInfo())
        {
            return;
        }

        GuideManager.Instance.OnSpawnZombieWave(SpawnManager.sceneID, currentWaveIndex);

        Camera.mainCamera.GetComponent<BattleSceneNGUI>().ShowWaveInfo(currentWaveIndex, totalWaveCount);

        int maxZombieNum = 0;
        WaveInfo waveInfo = SpawnManager.waveData.zombieWaves[currentWaveIndex];

        if (unspawnZombies != null)
        {
            unspawnZombies.Clear();
        }
        unspawnZombies = new List<WaveZombie>();
        foreach (WaveZombie rawZombie in waveInfo.zombieList)
        {
            WaveZombie zombie = new WaveZombie();
            zombie.zombieID = rawZombie.zombieID;
            zombie.num = rawZombie.num;

            if (zombie.num > 0)
            {
                unspawnZombies.Add(zombie);
            }
            // Accumulated rather than reset, so any count left from the previous wave carries over
            // into this one.
            totalUnspawnZombieNum += rawZombie.num;

            maxZombieNum += rawZombie.num;
        }

        //生成一批僵尸
        int burstNum = (int)Mathf.Min(maxSpawnBurst, maxZombieNum * 0.5f);
        BurstSpawn(burstNum);

        StartCoroutine(SpawnWaveZombie());
    }

    protected IEnumerator SpawnWaveZombie()
    {
        while (spawning)
        {
            yield return new WaitForSeconds(spawnCD);
            if (maxExistZombieNum > SpawnManager.CurrentAliveZombieNum)
            {
                SpawnZombie(SpawnManager.CloseAroundRandomPosition());
            }
        }
        // After the last spawn, waits frame by frame until no zombie is alive before starting the
        // next wave.
        while (SpawnManager.CurrentAliveZombieNum > 0)
        {
            yield return null;
        }
        StartSpawnWave();
    }

    /// <summary>
    /// 未生成的减去相应数值，
    /// 有可能生成的僵尸所有数值都为0
    /// </summary>
    /// <param name="pos"></param>
    protected void SpawnZombie(Vector3 pos)
    {
        // Returning early also ends the spawning loop, so an empty queue finishes the wave even if
        // the counter is still above zero.
        if (totalUnspawnZombieNum <= 0 || unspawnZombies.Count == 0)
        {
            spawning = false;
            return;
        }
        totalUnspawnZombieNum--;
        if (totalUnspawnZombieNum == 0)
        {
            spawning = false;
        }
        // Picks a type uniformly among those still queued, not weighted by how many remain: 1
        // runner and 9 walkers each start with a 1 in 2 chance.
        int index = Random.Range(0, unspawnZombies.Count);
        WaveZombie zombie = unspawnZombies[index];
        unspawnZombies[index].num--;
        if (unspawnZombies[index].num == 0)
        {
            unspawnZombies.RemoveAt(index);
        }
        spawnZombieImp.SpawnZombie(zombie.zombieID, pos);
    }

    protected virtual bool CheckNewWaveInfo()
    {
        if (currentWaveIndex == SpawnManager.waveData.zombieWaves.Count)
        {
            // Returning true stops StartSpawnWave before it indexes past the last wave.
            StartCoroutine(WaitForFinishScene());
            return true;
        }
        return false;
    }

    protected virtual void BurstSpawn(int num)
    {
        for (; num > 0; num--)
        {
            SpawnZombie(SpawnManager.GlobalRandomPosition());
        }
    }

    IEnumerator WaitForFinishScene()
    {
        yield return new WaitForSeconds(2.0f);
        GameObject.Find("BattleSceneManager").SendMessage("OnFinishBattleScene");
    }
}
