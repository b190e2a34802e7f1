/*
 * Owns a scene's zombies. It reuses or creates zombie objects per type ID, tracks them in alive
 * and dead lists, picks spawn points inside rectangular areas, and lends out a small pool of
 * health bars. A new zombie comes from createMethod, and the three ICreateZombieObj classes differ
 * only in the controller they attach. Killed zombies stay pooled until their AI is underground and
 * can be reused, and the dead list is capped at 30 by destroying its oldest entry.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Axis-aligned rectangle on the XZ plane, given by its centre and full widths, plus the y used for
/// spawn points inside it.
/// </summary>
[System.Serializable]
public class SpawnArea
{
    public float centerX;
    public float centerZ;
    public float widthX;
    public float widthZ;
    public float height;

    public float MinX
    {
        get { return centerX - widthX * 0.5f; }
    }
    public float MaxX
    {
        get { return centerX + widthX * 0.5f; }
    }
    public float MinZ
    {
        get { return centerZ - widthZ * 0.5f; }
    }
    public float MaxZ
    {
        get { return centerZ + widthZ * 0.5f; }
    }
    public Rect AreaRect
    {
        // Maps x to the Rect's x and z to its y: a centre of (10, 4) with widths 6 and 2 gives
        // Rect(7, 3, 6, 2), and the setter reverses this.
        get { return new Rect(MinX, MinZ, widthX, widthZ); }
        set
        {
            widthX = value.width;
            widthZ = value.height;
            centerX = value.x + widthX * 0.5f;
            centerZ = value.y + widthZ * 0.5f;
        }
    }

    public bool InArea(Vector3 position)
    {
        if (Mathf.Abs(position.x - centerX) <= widthX * 0.5f && Mathf.Abs(position.z - centerZ) <= widthZ * 0.5f)
        {
            return true;
        }
        return false;
    }

    public Vector3 RandomInPosition()
    {
        // The float Random.Range includes both ends, so points can land on the edge; y is always
        // the area's height.
        return new Vector3(Random.Range(MinX, MaxX), height, Random.Range(MinZ, MaxZ));
    }
}

/// <summary>
/// Builds a zombie from Resources using the model ID from its monster data and attaches
/// LocalEnemyController; the client and server variants below differ only in the controller they
/// add.
/// </summary>
public class CreateLocalZombieObj : ICreateZombieObj
{
    public GameObject InstantiateNewZombie(int zombieTypeID)
    {
        GameObject zombieInstance = (GameObject)Object.Instantiate(Resources.Load("zombie_" + StaticGameData.MonsterDatas[zombieTypeID].ModelID), Vector3.zero, Quaternion.identity);
        zombieInstance.GetComponent<EnemyStatus>().data = StaticGameData.MonsterDatas[zombieTypeID];
        zombieInstance.AddComponent<LocalEnemyController>();
        return zombieInstance;
    }
}
public class CreateClientZombieObj : ICreateZombieObj
{
    public GameObject InstantiateNewZombie(int zombieTypeID)
    {
        GameObject zombieInstance = (GameObject)Object.Instantiate(Resources.Load("zombie_" + StaticGameData.MonsterDatas[zombieTypeID].ModelID), Vector3.zero, Quaternion.identity);
        zombieInstance.GetComponent<EnemyStatus>().data = StaticGameData.MonsterDatas[zombieTypeID];
        zombieInstance.AddComponent<ClientEnemyController>();
        return zombieInstance;
    }
}
public class CreateServerZombieObj : ICreateZombieObj
{
    public GameObject InstantiateNewZombie(int zombieTypeID)
    {
        GameObject zombieInstance = (GameObject)Object.Instantiate(Resources.Load("zombie_" + StaticGameData.MonsterDatas[zombieTypeID].ModelID), Vector3.zero, Quaternion.identity);
        zombieInstance.GetComponent<EnemyStatus>().data = StaticGameData.MonsterDatas[zombieTypeID];
        zombieInstance.AddComponent<ServerEnemyController>();
        return zombieInstance;
    }
}

public class ZombieSpawnManager : MonoBehaviour
{
    public List<SpawnArea> spawnAreas;

    [HideInInspector]
    public MonsterWaveData waveData;
    [HideInInspector]
    public int zombieLevel;
    [HideInInspector]
    public int sceneID;

    [HideInInspector]
    public bool spawnMadZombie;
    [HideInInspector]
    public float madZombieExtraSpeedPer = 0.5f;

    /// <summary>
    /// Must be assigned before the first SpawnZombie call that finds no reusable zombie, because
    /// that path calls it directly.
    /// </summary>
    public ICreateZombieObj createMethod;

    /// <summary>
    /// Every zombie created for each monster type ID, alive or dead, searched for reusable ones; an
    /// entry leaves only when it is trimmed from the dead list.
    /// </summary>
    protected Dictionary<int, List<GameObject>> zombiesPool;
    /// <summary>
    /// Zombies that have been spawned and not yet reported killed; CurrentAliveZombieNum counts
    /// this list, and the wave spawners wait on it.
    /// </summary>
    public List<GameObject> aliveZombies;
    public List<GameObject> deadZombies;

    private List<GameObject> players;

    public int CurrentAliveZombieNum
    {
        get
        {
            if (aliveZombies == null)
            {
                return 0;
            }
            return aliveZombies.Count;
        }
    }

    /// <summary>
    /// Returns a random cached player's transform, or null when there is none. A picked player that
    /// has been destroyed yields null; with two or more cached players that entry is also removed
    /// from the cache.
    /// </summary>
    private Transform TargetPlayerPosition
    {
        get
        {
            if (players == null || players.Count == 0)
            {
                players = new List<GameObject>(GameObject.FindGameObjectsWithTag("Player"));
            }
            if (players.Count == 0)
            {
                return null;
            }

            if (players.Count == 1)
            {
                if (!players[0])
                {
                    return null;
                }
                return players[0].transform;
            }
            int randomPlayer = Random.Range(0, players.Count);
            if (players[randomPlayer])
            {
                return players[randomPlayer].transform;
            }
            players.RemoveAt(randomPlayer);
            return null;
        }
    }

    void Awake()
    {
        aliveZombies = new List<GameObject>();
        deadZombies = new List<GameObject>();
        zombiesPool = new Dictionary<int, List<GameObject>>();

        avaliableHealthBarPool = new List<HealthBar>();
        currentUsedHealthBar = new Dictionary<Transform, HealthBar>();
    }

    private List<HealthBar> avaliableHealthBarPool;
    private Dictionary<Transform, HealthBar> currentUsedHealthBar;
    public void InitialHealthBarPool()
    {
        // Fixed at five bars, so at most five zombies show a health bar at once and any further
        // request gets null.
        for (int i = 0; i < 5; i++)
        {
            GameObject obj = Instantiate(Resources.Load("Item/HealthBar")) as GameObject;
            obj.SetActive(false);
            avaliableHealthBarPool.Add(obj.GetComponent<HealthBar>());
        }
    }

    /// <summary>
    /// Reuses the first pooled zombie of this type whose AI is UnderGround; otherwise it creates
    /// one through createMethod and pools it. Either way the zombie joins the alive list, gets
    /// fresh monster data and the current level, is placed with SetBirthPos and is set to Birthing.
    /// </summary>
    public GameObject SpawnZombie(int zombieID, Vector3 pos)
    {
        if (!zombiesPool.ContainsKey(zombieID))
        {
            zombiesPool.Add(zombieID, new List<GameObject>());
        }

        GameObject zombie = null;
        foreach (var item in zombiesPool[zombieID])
        {
            if (item.GetComponent<ZombieAIStateController>().CurrentState == ZombieState.UnderGround)
            {
                zombie = item;
                zombie.SetActive(true);
                // Removed from the dead list so that a reused zombie is not later trimmed and
                // destroyed while alive.
                deadZombies.Remove(item);
                break;
            }
        }
        if (!zombie)
        {
            zombie = createMethod.InstantiateNewZombie(zombieID);
            zombie.GetComponent<EnemyStatus>().spawnManager = this;

            zombiesPool[zombieID].Add(zombie);
        }

        aliveZombies.Add(zombie);

        EnemyStatus status = zombie.GetComponent<EnemyStatus>();
        status.data = StaticGameData.MonsterDatas[zombieID];
        status.Level = zombieLevel;

        zombie.SendMessage("SetBirthPos", pos);
        zombie.GetComponent<ZombieAIStateController>().SetState(ZombieState.Birthing);
        zombie.GetComponent<ZombieAIStateController>().spawner = this;

        if (spawnMadZombie)
        {
            ZombieBuffManager controller = zombie.GetComponent<ZombieBuffManager>();
            MadBuff mad = new MadBuff(controller);
            mad.buffValue = madZombieExtraSpeedPer;
            controller.AddBuff(mad);
        }

        return zombie;
    }

    /// <summary>
    /// Starts at a random index and walks the dead list once with wraparound: with 5 entries and
    /// start 3 the order is 3, 4, 0, 1, 2. The first underground zombie is revived at pos and keeps
    /// its existing data and level. Returns null if none qualify or the list is empty.
    /// </summary>
    public GameObject RandomSpawnZombieFromDeadList(Vector3 pos)
    {
        int randIndex = Random.Range(0, deadZombies.Count);
        for (int i = 0; i < deadZombies.Count; i++)
        {
            GameObject zombie = deadZombies[(randIndex + i) % deadZombies.Count];
            if (zombie.GetComponent<ZombieAIStateController>().CurrentState == ZombieState.UnderGround)
            {
                zombie.SetActive(true);
                zombie.SendMessage("SetBirthPos", pos);
                zombie.GetComponent<EnemyController>().SetState(ZombieState.Birthing);
                zombie.GetComponent<ZombieAIStateController>().spawner = this;

                if (spawnMadZombie)
                {
                    ZombieBuffManager controller = zombie.GetComponent<ZombieBuffManager>();
                    MadBuff mad = new MadBuff(controller);
                    mad.buffValue = madZombieExtraSpeedPer;
                    controller.AddBuff(mad);
                }

                aliveZombies.Add(zombie);
                deadZombies.Remove(zombie);

                return zombie;
            }
        }
        return null;
    }

    /// <summary>
    /// Unrecognised strategies give the world origin.
    /// </summary>
    public Vector3 RandomPosition(SpawnStrategy strategy)
    {
        switch (strategy)
        {
            case SpawnStrategy.CloseAround:
                return CloseAroundRandomPosition();
            case SpawnStrategy.Global:
                return GlobalRandomPosition();
            case SpawnStrategy.Nearby:
                return NearbyRandomPosition();
        }
        return Vector3.zero;
    }

    //误差±2
    public Vector3 CloseAroundRandomPosition()
    {
        // Aims within 2 units of a random player: the int Random.Range(1, 3) gives 1 or 2, which
        // scales a point in the unit circle. A point inside a spawn area is used at that area's
        // height. Otherwise it returns a random point in the area whose centre is nearest the
        // player, and it falls back to a global position when no player is found.
        Transform target = TargetPlayerPosition;
        if (!target)
        {
            return GlobalRandomPosition();
        }
        Vector2 offset = Random.insideUnitCircle * Random.Range(1, 3);
        Vector3 targetPos = target.position + new Vector3(offset.x, 0f, offset.y);

        foreach (SpawnArea area in spawnAreas)
        {
            if (area.InArea(targetPos))
            {
                targetPos.y = area.height;
                return targetPos;
            }
        }

        //尽量靠近
        SpawnArea closeAera = spawnAreas[0];
        // Compares squared XZ distances, and spawnAreas must hold at least one area because index
        // 0 is read directly.
        float distance = new Vector2(target.position.x - closeAera.centerX, target.position.z - closeAera.centerZ).sqrMagnitude;
        for (int i = 1; i < spawnAreas.Count; i++)
        {
            float tmpDistance = new Vector2(target.position.x - spawnAreas[i].centerX, target.position.z - spawnAreas[i].centerZ).sqrMagnitude;
            if (tmpDistance < distance)
            {
                distance = tmpDistance;
                closeAera = spawnAreas[i];
            }
        }

        return closeAera.RandomInPosition();
    }

    /// <summary>
    /// 靠近目标出生
    /// </summary>
    /// <returns></returns>
    public Vector3 NearbyRandomPosition()
    {
        //防止空档时
        Transform target = TargetPlayerPosition;
        if (!target)
        {
            return GlobalRandomPosition();
        }
        Vector2 offset = Random.insideUnitCircle * Random.Range(1, 3);
        Vector3 targetPos = target.position + new Vector3(offset.x, 0f, offset.y);

        foreach (SpawnArea area in spawnAreas)
        {
            if (area.InArea(targetPos))
            {
                targetPos.y = area.height;
                return targetPos;
            }
        }

        //尽量靠近
        SpawnArea[] closeAera = new SpawnArea[3];
        // Each area goes into the first of three slots whose distance it beats, and end counts the
        // slots filled. Distances 5, 3, 4 in that order leave slot 0 at 3 and slot 1 at 4, with
        // end 2.
        float[] distance = { 100000, 100000, 100000 };

        int end = 0;
        for (int i = 0; i < spawnAreas.Count; i++)
        {
            float tmpDistance = new Vector2(target.position.x - spawnAreas[i].centerX, target.position.z - spawnAreas[i].centerZ).sqrMagnitude;
            if (distance[0] > tmpDistance)
            {
                distance[0] = tmpDistance;
                closeAera[0] = spawnAreas[i];
                if (end < 1)
                {
                    end = 1;
                }
            }
            else if (distance[1] > tmpDistance)
            {
                distance[1] = tmpDistance;
                closeAera[1] = spawnAreas[i];
                if (end < 2)
                {
                    end = 2;
                }
            }
            else if (distance[2] > tmpDistance)
            {
                distance[2] = tmpDistance;
                closeAera[2] = spawnAreas[i];
                if (end < 3)
                {
                    end = 3;
                }
            }
        }
        // Random.Range(0, end) excludes end, so with end 2 either slot 0 or slot 1 is chosen.
        SpawnArea spawnArea = closeAera[Random.Range(0, end)];
        return spawnArea.RandomInPosition();
    }

    public Vector3 GlobalRandomPosition()
    {
        // Every area is equally likely regardless of its size, and spawnAreas must be non-empty.
        int index = Random.Range(0, spawnAreas.Count);
        return spawnAreas[index].RandomInPosition();
    }

    private GameObject InstantiateNewZombie(int zombieID)
    {
        GameObject zombieInstance = (GameObject)Instantiate(Resources.Load("zombie_" + StaticGameData.MonsterDatas[zombieID].ModelID), NearbyRandomPosition(), Quaternion.identity);
        zombieInstance.GetComponent<EnemyStatus>().data = StaticGameData.MonsterDatas[zombieID];
        zombieInstance.AddComponent<LocalEnemyController>();
        return zombieInstance;
    }

    /// <summary>
    /// Moves the zombie from the alive list to the dead list. Once more than 30 are dead, the
    /// oldest is dropped from the pool and the list and is destroyed 3 s later; a null entry is
    /// just removed from the list.
    /// </summary>
    public void OnZombieKilled(GameObject zombie)
    {
        deadZombies.Add(zombie);
        aliveZombies.Remove(zombie);

        if (deadZombies.Count > 30)
        {
            GameObject obj = deadZombies[0];
            if (obj != null)
            {
                zombiesPool[obj.GetComponent<EnemyStatus>().data.MonsterID].Remove(obj);
                StartCoroutine(DelayDestroy(obj));
            }
            deadZombies.RemoveAt(0);
        }
    }

    /// <summary>
    /// Only sets each alive zombie's state to DieBlasting; the alive list itself is not changed
    /// here.
    /// </summary>
    public void KillAllZombies()
    {
        foreach (GameObject zombie in aliveZombies)
        {
            zombie.GetComponent<EnemyController>().SetState(ZombieState.DieBlasting);
        }
    }
    public void MadAllZombies(float extraSpeedPer)
    {
        foreach (GameObject zombie in aliveZombies)
        {
            ZombieBuffManager controller = zombie.GetComponent<ZombieBuffManager>();
            MadBuff mad = new MadBuff(controller);
            mad.buffValue = extraSpeedPer;
            controller.AddBuff(mad);
        }
    }

    public void RemoveAllZombies()
    {
    }

    /// <summary>
    /// Hands out the oldest free bar and ties it to header, returning null when none are free. A
    /// header that already holds a bar makes Dictionary.Add throw.
    /// </summary>
    public HealthBar RequireHealthBar(Transform header)
    {
        if (avaliableHealthBarPool.Count == 0)
        {
            return null;
        }
        HealthBar healthBar = avaliableHealthBarPool[0];
        avaliableHealthBarPool.RemoveAt(0);


        currentUsedHealthBar.Add(header, healthBar);
        healthBar.gameObject.SetActive(true);
        healthBar.followTransform = header;
        return healthBar;
    }

    public void ReleaseHealthBar(Transform header)
    {
        if (currentUsedHealthBar.ContainsKey(header))
        {
            HealthBar healthBar = currentUsedHealthBar[header];
            currentUsedHealthBar.Remove(header);

            healthBar.gameObject.SetActive(false);
            healthBar.followTransform = null;
            avaliableHealthBarPool.Add(healthBar);
        }
    }

    /// <summary>
    /// Waits 3 s before destroying the zombie, then 0.1 s more so the destruction has taken effect.
    /// It then purges destroyed zombies still in the alive list, stepping i back after each removal
    /// so no entry is skipped.
    /// </summary>
    IEnumerator DelayDestroy(GameObject zombie)
    {
        yield return new WaitForSeconds(3f);
        Destroy(zombie);
        yield return new WaitForSeconds(0.1f);
        for (int i = 0; i < aliveZombies.Count; i++)
        {
            if (aliveZombies[i] == null)
            {
                Debug.Log("NULL in AliveList");
                aliveZombies.RemoveAt(i);
                i--;
            }
        }
    }
}
