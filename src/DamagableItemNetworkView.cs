/*
 * Routes item-related network protocols to this object's DamagableItem and DropItem components.
 * Damage is applied together with the sender's game object, which is looked up from its view ID,
 * and gold or item drops are spawned locally.
 */
using UnityEngine;
using Melvolin;

public class DamagableItemNetworkView : WNetworkViewBase
{
    DamagableItem item;

    void Awake()
    {
        listenProtocols = new ProtocolId[5];
        for (int i = 0; i < (int)eOpeationType.ITEM_TYPE_MAX; ++ i)
        {
            // Listens to a consecutive block of protocol IDs starting at DAMAGE_ITEM. These are
            // registered only once ViewID is assigned, and this class leaves that assignment to
            // other code.
            listenProtocols[i] = (ProtocolId)(ushort)((int)ProtocolId.DAMAGE_ITEM + i);
        }

        item = GetComponent<DamagableItem>();
    }

    public override void HandleProtocols(WitProtocol proto)
    {
        ProtocolId protoType = (ProtocolId)(proto.Type);

        switch (protoType)
        {
            case ProtocolId.DAMAGE_ITEM:
                ItemOnDamaged damageProto = proto as ItemOnDamaged;
                item.OnDamageApplying(damageProto.m_iDmg, MultiPlayerGameModule.Instance.FindViewInstance(damageProto.m_iDmgApplierViewID).gameObject);
                break;
            case ProtocolId.DROP_GOLD:
                DropGoldProto dropGoldProto = proto as DropGoldProto;
                GetComponent<DropItem>().CreateGoldDrop(dropGoldProto.m_iGoldAmount);
                break;
            case ProtocolId.DROP_ITEM:
                DropItemProto dropItemProto = proto as DropItemProto;
                GetComponent<DropItem>().CreateItemDrop(dropItemProto.m_iItemID);
                break;
            default:
                break;
        }
    }
}
