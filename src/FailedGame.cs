/*
 * Signals a failed game with the same two-field layout as the finish message; the two differ only
 * in the id 304 given to the base.
 */
using Melvolin;

public class FailedGame : WitProtocol
{
	public uint m_iId;
	public byte m_iProtoTarget;

	// Constructor

	public FailedGame( uint iId = 0 , byte iProtoTarget = 0 ) : base( 304 ) 
	{
		m_iId = iId;
		m_iProtoTarget = iProtoTarget;
	}

	// Clone
	public override WitProtocol Clone()
	{
		return new FailedGame( 0,0 );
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
		// Read order mirrors Marshal: the uint first, then the byte.
		rhsOS.Read( ref m_iId );
		rhsOS.Read( ref m_iProtoTarget );
		return rhsOS;
	}
}
