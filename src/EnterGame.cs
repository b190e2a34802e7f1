/*
 * Sends login credentials as two strings, user name then password, and reads them back in that
 * order.
 */
using Melvolin;

public class EnterGame : WitProtocol
{
	public string m_sUserName;
	public string m_sPassword;

	// Constructor

	public EnterGame( string sUserName = "" , string sPassword = "" ) : base( 1200 ) 
	{
		m_sUserName = sUserName;
		m_sPassword = sPassword;
	}

	// Clone
	public override WitProtocol Clone()
	{
		return new EnterGame( string.Empty , string.Empty );
	}

	// Marshal
	public override WitOctetsStream Marshal( WitOctetsStream rhsOS )
	{
		rhsOS.Write( m_sUserName );
		rhsOS.Write( m_sPassword );
		return rhsOS;
	}

	// Unmarshal
	public override WitOctetsStream Unmarshal( WitOctetsStream rhsOS )
	{
		rhsOS.Read( ref m_sUserName );
		rhsOS.Read( ref m_sPassword );
		return rhsOS;
	}
}
