/*
 * The LAN lobby's UDP messages (201-207): ask who hosts a room and the hosts' answers, a room
 * created, closed or changed, and the ask for one's own address as the others see it.
 */
using Melvolin;

public class RequestRoom : WitProtocol
{
	/// <summary>
	/// No body: Marshal and Unmarshal return the stream untouched, so the message is just its
	/// protocol id.
	/// </summary>
	public RequestRoom() : base( (int)ProtocolId.ROOM_REQUEST ) {}
	/// <summary>
	/// Clone returns a new empty instance and copies none of this one's state.
	/// </summary>
	public override WitProtocol Clone() { return new RequestRoom(); }
	public override WitOctetsStream Marshal( WitOctetsStream rhsOS ) { return rhsOS; }
	public override WitOctetsStream Unmarshal( WitOctetsStream rhsOS ) { return rhsOS; }
}

public class RequestRoomRe : WitProtocol
{
	public RoomInfo m_sRoom;

	public RequestRoomRe( RoomInfo sRoom = null ) : base( (int)ProtocolId.ROOM_REQUEST_RE )
	{
		// A null room becomes an empty RoomInfo, so Marshal and Unmarshal always have an object to
		// write from or read into.
		m_sRoom = sRoom ?? new RoomInfo();
	}
	/// <summary>
	/// The clone starts with an empty RoomInfo, which Unmarshal then fills in place.
	/// </summary>
	public override WitProtocol Clone() { return new RequestRoomRe(); }
	/// <summary>
	/// The body is exactly RoomInfo's own fields in its order; the cast selects the stream's
	/// WitMarshal overload.
	/// </summary>
	public override WitOctetsStream Marshal( WitOctetsStream rhsOS ) { return rhsOS.Write( (WitMarshal)m_sRoom ); }
	public override WitOctetsStream Unmarshal( WitOctetsStream rhsOS ) { return rhsOS.Read( (WitMarshal)m_sRoom ); }
}

public class CreateRoom : WitProtocol
{
	public RoomInfo m_sRoom;

	public CreateRoom( RoomInfo sRoom = null ) : base( (int)ProtocolId.ROOM_CREATE )
	{
		// Same null rule as RequestRoomRe: the parameterless form used by Clone gets an empty room
		// to read into.
		m_sRoom = sRoom ?? new RoomInfo();
	}
	public override WitProtocol Clone() { return new CreateRoom(); }
	public override WitOctetsStream Marshal( WitOctetsStream rhsOS ) { return rhsOS.Write( (WitMarshal)m_sRoom ); }
	public override WitOctetsStream Unmarshal( WitOctetsStream rhsOS ) { return rhsOS.Read( (WitMarshal)m_sRoom ); }
}

public class CloseRoom : WitProtocol
{
	/// <summary>
	/// Like RequestRoom, this is the protocol id alone with no body.
	/// </summary>
	public CloseRoom() : base( (int)ProtocolId.ROOM_CLOSE ) {}
	public override WitProtocol Clone() { return new CloseRoom(); }
	public override WitOctetsStream Marshal( WitOctetsStream rhsOS ) { return rhsOS; }
	public override WitOctetsStream Unmarshal( WitOctetsStream rhsOS ) { return rhsOS; }
}

public class RoomSync : WitProtocol
{
	public byte m_iPlayerCount;
	public byte m_iState;
	public byte m_iMode;
	public ushort m_iMap;
	public byte m_iLevel;

	/// <summary>
	/// Carries RoomInfo's numeric fields without the room name, in a different order, with player
	/// count and state first.
	/// </summary>
	public RoomSync( byte iPlayerCount = 0 , byte iState = 0 , byte iMode = 0 , ushort iMap = 0 , byte iLevel = 0 ) : base( (int)ProtocolId.ROOM_SYNC )
	{
		m_iPlayerCount = iPlayerCount;
		m_iState = iState;
		m_iMode = iMode;
		m_iMap = iMap;
		m_iLevel = iLevel;
	}
	public override WitProtocol Clone() { return new RoomSync(); }
	/// <summary>
	/// Write order must match Unmarshal exactly (byte, byte, byte, ushort, byte); changing either
	/// side misreads every later field.
	/// </summary>
	public override WitOctetsStream Marshal( WitOctetsStream rhsOS )
	{
		rhsOS.Write( m_iPlayerCount );
		rhsOS.Write( m_iState );
		rhsOS.Write( m_iMode );
		rhsOS.Write( m_iMap );
		rhsOS.Write( m_iLevel );
		return rhsOS;
	}
	public override WitOctetsStream Unmarshal( WitOctetsStream rhsOS )
	{
		rhsOS.Read( ref m_iPlayerCount );
		rhsOS.Read( ref m_iState );
		rhsOS.Read( ref m_iMode );
		rhsOS.Read( ref m_iMap );
		rhsOS.Read( ref m_iLevel );
		return rhsOS;
	}
}

public class RequestIP : WitProtocol
{
	public RequestIP() : base( (int)ProtocolId.REQUEST_IP ) {}
	public override WitProtocol Clone() { return new RequestIP(); }
	public override WitOctetsStream Marshal( WitOctetsStream rhsOS ) { return rhsOS; }
	public override WitOctetsStream Unmarshal( WitOctetsStream rhsOS ) { return rhsOS; }
}

public class RespondIpRequest : WitProtocol
{
	public string m_strIP;

	/// <summary>
	/// The empty-string default gives Marshal a non-null value when the message was built by Clone.
	/// </summary>
	public RespondIpRequest( string strIP = "" ) : base( (int)ProtocolId.RESPOND_IP_REQUEST )
	{
		m_strIP = strIP;
	}
	public override WitProtocol Clone() { return new RespondIpRequest(); }
	public override WitOctetsStream Marshal( WitOctetsStream rhsOS ) { return rhsOS.Write( m_strIP ); }
	/// <summary>
	/// Reading by ref replaces m_strIP with the string taken from the stream.
	/// </summary>
	public override WitOctetsStream Unmarshal( WitOctetsStream rhsOS ) { return rhsOS.Read( ref m_strIP ); }
}
