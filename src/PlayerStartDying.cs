/*
 * Signals that a player starts dying. It carries only the id and target byte, so its serialized
 * form is one uint followed by one byte.
 */
using Melvolin;

public class PlayerStartDying : WitProtocol
{
	public uint m_iId;
	public byte m_iProtoTarget;

	// Constructor

	public PlayerStartDying( uint iId = 0 , byte iProtoTarget = 0 ) : base( 361 ) 
	{
		m_iId = iId;
		m_iProtoTarget = iProtoTarget;
	}

	// Clone
	public override WitProtocol Clone()
	{
		// Returns a blank instance, not a copy.
		return new PlayerStartDying( 0,0 );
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
