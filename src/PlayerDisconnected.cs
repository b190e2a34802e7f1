/*
 * Reports a disconnected player, identified by a single-byte player SID placed after the id and
 * target byte. Marshal and Unmarshal keep that three-field order.
 */
using Melvolin;

public class PlayerDisconnected : WitProtocol
{
	public uint m_iId;
	public byte m_iProtoTarget;
	/// <summary>
	/// Being a byte, the SID ranges from 0 to 255.
	/// </summary>
	public byte m_iPlayerSID;

	// Constructor

	public PlayerDisconnected( uint iId = 0 , byte iProtoTarget = 0 , byte iPlayerSID = 0 ) : base( 305 ) 
	{
		m_iId = iId;
		m_iProtoTarget = iProtoTarget;
		m_iPlayerSID = iPlayerSID;
	}

	// Clone
	public override WitProtocol Clone()
	{
		return new PlayerDisconnected( 0,0,0 );
	}

	// Marshal
	public override WitOctetsStream Marshal( WitOctetsStream rhsOS )
	{
		rhsOS.Write( m_iId );
		rhsOS.Write( m_iProtoTarget );
		rhsOS.Write( m_iPlayerSID );
		return rhsOS;
	}

	// Unmarshal
	public override WitOctetsStream Unmarshal( WitOctetsStream rhsOS )
	{
		rhsOS.Read( ref m_iId );
		rhsOS.Read( ref m_iProtoTarget );
		rhsOS.Read( ref m_iPlayerSID );
		return rhsOS;
	}
}
