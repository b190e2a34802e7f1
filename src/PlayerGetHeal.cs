/*
 * Carries a heal amount for a player, passed to the base as 359. It uses the gold message's
 * layout: a uint id, a byte target, then an int amount.
 */
using Melvolin;

public class PlayerGetHeal : WitProtocol
{
	public uint m_iId;
	public byte m_iProtoTarget;
	public int m_iHealAmount;

	// Constructor

	public PlayerGetHeal( uint iId = 0 , byte iProtoTarget = 0 , int iHealAmount = 0 ) : base( 359 ) 
	{
		m_iId = iId;
		m_iProtoTarget = iProtoTarget;
		m_iHealAmount = iHealAmount;
	}

	// Clone
	public override WitProtocol Clone()
	{
		// Gives a blank message with zeroed fields, not a copy of the current amount.
		return new PlayerGetHeal( 0,0,0 );
	}

	// Marshal
	public override WitOctetsStream Marshal( WitOctetsStream rhsOS )
	{
		rhsOS.Write( m_iId );
		rhsOS.Write( m_iProtoTarget );
		rhsOS.Write( m_iHealAmount );
		return rhsOS;
	}

	// Unmarshal
	public override WitOctetsStream Unmarshal( WitOctetsStream rhsOS )
	{
		rhsOS.Read( ref m_iId );
		rhsOS.Read( ref m_iProtoTarget );
		rhsOS.Read( ref m_iHealAmount );
		return rhsOS;
	}
}
