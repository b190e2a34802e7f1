/*
 * Message 454 has the same layout as message 453, except that its third field is an item id
 * instead of a gold amount: uint id, target byte, int item id.
 */
using Melvolin;

// c-s broadcast
public class DropItemProto : WitProtocol
{
	public uint m_iID;
	public byte m_iProtoTarget;		// PROTO_TARGET_TYPE
    public int m_iItemID;

    public const int PROTO_TYPE = 454;

    public DropItemProto(uint iID = 0, byte iProtoTarget = 0, int iItemID = 0)
        : base(PROTO_TYPE)
    {
		m_iID = iID;
		m_iProtoTarget = iProtoTarget;
		m_iItemID = iItemID;
    }
    public override WitProtocol Clone()
    {
        return new DropItemProto();
    }
    public override WitOctetsStream Marshal(WitOctetsStream rhsOS)
    {
		rhsOS.Write(m_iID);
		rhsOS.Write(m_iProtoTarget);
		// The item id goes last, so both sides must agree on this three-field order.
		rhsOS.Write(m_iItemID);
        return rhsOS;
    }
    public override WitOctetsStream Unmarshal(WitOctetsStream rhsOS)
    {
		rhsOS.Read(ref m_iID);
		rhsOS.Read(ref m_iProtoTarget);
		rhsOS.Read(ref m_iItemID);
        return rhsOS;
    }
};
