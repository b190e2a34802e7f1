/*
 * Signals that the game finished. Like the start-battle message, it holds only a uint id and a
 * byte target, serialized in that order.
 */
using Melvolin;

public class FinishGame : WitProtocol
{
	public uint m_iId;
	public byte m_iProtoTarget;

	// Constructor

	public FinishGame( uint iId = 0 , byte iProtoTarget = 0 ) : base( 303 ) 
	{
		m_iId = iId;
		m_iProtoTarget = iProtoTarget;
	}

	// Clone
	public override WitProtocol Clone()
	{
		// Both fields of the clone are zero regardless of this instance.
		return new FinishGame( 0,0 );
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
