/*
 * Carries bullet damage to a zombie. After the id and target byte come a float damage, an int
 * effect, the bullet direction as a nested vector and the applier's uint id, in that order.
 */
using Melvolin;

public class ZombieBulletHurt : WitProtocol
{
	public uint m_iId;
	public byte m_iProtoTarget;
	public float m_fDamage;
	public int m_iEffect;
	public WitVector3 m_sBulletDir;
	public uint m_iApplierID;

	// Constructor

	public ZombieBulletHurt( uint iId = 0 , byte iProtoTarget = 0 , float fDamage = 0 , int iEffect = 0 , WitVector3 sBulletDir = null , uint iApplierID = 0 ) : base( 403 ) 
	{
		m_iId = iId;
		m_iProtoTarget = iProtoTarget;
		m_fDamage = fDamage;
		m_iEffect = iEffect;
		// Null becomes a zero vector so that the nested object exists for Unmarshal, which fills
		// it in place rather than replacing it.
		if( sBulletDir == null  )
		{
			m_sBulletDir = new WitVector3( 0f,0f,0f );
		}
		else
		{
			m_sBulletDir = sBulletDir;
		}
		m_iApplierID = iApplierID;
	}

	// Clone
	public override WitProtocol Clone()
	{
		return new ZombieBulletHurt( 0,0,0f,0,null,0 );
	}

	// Marshal
	public override WitOctetsStream Marshal( WitOctetsStream rhsOS )
	{
		rhsOS.Write( m_iId );
		rhsOS.Write( m_iProtoTarget );
		rhsOS.Write( m_fDamage );
		rhsOS.Write( m_iEffect );
		// The direction sits between the effect and the applier id, so the reader must consume it
		// at the same point.
		rhsOS.Write( (WitMarshal)m_sBulletDir );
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
		rhsOS.Read( (WitMarshal)m_sBulletDir );
		rhsOS.Read( ref m_iApplierID );
		return rhsOS;
	}
}
