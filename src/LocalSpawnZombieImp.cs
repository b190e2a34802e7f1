/*
 * Offline implementation of ISpawnZombie: hands each spawn request directly to the
 * ZombieSpawnManager on the same object.
 */
using UnityEngine;

public class LocalSpawnZombieImp : MonoBehaviour, ISpawnZombie
{
    ZombieSpawnManager spawnManager;

    /// <summary>
    /// Looked up lazily and cached, and looked up again if the cached component has been destroyed.
    /// </summary>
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

    #region implement interface ISpawnZombie
    public void SpawnZombie(int zombieID, Vector3 birthPos)
    {
		SpawnManager.SpawnZombie(zombieID, birthPos);
    }
    #endregion
}
