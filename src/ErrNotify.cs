/*
 * Carries an error notice as a ushort error id and a byte mode, with no id or target header.
 */
using Melvolin;

public class ErrNotify : WitProtocol
{
	public ushort m_iErrId;
	public byte m_iMode;

	// Constructor

	public ErrNotify( ushort iErrId = 0 , byte iMode = 1 ) : base( 1098 ) 
	{
		m_iErrId = iErrId;
		m_iMode = iMode;
	}

	// Clone
	public override WitProtocol Clone()
	{
		return new ErrNotify( 0 , 1 );
	}

	// Marshal
	public override WitOctetsStream Marshal( WitOctetsStream rhsOS )
	{
		rhsOS.Write( m_iErrId );
		rhsOS.Write( m_iMode );
		return rhsOS;
	}

	// Unmarshal
	public override WitOctetsStream Unmarshal( WitOctetsStream rhsOS )
	{
		rhsOS.Read( ref m_iErrId );
		rhsOS.Read( ref m_iMode );
		return rhsOS;
	}
}
