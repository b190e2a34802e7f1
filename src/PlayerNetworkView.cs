/*
 * Network view for a player object. Awake lists the thirteen player protocols it listens for.
 * HandleProtocols turns each incoming packet into a call on the player controller or a direct
 * transform correction. On the sending side, this object's position and yaw go to the other
 * players once per second between StartSyncTransform and EndSyncTransform.
 */
using UnityEngine;
using Melvolin;

public class PlayerNetworkView : WNetworkViewBase 
{
    // 玩家控制脚本
    public PlayerController playerController;


    void Awake()
    {
        // Every id listed here has a case in HandleProtocols below.
        listenProtocols = new ProtocolId[] {
            ProtocolId.PLAYER_DIE,
            ProtocolId.PLAYER_GET_BUFF,
            ProtocolId.PLAYER_GET_GOLD,
            ProtocolId.PLAYER_GET_HEAL,
            ProtocolId.PLAYER_HURT,
            ProtocolId.PLAYER_KILL,
            ProtocolId.PLAYER_MOVE_SYNC,
            ProtocolId.PLAYER_RESURRECTION,
            ProtocolId.PLAYER_SHOOT_SYNC,
            ProtocolId.PLAYER_TRANS_SYNC,
            ProtocolId.PLAYER_USE_ITEM,
            ProtocolId.PLAYER_USE_SKILL,
            ProtocolId.PLAYER_LEVEL_UP,
        };
    }

    public override void HandleProtocols(WitProtocol proto)
    {
        // Each case casts with as, so the packet's Type must match its class or the field access
        // throws a NullReferenceException.
        ProtocolId type = (ProtocolId)proto.Type;
        switch (type)
        {
            case ProtocolId.PLAYER_DIE:
                // Cases with no payload, such as dying and resurrection, use only the type and
                // ignore the packet's fields.
                playerController.Controller.OnProcessDying();
                break;
            case ProtocolId.PLAYER_GET_BUFF:
                {
                    var pGetBuff = proto as PlayerGetBuff;
                    playerController.Controller.OnGetBuff((PlayerBuff)pGetBuff.m_iBuffID, pGetBuff.m_iBuffDuration, pGetBuff.m_iBuffValue);
                }
                break;
            case ProtocolId.PLAYER_GET_GOLD:
                {
                    var pGetGold = proto as PlayerGetGold;
                    playerController.Controller.OnGetGold(pGetGold.m_iGoldAmount);
                }
                break;
            case ProtocolId.PLAYER_GET_HEAL:
                {
                    var pGetHeal = proto as PlayerGetHeal;
                    playerController.Controller.OnGetHeal(pGetHeal.m_iHealAmount);
                }
                break;
            case ProtocolId.PLAYER_HURT:
                {
                    var pHurt = proto as PlayerHurt;
                    // The damage source is looked up by view id; an unknown or destroyed view
                    // passes null as the source object.
                    var netView = MultiPlayerGameModule.Instance.FindViewInstance(pHurt.m_iApplierID);
                    playerController.Controller.OnGetHurt(pHurt.m_fDamage, pHurt.m_iEffect, netView ? netView.gameObject : null);
                }
                break;
            case ProtocolId.PLAYER_KILL:
                {
                    var pKillZombie = proto as PlayerKillZombie;
                    // The kill packet's class is PlayerKillZombie, and only its experience gain is
                    // passed on.
                    playerController.Controller.OnKillZombie(pKillZombie.m_iGainExp);
                }
                break;
            case ProtocolId.PLAYER_MOVE_SYNC:
                {
                    var pMoveSync = proto as PlayerMoveSync;
                    playerController.Controller.SyncMoveDir(new Vector2(pMoveSync.m_sMoveDir.m_fX, pMoveSync.m_sMoveDir.m_fY));
                }
                break;
            case ProtocolId.PLAYER_RESURRECTION:
                playerController.Controller.OnResurrection();
                break;
            case ProtocolId.PLAYER_SHOOT_SYNC:
                {
                    var pShootSync = proto as PlayerShootSync;
                    playerController.Controller.SyncShootDir(new Vector2(pShootSync.m_sFaceDir.m_fX, pShootSync.m_sFaceDir.m_fY));
                }
                break;
            case ProtocolId.PLAYER_TRANS_SYNC:
                {
                    var pTransSync = proto as PlayerTransformSync;
                    // Position is corrected only when the squared distance exceeds 0.2, i.e. more
                    // than about 0.45 units apart. Yaw snaps only when the angles differ by more
                    // than 10 degrees, and x and z rotation are reset to zero.
                    Vector3 pos = new Vector3(pTransSync.m_sPosition.m_fX, pTransSync.m_sPosition.m_fY, pTransSync.m_sPosition.m_fZ);

                    // 角色同步;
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
            case ProtocolId.PLAYER_USE_ITEM:
                {
                    var pProto = proto as PlayerUseItem;
                    playerController.Controller.OnUseItem(pProto.m_iItemID);
                }
                break;
            case ProtocolId.PLAYER_USE_SKILL:
                {
                    var pProto = proto as PlayerUseSkill;
                    playerController.Controller.OnUseSkill(pProto.m_iSkillID, pProto.m_iSkillLevel);
                }
                break;
            case ProtocolId.PLAYER_LEVEL_UP:
                {
                    var playerLevelUp = proto as PlayerLevelUp;
                    playerController.Controller.OnPlayerLevelUp(playerLevelUp.m_iLevel);
                }
                break;
            default:
                break;
        }
    }

    // 网络同步调用状态:运动状态、方向
    // 发送协议

    public void SyncTransform()
    {
        // Sends this view's ViewID as the id and SendTarget.Others as the target byte, with the
        // current position and yaw.
        var pos = transform.position;
        NetworkManager.Instance.SendProtocol(new PlayerTransformSync(ViewID, 
            (byte)SendTarget.Others, new WitVector3(pos.x, pos.y, pos.z), transform.eulerAngles.y), 
            0);
    }

    /// <summary>
    /// 开启定时同步，每秒1次
    /// </summary>
    public void StartSyncTransform()
    {
        // Invoked by method name: the first call runs at once and then every second. Calling this
        // twice schedules two repeats, and EndSyncTransform cancels every repeat of that name.
        InvokeRepeating("SyncTransform", 0.0f, 1.0f);
    }

    public void EndSyncTransform()
    {
        CancelInvoke("SyncTransform");
    }
}
