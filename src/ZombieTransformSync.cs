/*
 * Syncs a zombie's position and Y rotation. The position is a nested vector object, serialized
 * between the header and the float angle.
 */
using Melvolin;

public class ZombieTransformSync : WitProtocol
{
	public uint m_iId;
	public byte m_iProtoTarget;
	public WitVector3 m_sPosition;
	public float m_fEularY;

	// Constructor

	public ZombieTransformSync( uint iId = 0 , byte iProtoTarget = 0 , WitVector3 sPosition = null , float fEularY = 0 ) : base( 401 ) 
	{
		m_iId = iId;
		m_iProtoTarget = iProtoTarget;
		// A null argument is replaced with a zero vector because Unmarshal passes the field
		// without ref. Read can therefore only fill an existing object, never create one, so the
		// object must exist beforehand.
		if( sPosition == null  )
		{
			m_sPosition = new WitVector3( 0f,0f,0f );
		}
		else
		{
			m_sPosition = sPosition;
		}
		m_fEularY = fEularY;
	}

	// Clone
	public override WitProtocol Clone()
	{
		return new ZombieTransformSync( 0,0,null,0f );
	}

	// Marshal
	public override WitOctetsStream Marshal( WitOctetsStream rhsOS )
	{
		rhsOS.Write( m_iId );
		rhsOS.Write( m_iProtoTarget );
		rhsOS.Write( (WitMarshal)m_sPosition );
		rhsOS.Write( m_fEularY );
		return rhsOS;
	}

	// Unmarshal
	public override WitOctetsStream Unmarshal( WitOctetsStream rhsOS )
	{
		rhsOS.Read( ref m_iId );
		rhsOS.Read( ref m_iProtoTarget );
		rhsOS.Read( (WitMarshal)m_sPosition );
		rhsOS.Read( ref m_fEularY );
		return rhsOS;
	}
}
