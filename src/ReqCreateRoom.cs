/*
 * Requests a new room for a user, sending a uint user id, a byte mode, a ushort map and a byte
 * level. Unmarshal reads these four fields back in the same order.
 */
using Melvolin;

public class ReqCreateRoom : WitProtocol
{
	public uint m_iUserId;
	public byte m_iMode;
	/// <summary>
	/// The map is a ushort while mode and level are bytes; changing any of these types changes
	/// which Write overload is used.
	/// </summary>
	public ushort m_iMap;
	public byte m_iLevel;

	// Constructor

	public ReqCreateRoom( uint iUserId = 0 , byte iMode = 0 , ushort iMap = 0 , byte iLevel = 0 ) : base( 1700 ) 
	{
		m_iUserId = iUserId;
		m_iMode = iMode;
		m_iMap = iMap;
		m_iLevel = iLevel;
	}

	// Clone
	public override WitProtocol Clone()
	{
		return new ReqCreateRoom( 0,0,0,0 );
	}

	// Marshal
	public override WitOctetsStream Marshal( WitOctetsStream rhsOS )
	{
		rhsOS.Write( m_iUserId );
		rhsOS.Write( m_iMode );
		rhsOS.Write( m_iMap );
		rhsOS.Write( m_iLevel );
		return rhsOS;
	}

	// Unmarshal
	public override WitOctetsStream Unmarshal( WitOctetsStream rhsOS )
	{
		rhsOS.Read( ref m_iUserId );
		rhsOS.Read( ref m_iMode );
		rhsOS.Read( ref m_iMap );
		rhsOS.Read( ref m_iLevel );
		return rhsOS;
	}
}
