/*
 * Answers a room creation with a nested room summary, which is the whole payload.
 */
using Melvolin;

public class CreateRoomRe : WitProtocol
{
	public RoomShortInfo m_sRoomInfo;

	// Constructor

	public CreateRoomRe( RoomShortInfo sRoomInfo = null ) : base( 1701 ) 
	{
		// A null argument becomes an empty summary, so Unmarshal has an object to fill in place.
		if( sRoomInfo == null  )
		{
			m_sRoomInfo = new RoomShortInfo( 0 , string.Empty , 0 , 0 , 0 , 0 , 0 );
		}
		else
		{
			m_sRoomInfo = sRoomInfo;
		}
	}

	// Clone
	public override WitProtocol Clone()
	{
		return new CreateRoomRe( null );
	}

	// Marshal
	public override WitOctetsStream Marshal( WitOctetsStream rhsOS )
	{
		rhsOS.Write( (WitMarshal)m_sRoomInfo );
		return rhsOS;
	}

	// Unmarshal
	public override WitOctetsStream Unmarshal( WitOctetsStream rhsOS )
	{
		rhsOS.Read( (WitMarshal)m_sRoomInfo );
		return rhsOS;
	}
}
