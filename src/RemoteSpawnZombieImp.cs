/*
 * Networked implementation of ISpawnZombie: nothing is spawned locally, and each request is sent
 * as a SpawnZombieProto carrying this spawner's view ID.
 */
using UnityEngine;

public class RemoteSpawnZombieImp : MonoBehaviour, ISpawnZombie
{
    SpawnerNetworkView netView;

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
	
	#region implement interface ISpawnZombie
	public void SpawnZombie(int zombieID, Vector3 birthPos)
	{
        // Reserves a new view ID for the zombie here and converts the birth position to the wire
        // vector type.
        NetworkManager.Instance.SendProtocol(new SpawnZombieProto(
                NetView.ViewID,
                (int)SpawnerNetworkView.Axis.all, 
                MultiPlayerGameModule.GetNewViewID(), 
                zombieID,
                CsUtil.ToWitVector3(birthPos)));
	}
    #endregion
}
