/*
 * Carries a gold amount for a player under base id 358. The three fields go to the stream as uint,
 * byte and int, and Unmarshal must read them in exactly that order.
 */
using Melvolin;

public class PlayerGetGold : WitProtocol
{
	public uint m_iId;
	public byte m_iProtoTarget;
	public int m_iGoldAmount;

	// Constructor

	public PlayerGetGold( uint iId = 0 , byte iProtoTarget = 0 , int iGoldAmount = 0 ) : base( 358 ) 
	{
		m_iId = iId;
		m_iProtoTarget = iProtoTarget;
		m_iGoldAmount = iGoldAmount;
	}

	// Clone
	public override WitProtocol Clone()
	{
		return new PlayerGetGold( 0,0,0 );
	}

	// Marshal
	public override WitOctetsStream Marshal( WitOctetsStream rhsOS )
	{
		rhsOS.Write( m_iId );
		rhsOS.Write( m_iProtoTarget );
		rhsOS.Write( m_iGoldAmount );
		return rhsOS;
	}

	// Unmarshal
	public override WitOctetsStream Unmarshal( WitOctetsStream rhsOS )
	{
		rhsOS.Read( ref m_iId );
		rhsOS.Read( ref m_iProtoTarget );
		// Reading the fields in any other order would shift every later value in the stream.
		rhsOS.Read( ref m_iGoldAmount );
		return rhsOS;
	}
}
