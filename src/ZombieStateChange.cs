/*
 * Announces a zombie state change as a single int after the uint id and byte target, read back in
 * the same order.
 */
using Melvolin;

public class ZombieStateChange : WitProtocol
{
	public uint m_iId;
	public byte m_iProtoTarget;
	/// <summary>
	/// This class checks no range; any int value is accepted.
	/// </summary>
	public int m_iState;

	// Constructor

	public ZombieStateChange( uint iId = 0 , byte iProtoTarget = 0 , int iState = 0 ) : base( 402 ) 
	{
		m_iId = iId;
		m_iProtoTarget = iProtoTarget;
		m_iState = iState;
	}

	// Clone
	public override WitProtocol Clone()
	{
		return new ZombieStateChange( 0,0,0 );
	}

	// Marshal
	public override WitOctetsStream Marshal( WitOctetsStream rhsOS )
	{
		rhsOS.Write( m_iId );
		rhsOS.Write( m_iProtoTarget );
		rhsOS.Write( m_iState );
		return rhsOS;
	}

	// Unmarshal
	public override WitOctetsStream Unmarshal( WitOctetsStream rhsOS )
	{
		rhsOS.Read( ref m_iId );
		rhsOS.Read( ref m_iProtoTarget );
		rhsOS.Read( ref m_iState );
		return rhsOS;
	}
}
