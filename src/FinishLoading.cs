/*
 * Reports that a player has finished loading, carrying a uint player view id after the id and
 * target byte. The fields are read back in write order.
 */
using Melvolin;

public class FinishLoading : WitProtocol
{
	public uint m_iId;
	public byte m_iProtoTarget;
	public uint m_iPlayerViewId;

	// Constructor

	public FinishLoading( uint iId = 0 , byte iProtoTarget = 0 , uint iPlayerViewId = 0 ) : base( 301 ) 
	{
		m_iId = iId;
		m_iProtoTarget = iProtoTarget;
		m_iPlayerViewId = iPlayerViewId;
	}

	// Clone
	public override WitProtocol Clone()
	{
		return new FinishLoading( 0,0,0 );
	}

	// Marshal
	public override WitOctetsStream Marshal( WitOctetsStream rhsOS )
	{
		rhsOS.Write( m_iId );
		rhsOS.Write( m_iProtoTarget );
		// Changing this field's type would select another Write overload and alter the message
		// layout for both ends.
		rhsOS.Write( m_iPlayerViewId );
		return rhsOS;
	}

	// Unmarshal
	public override WitOctetsStream Unmarshal( WitOctetsStream rhsOS )
	{
		rhsOS.Read( ref m_iId );
		rhsOS.Read( ref m_iProtoTarget );
		rhsOS.Read( ref m_iPlayerViewId );
		return rhsOS;
	}
}
