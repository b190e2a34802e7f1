/*
 * Sends a zombie's facing direction as a nested two-component vector after the uint id and byte
 * target.
 */
using Melvolin;

public class ZombieWonderDir : WitProtocol
{
	public uint m_iID;
	public byte m_iProtoTarget;
	public WitVector2 m_sFaceDir;

	// Constructor

	public ZombieWonderDir( uint iID = 0 , byte iProtoTarget = 0 , WitVector2 sFaceDir = null ) : base( 407 ) 
	{
		m_iID = iID;
		m_iProtoTarget = iProtoTarget;
		// A null argument is swapped for a zero vector. Unmarshal passes the field without ref, so
		// it always needs an existing object to fill.
		if( sFaceDir == null  )
		{
			m_sFaceDir = new WitVector2( 0.0f,0.0f );
		}
		else
		{
			m_sFaceDir = sFaceDir;
		}
	}

	// Clone
	public override WitProtocol Clone()
	{
		return new ZombieWonderDir( 0,0,null );
	}

	// Marshal
	public override WitOctetsStream Marshal( WitOctetsStream rhsOS )
	{
		rhsOS.Write( m_iID );
		rhsOS.Write( m_iProtoTarget );
		rhsOS.Write( (WitMarshal)m_sFaceDir );
		return rhsOS;
	}

	// Unmarshal
	public override WitOctetsStream Unmarshal( WitOctetsStream rhsOS )
	{
		rhsOS.Read( ref m_iID );
		rhsOS.Read( ref m_iProtoTarget );
		rhsOS.Read( (WitMarshal)m_sFaceDir );
		return rhsOS;
	}
}
