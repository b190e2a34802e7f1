/*
 * Carries a buff granted to a player under base id 357. After the uint id and byte target it holds
 * an int buff id, a float duration and a float value. Marshal writes all five fields, and
 * Unmarshal reads them back in the same order.
 */
using Melvolin;

public class PlayerGetBuff : WitProtocol
{
	public uint m_iId;
	public byte m_iProtoTarget;
	public int m_iBuffID;
	public float m_iBuffDuration;
	public float m_iBuffValue;

	// Constructor

	public PlayerGetBuff( uint iId = 0 , byte iProtoTarget = 0 , int iBuffID = 0 , float iBuffDuration = 0 , float iBuffValue = 0 ) : base( 357 ) 
	{
		m_iId = iId;
		m_iProtoTarget = iProtoTarget;
		m_iBuffID = iBuffID;
		m_iBuffDuration = iBuffDuration;
		m_iBuffValue = iBuffValue;
	}

	// Clone
	public override WitProtocol Clone()
	{
		// Returns a fresh instance with every field zeroed, not a copy of this one's values.
		return new PlayerGetBuff( 0,0,0,0f,0f );
	}

	// Marshal
	public override WitOctetsStream Marshal( WitOctetsStream rhsOS )
	{
		rhsOS.Write( m_iId );
		rhsOS.Write( m_iProtoTarget );
		rhsOS.Write( m_iBuffID );
		rhsOS.Write( m_iBuffDuration );
		rhsOS.Write( m_iBuffValue );
		return rhsOS;
	}

	// Unmarshal
	public override WitOctetsStream Unmarshal( WitOctetsStream rhsOS )
	{
		rhsOS.Read( ref m_iId );
		rhsOS.Read( ref m_iProtoTarget );
		rhsOS.Read( ref m_iBuffID );
		rhsOS.Read( ref m_iBuffDuration );
		rhsOS.Read( ref m_iBuffValue );
		return rhsOS;
	}
}
