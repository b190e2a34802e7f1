/*
 * Announces a player's new level as an int, after the same id-and-target header as the other
 * player messages, under base id 363.
 */
using Melvolin;

public class PlayerLevelUp : WitProtocol
{
	public uint m_iId;
	public byte m_iProtoTarget;
	public int m_iLevel;

	// Constructor

	public PlayerLevelUp( uint iId = 0 , byte iProtoTarget = 0 , int iLevel = 0 ) : base( 363 ) 
	{
		m_iId = iId;
		m_iProtoTarget = iProtoTarget;
		m_iLevel = iLevel;
	}

	// Clone
	public override WitProtocol Clone()
	{
		return new PlayerLevelUp( 0,0,0 );
	}

	// Marshal
	public override WitOctetsStream Marshal( WitOctetsStream rhsOS )
	{
		rhsOS.Write( m_iId );
		rhsOS.Write( m_iProtoTarget );
		rhsOS.Write( m_iLevel );
		return rhsOS;
	}

	// Unmarshal
	public override WitOctetsStream Unmarshal( WitOctetsStream rhsOS )
	{
		rhsOS.Read( ref m_iId );
		rhsOS.Read( ref m_iProtoTarget );
		// The level is read last, so it must also stay last in Marshal.
		rhsOS.Read( ref m_iLevel );
		return rhsOS;
	}
}
