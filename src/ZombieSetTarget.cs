/*
 * Sets a zombie's target: a uint target id plus a bool saying whether it is a decoy. The header's
 * id field is spelled m_iID here.
 */
using Melvolin;

public class ZombieSetTarget : WitProtocol
{
	public uint m_iID;
	public byte m_iProtoTarget;
	public uint m_iTargetID;
	public bool m_bIsDecoy;

	// Constructor

	public ZombieSetTarget( uint iID = 0 , byte iProtoTarget = 0 , uint iTargetID = 0 , bool bIsDecoy = false ) : base( 405 ) 
	{
		m_iID = iID;
		m_iProtoTarget = iProtoTarget;
		m_iTargetID = iTargetID;
		m_bIsDecoy = bIsDecoy;
	}

	// Clone
	public override WitProtocol Clone()
	{
		// The clone's decoy flag is false and its ids are zero.
		return new ZombieSetTarget( 0,0,0,false );
	}

	// Marshal
	public override WitOctetsStream Marshal( WitOctetsStream rhsOS )
	{
		rhsOS.Write( m_iID );
		rhsOS.Write( m_iProtoTarget );
		rhsOS.Write( m_iTargetID );
		// The bool is written last, so Unmarshal reads it last as well.
		rhsOS.Write( m_bIsDecoy );
		return rhsOS;
	}

	// Unmarshal
	public override WitOctetsStream Unmarshal( WitOctetsStream rhsOS )
	{
		rhsOS.Read( ref m_iID );
		rhsOS.Read( ref m_iProtoTarget );
		rhsOS.Read( ref m_iTargetID );
		rhsOS.Read( ref m_bIsDecoy );
		return rhsOS;
	}
}
