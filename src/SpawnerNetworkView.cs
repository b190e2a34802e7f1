/*
 * Network view at the fixed spawnerViewID that handles SPAWN_ZOMBIE packets. It spawns the zombie
 * locally and gives it a ZombieNetworkView carrying the packet's view id, so later zombie packets
 * reach that new object.
 */
using UnityEngine;
using Melvolin;

public class SpawnerNetworkView : WNetworkViewBase
{
    private ZombieSpawnManager spawnManager;

    ZombieSpawnManager SpawnManager
    {
        get
        {
            // Fetched on first use and cached; Unity's null check also refetches if the component
            // was destroyed.
            if (spawnManager == null)
            {
                spawnManager = GetComponent<ZombieSpawnManager>();
            }
            return spawnManager;
        }
    }

    void Awake()
    {
        listenProtocols = new ProtocolId[] { ProtocolId.SPAWN_ZOMBIE };
        ViewID = spawnerViewID;
    }

    public override void HandleProtocols(WitProtocol proto)
    {
        ProtocolId type = (ProtocolId)proto.Type;

        switch (type)
        {
            case ProtocolId.SPAWN_ZOMBIE:
                var spawnZombieProto = proto as SpawnZombieProto;
                var go = SpawnManager.SpawnZombie(spawnZombieProto.m_iZombieTypeID, CsUtil.ToVector3(spawnZombieProto.m_sPosition));
                var netView = go.AddComponent<ZombieNetworkView>();
                netView.ViewID = spawnZombieProto.m_iZombieViewID;
                break;
            default:
                break;
        }
    }

}
