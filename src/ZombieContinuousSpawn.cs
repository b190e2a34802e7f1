/*
 * Spawns zombies without waves, drawing types from the first wave in the sibling
 * ZombieSpawnManager's wave data. StartSpawner copies that wave's counts and starts a coroutine
 * that wakes every spawnCD seconds. If few zombies are alive it spawns a burst; otherwise it adds
 * one while under the cap. Each spawn picks a random remaining type and decrements its count, and
 * the copy is refilled when it empties, so the mix repeats until StopSpawner.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ZombieContinuousSpawn : MonoBehaviour
{
    public bool startSpawn;
    public SpawnStrategy spawnStrategy;

    public float spawnCD = 1f;
    public int maxExistZombieNum = 20;
    public int triggerBurstNum = 3;
    public int spawnBurstNum = 10;

    private WaveInfo waveInfo;
    protected WaveInfo WaveInfo
    {
        get
        {
            if (waveInfo == null)
            {
                waveInfo = SpawnManager.waveData.zombieWaves[0];
            }
            return waveInfo;
        }
    }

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

    List<WaveZombie> waveZombies;
    float[] probability;

    public void StartSpawner()
    {
        startSpawn = true;

        waveZombies = new List<WaveZombie>();

        RefreshWaveZombie();

        StartCoroutine("SpawnZombie");
    }

    public void StopSpawner()
    {
        startSpawn = false;
    }

    protected void OnDestroy()
    {
        Resources.UnloadUnusedAssets();
    }

    protected IEnumerator SpawnZombie()
    {
        while (startSpawn)
        {
            yield return new WaitForSeconds(spawnCD);
            // Checked after the wait so that a stop during the delay spawns nothing more.
            if (!startSpawn)
            {
                break;
            }
            // With triggerBurstNum 3 and spawnBurstNum 10, three alive zombies become 13; the
            // burst does not check maxExistZombieNum.
            if (SpawnManager.CurrentAliveZombieNum <= triggerBurstNum)
            {
                BurstSpawnZombie();
            }
            else if (maxExistZombieNum > SpawnManager.CurrentAliveZombieNum)
            {
                SpawnZombie(SpawnManager.RandomPosition(spawnStrategy));
            }
        }
    }

    private void SpawnZombie(Vector3 pos)
    {
        if (waveZombies.Count == 0)
        {
            RefreshWaveZombie();
        }
        int index = Random.Range(0, waveZombies.Count);
        WaveZombie zombie = waveZombies[index];

        SpawnManager.SpawnZombie(zombie.zombieID, pos);

        zombie.num--;
        if (zombie.num == 0)
        {
            waveZombies.Remove(zombie);
        }
    }

    private void BurstSpawnZombie()
    {
        for (int i = 0; i < spawnBurstNum; i++)
        {
            SpawnZombie(SpawnManager.RandomPosition(spawnStrategy));
        }
    }

    private void RefreshWaveZombie()
    {
        // New entries are built so that decrementing num leaves the wave data untouched.
        waveZombies.Clear();
        foreach (WaveZombie rawZombie in WaveInfo.zombieList)
        {
            WaveZombie zombie = new WaveZombie();
            zombie.num = rawZombie.num;
            zombie.zombieID = rawZombie.zombieID;
            waveZombies.Add(zombie);
        }
    }
}
