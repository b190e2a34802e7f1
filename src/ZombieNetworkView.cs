/*
 * Network view for a spawned zombie. Awake lists the zombie and drop protocols it listens for.
 * HandleProtocols applies each packet to the EnemyController on the same object or, for drops, to
 * its DropItem component. Objects named by id in a packet, such as the damage source or chase
 * target, are resolved through MultiPlayerGameModule and arrive as null when that id has no
 * registered view.
 */
using UnityEngine;
using Melvolin;

public class ZombieNetworkView : WNetworkViewBase
{
    private EnemyController zombieController;

    EnemyController ZombieController
    {
        get
        {
            // Unity's bool check on the cached component is false when it is missing or destroyed,
            // so the lookup repeats until one is found.
            if (!zombieController)
            {
                zombieController = GetComponent<EnemyController>();
            }
            return zombieController;
        }
    }

    void Awake()
    {
        listenProtocols = new ProtocolId[]{
            ProtocolId.ZOMBIE_HURT_BUFF,
            ProtocolId.ZOMBIE_HURT_BULLET,
            ProtocolId.ZOMBIE_STATE_SYNC,
            ProtocolId.ZOMBIE_SET_TARGET,
            ProtocolId.ZOMBIE_TRANS_SYNC,
            ProtocolId.ZOMBIE_WONDER_DIR,
            ProtocolId.ZOMBIE_WONDER_MOVE_SYNC,
            ProtocolId.DROP_GOLD,
            ProtocolId.DROP_ITEM, 
        };
    }

    public override void HandleProtocols(WitProtocol proto)
    {
        ProtocolId type = (ProtocolId)proto.Type;

        switch (type)
        {
            case ProtocolId.ZOMBIE_HURT_BUFF:
                {
                    var pProto = proto as ZombieBuffHurt;
                    // FindNetViewObject returns null for an unregistered applier id, and that null
                    // goes to the controller as the damage source.
                    ZombieController.OnNetBuffHurt(pProto.m_fDamage, pProto.m_iEffect, pProto.m_iDuration, MultiPlayerGameModule.Instance.FindNetViewObject(pProto.m_iApplierID));
                }
                break;
            case ProtocolId.ZOMBIE_HURT_BULLET:
                {
                    var pProto = proto as ZombieBulletHurt;
                    ZombieController.OnNetBulletHurt(pProto.m_fDamage, pProto.m_iEffect, CsUtil.ToVector3(pProto.m_sBulletDir), MultiPlayerGameModule.Instance.FindNetViewObject(pProto.m_iApplierID));
                }
                break;
            case ProtocolId.ZOMBIE_STATE_SYNC:
                {
                    var pProto = proto as ZombieStateChange;
                    ZombieController.OnNetSetState((ZombieState)pProto.m_iState);
                }
                break;
            case ProtocolId.ZOMBIE_SET_TARGET:
                {
                    var pProto = proto as ZombieSetTarget;
                    var netView = MultiPlayerGameModule.Instance.FindViewInstance(pProto.m_iTargetID);
                    // A missing or destroyed target view sets the target to null while still
                    // passing the decoy flag.
                    if (netView)
                    {
                        ZombieController.OnNetSetTarget(pProto.m_bIsDecoy, netView.gameObject);
                    }
                    else
                    {
                        ZombieController.OnNetSetTarget(pProto.m_bIsDecoy, null);
                    }
                }
                break;
            case ProtocolId.ZOMBIE_TRANS_SYNC:
                {
                    var pTransSync = proto as ZombieTransformSync;
                    // Same thresholds as the player view: position moves only past a squared
                    // distance of 0.2, and yaw only past 10 degrees.
                    Vector3 pos = CsUtil.ToVector3(pTransSync.m_sPosition);
                    // 角色位置同步
                    if ((pos - transform.position).sqrMagnitude > 0.2f)
                    {
                        transform.position = pos;
                    }
                    // 角色朝向同步, 水平方向
                    if (Mathf.Abs(pTransSync.m_fEularY - transform.eulerAngles.y) > 10.0f)
                    {
                        transform.eulerAngles = new Vector3(0, pTransSync.m_fEularY, 0);
                    }
                }
                break;
            case ProtocolId.ZOMBIE_WONDER_DIR:
                {
                    var pZombieWonderDir = proto as ZombieWonderDir;

                    // The two-component direction is laid on the ground plane: its X becomes x,
                    // its Y becomes z, and height is zero.
                    ZombieController.OnNetSetWondeDir(new Vector3(pZombieWonderDir.m_sFaceDir.m_fX, 0, pZombieWonderDir.m_sFaceDir.m_fY));
                }
                break;
            case ProtocolId.DROP_GOLD:
                {
                    var pDropGold = proto as DropGoldProto;
                    // GetComponent runs on every drop packet, and the object must carry a DropItem
                    // component.
                    GetComponent<DropItem>().CreateGoldDrop(pDropGold.m_iGoldAmount);
                }
                break;
            case ProtocolId.DROP_ITEM:
                {
                    var pDropItem = proto as DropItemProto;
                    GetComponent<DropItem>().CreateItemDrop(pDropItem.m_iItemID);
                }
                break;
            default:
                break;
        }
    }
}
