/*
 * Signals the start of a battle. The message has no payload beyond the id and target byte, which
 * are written and read as a uint then a byte.
 */
using Melvolin;

public class StartBattle : WitProtocol
{
	public uint m_iId;
	public byte m_iProtoTarget;

	// Constructor

	public StartBattle( uint iId = 0 , byte iProtoTarget = 0 ) : base( 302 ) 
	{
		m_iId = iId;
		m_iProtoTarget = iProtoTarget;
	}

	// Clone
	public override WitProtocol Clone()
	{
		// Returns a blank instance, not a copy.
		return new StartBattle( 0,0 );
	}

	// Marshal
	public override WitOctetsStream Marshal( WitOctetsStream rhsOS )
	{
		rhsOS.Write( m_iId );
		rhsOS.Write( m_iProtoTarget );
		return rhsOS;
	}

	// Unmarshal
	public override WitOctetsStream Unmarshal( WitOctetsStream rhsOS )
	{
		rhsOS.Read( ref m_iId );
		rhsOS.Read( ref m_iProtoTarget );
		return rhsOS;
	}
}
