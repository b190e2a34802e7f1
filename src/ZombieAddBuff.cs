/*
 * Adds a buff to a zombie, given as a byte buff type and a float value, serialized after the uint
 * id and byte target.
 */
using Melvolin;

public class ZombieAddBuff : WitProtocol
{
	public uint m_iID;
	public byte m_iProtoTarget;
	/// <summary>
	/// The buff type is a byte, so it ranges from 0 to 255, unlike the int buff id in the player
	/// buff message.
	/// </summary>
	public byte m_iBuffType;
	public float m_fBuffValue;

	// Constructor

	public ZombieAddBuff( uint iID = 0 , byte iProtoTarget = 0 , byte iBuffType = 0 , float fBuffValue = 0 ) : base( 406 ) 
	{
		m_iID = iID;
		m_iProtoTarget = iProtoTarget;
		m_iBuffType = iBuffType;
		m_fBuffValue = fBuffValue;
	}

	// Clone
	public override WitProtocol Clone()
	{
		return new ZombieAddBuff( 0,0,0,0f );
	}

	// Marshal
	public override WitOctetsStream Marshal( WitOctetsStream rhsOS )
	{
		rhsOS.Write( m_iID );
		rhsOS.Write( m_iProtoTarget );
		rhsOS.Write( m_iBuffType );
		rhsOS.Write( m_fBuffValue );
		return rhsOS;
	}

	// Unmarshal
	public override WitOctetsStream Unmarshal( WitOctetsStream rhsOS )
	{
		rhsOS.Read( ref m_iID );
		rhsOS.Read( ref m_iProtoTarget );
		rhsOS.Read( ref m_iBuffType );
		rhsOS.Read( ref m_fBuffValue );
		return rhsOS;
	}
}
