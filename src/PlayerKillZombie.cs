/*
 * Reports a zombie kill by a player, with the experience gained as an int after the uint id and
 * byte target. Unmarshal reads the three fields back in that order.
 */
using Melvolin;

public class PlayerKillZombie : WitProtocol
{
	public uint m_iId;
	public byte m_iProtoTarget;
	public int m_iGainExp;

	// Constructor

	public PlayerKillZombie( uint iId = 0 , byte iProtoTarget = 0 , int iGainExp = 0 ) : base( 362 ) 
	{
		m_iId = iId;
		m_iProtoTarget = iProtoTarget;
		m_iGainExp = iGainExp;
	}

	// Clone
	public override WitProtocol Clone()
	{
		// The clone has zero experience whatever this instance holds.
		return new PlayerKillZombie( 0,0,0 );
	}

	// Marshal
	public override WitOctetsStream Marshal( WitOctetsStream rhsOS )
	{
		rhsOS.Write( m_iId );
		rhsOS.Write( m_iProtoTarget );
		rhsOS.Write( m_iGainExp );
		return rhsOS;
	}

	// Unmarshal
	public override WitOctetsStream Unmarshal( WitOctetsStream rhsOS )
	{
		rhsOS.Read( ref m_iId );
		rhsOS.Read( ref m_iProtoTarget );
		rhsOS.Read( ref m_iGainExp );
		return rhsOS;
	}
}
