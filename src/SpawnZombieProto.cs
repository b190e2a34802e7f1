/*
 * Message 451 describes one spawned zombie: sender id, target byte, view id, zombie type and
 * position. Marshal writes these five fields in that order, and Unmarshal reads them back in the
 * same order, so both must change together.
 */
using Melvolin;

// c-s broadcast
public class SpawnZombieProto : WitProtocol
{
	public uint m_iID;
	public byte m_iProtoTarget;		// PROTO_TARGET_TYPE
    public uint m_iZombieViewID;
    public int m_iZombieTypeID;
    public WitVector3 m_sPosition;

    public const int PROTO_TYPE = 451;

    public SpawnZombieProto(uint iID = 0, byte iProtoTarget = 0, uint iZombieViewID = 0, int iZombieTypeID = 0, WitVector3 sPosition = null)
        : base(PROTO_TYPE)
    {
		m_iID = iID;
		m_iProtoTarget = iProtoTarget;
        m_iZombieViewID = iZombieViewID;
        m_iZombieTypeID = iZombieTypeID;

		// A null position becomes a new WitVector3. Marshal and Unmarshal pass it without ref, so
		// they always get an object.
		if (null == sPosition)
		{
            m_sPosition = new WitVector3();
		}
		else
		{
            m_sPosition = sPosition;
		}
    }
    public override WitProtocol Clone()
    {
        return new SpawnZombieProto();
    }
    public override WitOctetsStream Marshal(WitOctetsStream rhsOS)
    {
		rhsOS.Write(m_iID);
		rhsOS.Write(m_iProtoTarget);
        rhsOS.Write(m_iZombieViewID);
        rhsOS.Write(m_iZombieTypeID);
        // The position goes last, as a nested value, after the four scalar fields.
        rhsOS.Write(m_sPosition);
        return rhsOS;
    }
    public override WitOctetsStream Unmarshal(WitOctetsStream rhsOS)
    {
		rhsOS.Read(ref m_iID);
		rhsOS.Read(ref m_iProtoTarget);
        rhsOS.Read(ref m_iZombieViewID);
        rhsOS.Read(ref m_iZombieTypeID);
        rhsOS.Read(m_sPosition);
        return rhsOS;
    }
};
