/*
 * Carries damage dealt to a player: a float damage, an int effect and the uint id of whoever
 * applied it, after the usual id and target byte. Marshal and Unmarshal walk the same five fields
 * in the same order.
 */
using Melvolin;

public class PlayerHurt : WitProtocol
{
	public uint m_iId;
	public byte m_iProtoTarget;
	public float m_fDamage;
	public int m_iEffect;
	public uint m_iApplierID;

	// Constructor

	public PlayerHurt( uint iId = 0 , byte iProtoTarget = 0 , float fDamage = 0 , int iEffect = 0 , uint iApplierID = 0 ) : base( 360 ) 
	{
		m_iId = iId;
		m_iProtoTarget = iProtoTarget;
		m_fDamage = fDamage;
		m_iEffect = iEffect;
		m_iApplierID = iApplierID;
	}

	// Clone
	public override WitProtocol Clone()
	{
		return new PlayerHurt( 0,0,0f,0,0 );
	}

	// Marshal
	public override WitOctetsStream Marshal( WitOctetsStream rhsOS )
	{
		rhsOS.Write( m_iId );
		rhsOS.Write( m_iProtoTarget );
		// Damage is sent as a float, unlike the int amounts in the heal and gold messages.
		rhsOS.Write( m_fDamage );
		rhsOS.Write( m_iEffect );
		rhsOS.Write( m_iApplierID );
		return rhsOS;
	}

	// Unmarshal
	public override WitOctetsStream Unmarshal( WitOctetsStream rhsOS )
	{
		rhsOS.Read( ref m_iId );
		rhsOS.Read( ref m_iProtoTarget );
		rhsOS.Read( ref m_fDamage );
		rhsOS.Read( ref m_iEffect );
		rhsOS.Read( ref m_iApplierID );
		return rhsOS;
	}
}
