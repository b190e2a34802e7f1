/*
 * Requests joining a room, sending the user id and then the room id, both as uint, and reading
 * them back in that order.
 */
using Melvolin;

public class ReqJoinRoom : WitProtocol
{
	public uint m_iUserId;
	public uint m_iRoomId;

	// Constructor

	public ReqJoinRoom( uint iUserId = 0 , uint iRoomId = 0 ) : base( 1702 ) 
	{
		m_iUserId = iUserId;
		m_iRoomId = iRoomId;
	}

	// Clone
	public override WitProtocol Clone()
	{
		// Returns a zeroed request, not a copy.
		return new ReqJoinRoom( 0,0 );
	}

	// Marshal
	public override WitOctetsStream Marshal( WitOctetsStream rhsOS )
	{
		rhsOS.Write( m_iUserId );
		rhsOS.Write( m_iRoomId );
		return rhsOS;
	}

	// Unmarshal
	public override WitOctetsStream Unmarshal( WitOctetsStream rhsOS )
	{
		rhsOS.Read( ref m_iUserId );
		rhsOS.Read( ref m_iRoomId );
		return rhsOS;
	}
}
