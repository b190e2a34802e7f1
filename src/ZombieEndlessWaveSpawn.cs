/*
 * Endless variant of the wave spawner. Each new wave raises the spawn manager's zombie level and
 * playedWaveCount. After the last wave the index steps back 20 so earlier waves replay, the scene
 * is never finished, and bursts spawn near players.
 */
using UnityEngine;

public class ZombieEndlessWaveSpawn : ZombieWaveSpawn
{
    public int playedWaveCount;

    public override void StartSpawner(ISpawnZombie spawnImp)
    {
        totalWaveCount = 0;
        spawnZombieImp = spawnImp;

        StartSpawnWave();
    }

    protected override bool CheckNewWaveInfo()
    {
        SpawnManager.zombieLevel++;
        playedWaveCount++;
        if (currentWaveIndex == SpawnManager.waveData.zombieWaves.Count)
        {
            currentWaveIndex -= 20;
        }
        return false;

    }

    protected override void BurstSpawn(int num)
    {
        for (; num > 0; num--)
        {
            SpawnZombie(SpawnManager.NearbyRandomPosition());
        }
    }
}
