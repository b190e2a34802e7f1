/*
 * Carries damage applied to a zombie through a buff. After the common header it holds a float
 * damage, an int effect, an int duration and the applier's uint id, and all six fields are written
 * and read in one fixed order.
 */
using Melvolin;

public class ZombieBuffHurt : WitProtocol
{
	public uint m_iId;
	public byte m_iProtoTarget;
	public float m_fDamage;
	public int m_iEffect;
	/// <summary>
	/// Duration is an int here, while the player buff message sends its duration as a float.
	/// </summary>
	public int m_iDuration;
	public uint m_iApplierID;

	// Constructor

	public ZombieBuffHurt( uint iId = 0 , byte iProtoTarget = 0 , float fDamage = 0 , int iEffect = 0 , int iDuration = 0 , uint iApplierID = 0 ) : base( 404 ) 
	{
		m_iId = iId;
		m_iProtoTarget = iProtoTarget;
		m_fDamage = fDamage;
		m_iEffect = iEffect;
		m_iDuration = iDuration;
		m_iApplierID = iApplierID;
	}

	// Clone
	public override WitProtocol Clone()
	{
		return new ZombieBuffHurt( 0,0,0f,0,0,0 );
	}

	// Marshal
	public override WitOctetsStream Marshal( WitOctetsStream rhsOS )
	{
		rhsOS.Write( m_iId );
		rhsOS.Write( m_iProtoTarget );
		rhsOS.Write( m_fDamage );
		rhsOS.Write( m_iEffect );
		rhsOS.Write( m_iDuration );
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
		rhsOS.Read( ref m_iDuration );
		rhsOS.Read( ref m_iApplierID );
		return rhsOS;
	}
}
