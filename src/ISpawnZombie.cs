/*
 * Contract for spawning a zombie by id at a given Vector3 position.
 */
using UnityEngine;

public interface ISpawnZombie
{
    void SpawnZombie(int zombieID, Vector3 birthPos);
}
