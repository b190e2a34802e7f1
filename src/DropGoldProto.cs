/*
 * Message 453 carries a sender id, a target byte and a signed gold amount, written and read in
 * that order. Every field defaults to 0, and Clone returns such an all-default instance.
 */
using Melvolin;

// c-s broadcast
public class DropGoldProto : WitProtocol
{
	public uint m_iID;
	public byte m_iProtoTarget;		// PROTO_TARGET_TYPE
    public int m_iGoldAmount;

    public const int PROTO_TYPE = 453;

    public DropGoldProto(uint iID = 0, byte iProtoTarget = 0, int iGoldAmount = 0)
        : base(PROTO_TYPE)
    {
		m_iID = iID;
		m_iProtoTarget = iProtoTarget;
		// No check is made on the amount, so zero or negative values are stored as given.
		m_iGoldAmount = iGoldAmount;
    }
    public override WitProtocol Clone()
    {
        return new DropGoldProto();
    }
    public override WitOctetsStream Marshal(WitOctetsStream rhsOS)
    {
		rhsOS.Write(m_iID);
		rhsOS.Write(m_iProtoTarget);
		rhsOS.Write(m_iGoldAmount);
        return rhsOS;
    }
    public override WitOctetsStream Unmarshal(WitOctetsStream rhsOS)
    {
		rhsOS.Read(ref m_iID);
		rhsOS.Read(ref m_iProtoTarget);
		rhsOS.Read(ref m_iGoldAmount);
        return rhsOS;
    }
};
