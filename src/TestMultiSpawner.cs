/*
 * Test spawner for multiplayer that requests zombies over the network instead of creating them.
 * StartSpawner copies the first wave's zombie counts and starts a coroutine that fires every
 * spawnCD. On each pass it either requests a burst when few zombies are alive or a single zombie
 * while under the cap. Each request draws a type from the copied counts and refills them when they
 * run out. StartSpawner must run first, because it creates the list the picks draw from.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TestMultiSpawner : MonoBehaviour
{
    public float spawnCD = 1.0f;
    public int maxExistZombieNum = 20;
    public int triggerBurstNum = 3;
    public int spawnBurstNum = 10;

    /// <summary>
    /// Controls the spawn loop. Clearing it ends the coroutine after its current wait.
    /// </summary>
    public bool startSpawn = false;
    public SpawnStrategy spawnStrategy = SpawnStrategy.Global;
    WaveInfo waveInfo;
    List<WaveZombie> waveZombies;
    /// <summary>
    /// Not read anywhere in this class.
    /// </summary>
    float[] probability;
    SpawnerNetworkView netView;

    ZombieSpawnManager spawnManager;

    protected SpawnerNetworkView NetView
    {
        get
        {
            if (!netView)
            {
                netView = GetComponent<SpawnerNetworkView>();
            }
            return netView;
        }
    }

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

    /// <summary>
    /// The first wave in the spawn manager's data, cached on first use.
    /// </summary>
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

    public void StartSpawner()
    {
        startSpawn = true;
        waveZombies = new List<WaveZombie>();
        RefreshWaveZombie();
        StartCoroutine("SpawnZombie");
    }

    /// <summary>
    /// Only clears the flag, so one more wait can finish before the loop sees it and exits.
    /// </summary>
    public void StopSpawner()
    {
        startSpawn = false;
    }

    protected void OnDestroy()
    {
        Resources.UnloadUnusedAssets();
    }

    //协程方法，每隔spawnCD产生一只僵尸
    protected IEnumerator SpawnZombie()
    {
        while (startSpawn)
        {
            yield return new WaitForSeconds(spawnCD);
            // Checked again after the wait so a stop during the wait prevents one last spawn.
            if (!startSpawn)
            {
                break;
            }
            //爆发生成区域
            if (SpawnManager.CurrentAliveZombieNum < triggerBurstNum)
            {
                BurstSpawnZombie();
            }
            //若不超过最大可在线僵尸数，由此布置随机生成一只僵尸。
            else if (maxExistZombieNum > SpawnManager.CurrentAliveZombieNum)
            {
                SpawnZombie(SpawnManager.RandomPosition(spawnStrategy));
            }
        }
    }

    //根据概率随机选取某僵尸布置生成
    void SpawnZombie(Vector3 pos)
    {
        if (waveZombies.Count == 0)
        {
            RefreshWaveZombie();
        }

        WaveZombie zombie = waveZombies[UnityEngine.Random.Range(0, waveZombies.Count)];
        OnTrySpawnZombie(zombie.zombieID, pos);
        zombie.num--;
        if (zombie.num == 0)
        {
            waveZombies.Remove(zombie);
        }
    }

    //爆发至多spawnBurstNum只僵尸
    void BurstSpawnZombie()
    {
        // Sends spawnBurstNum requests at once, without checking the alive cap.
        for (int i = 0; i < spawnBurstNum; ++i)
        {
            SpawnZombie(SpawnManager.RandomPosition(spawnStrategy));
        }
    }

    //刷新本波僵尸的种类和数量
    void RefreshWaveZombie()
    {
        // Copies are made so decrementing counts never changes the shared wave data.
        waveZombies.Clear();

        foreach (WaveZombie current in WaveInfo.zombieList)
        {
            WaveZombie wZombie = new WaveZombie();
            wZombie.num = current.num;
            wZombie.zombieID = current.zombieID;
            waveZombies.Add(wZombie);
        }
    }

    //发送服务器请求
    void OnTrySpawnZombie(int zombieTypeID, Vector3 pos)
    {
        // Each request reserves a new view ID and names this spawner's view as the source.
        NetworkManager.Instance.SendProtocol(new SpawnZombieProto(
            NetView.ViewID, 
            (int)SpawnerNetworkView.Axis.all, 
            MultiPlayerGameModule.GetNewViewID(), 
            zombieTypeID, 
            CsUtil.ToWitVector3(pos)));
    }
}
