/*
 * Message 452 reports damage to an item: sender id, target byte, the view id of whoever applied
 * the damage, and the damage amount. These are written and read in that order.
 */
using Melvolin;

// c-s broadcast
public class ItemOnDamaged : WitProtocol
{
	public uint m_iID;
	public byte m_iProtoTarget;		// PROTO_TARGET_TYPE
    public uint m_iDmgApplierViewID;
    public int m_iDmg;

    public const int PROTO_TYPE = 452;

    public ItemOnDamaged(uint iID = 0, byte iProtoTarget = 0, uint iDmgApplierViewID = 0, int iDmg = 0)
        : base(PROTO_TYPE)
    {
		m_iID = iID;
		m_iProtoTarget = iProtoTarget;
		m_iDmgApplierViewID = iDmgApplierViewID;
        m_iDmg = iDmg;
    }
    public override WitProtocol Clone()
    {
        return new ItemOnDamaged();
    }
    public override WitOctetsStream Marshal(WitOctetsStream rhsOS)
    {
		rhsOS.Write(m_iID);
		rhsOS.Write(m_iProtoTarget);
		rhsOS.Write(m_iDmgApplierViewID);
		// The damage is a signed int with no range check here. It defaults to 0, so a default
		// instance, as Clone builds, reports zero damage.
		rhsOS.Write(m_iDmg);
        return rhsOS;
    }
    public override WitOctetsStream Unmarshal(WitOctetsStream rhsOS)
    {
		rhsOS.Read(ref m_iID);
		rhsOS.Read(ref m_iProtoTarget);
		rhsOS.Read(ref m_iDmgApplierViewID);
		rhsOS.Read(ref m_iDmg);
        return rhsOS;
    }
};
