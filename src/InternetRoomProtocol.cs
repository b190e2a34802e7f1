/*
 * The internet game server's lobby and room messages (1703-1724), beside ReqCreateRoom,
 * CreateRoomRe and ReqJoinRoom. Rooms go as RoomShortInfo, players as PlayerInfo; a room list goes
 * out as a uint count and then its rooms. A seat number 0 in JoinRoomRe means the join failed.
 */
using System.Collections.Generic;
using Melvolin;

/// <summary>
/// Body is one seat byte followed by the full room record; Unmarshal reads into the existing
/// m_sRoomInfo object rather than creating one.
/// </summary>
public class JoinRoomRe : WitProtocol
{
	public byte m_iRoomSeatNo;
	public RoomShortInfo m_sRoomInfo;

	public JoinRoomRe( byte iRoomSeatNo = 0 , RoomShortInfo sRoomInfo = null ) : base( (int)ProtocolId.JOIN_ROOM_RE )
	{
		m_iRoomSeatNo = iRoomSeatNo;
		// A null argument is replaced by an empty room, so a default-built instance still has an
		// object for Unmarshal to fill.
		m_sRoomInfo = sRoomInfo ?? new RoomShortInfo();
	}
	/// <summary>
	/// Clone returns a fresh default instance rather than copying fields, so its data has to come
	/// from Unmarshal or from the caller.
	/// </summary>
	public override WitProtocol Clone() { return new JoinRoomRe(); }
	public override WitOctetsStream Marshal( WitOctetsStream rhsOS ) { return rhsOS.Write( m_iRoomSeatNo ).Write( (WitMarshal)m_sRoomInfo ); }
	/// <summary>
	/// Reads must mirror Marshal's order and types exactly, byte then room; any mismatch shifts
	/// every field read after it.
	/// </summary>
	public override WitOctetsStream Unmarshal( WitOctetsStream rhsOS ) { return rhsOS.Read( ref m_iRoomSeatNo ).Read( (WitMarshal)m_sRoomInfo ); }
}

/// <summary>
/// Body is the user id followed by the room id, both uint.
/// </summary>
public class ReqExitRoom : WitProtocol
{
	public uint m_iUserId;
	public uint m_iRoomId;

	public ReqExitRoom( uint iUserId = 0 , uint iRoomId = 0 ) : base( (int)ProtocolId.REQ_EXIT_ROOM )
	{
		m_iUserId = iUserId;
		m_iRoomId = iRoomId;
	}
	/// <summary>
	/// Like the other messages here, Clone yields an empty instance with zeroed ids.
	/// </summary>
	public override WitProtocol Clone() { return new ReqExitRoom(); }
	public override WitOctetsStream Marshal( WitOctetsStream rhsOS ) { return rhsOS.Write( m_iUserId ).Write( m_iRoomId ); }
	public override WitOctetsStream Unmarshal( WitOctetsStream rhsOS ) { return rhsOS.Read( ref m_iUserId ).Read( ref m_iRoomId ); }
}

/// <summary>
/// Body carries only the user id.
/// </summary>
public class ExitRoomRe : WitProtocol
{
	public uint m_iUserId;

	public ExitRoomRe( uint iUserId = 0 ) : base( (int)ProtocolId.EXIT_ROOM_RE )
	{
		m_iUserId = iUserId;
	}
	public override WitProtocol Clone() { return new ExitRoomRe(); }
	public override WitOctetsStream Marshal( WitOctetsStream rhsOS ) { return rhsOS.Write( m_iUserId ); }
	public override WitOctetsStream Unmarshal( WitOctetsStream rhsOS ) { return rhsOS.Read( ref m_iUserId ); }
}

/// <summary>
/// Empty body: Marshal and Unmarshal hand back the stream unchanged, so only the protocol id tells
/// this message apart.
/// </summary>
public class ReqReady : WitProtocol
{
	public ReqReady() : base( (int)ProtocolId.REQ_READY ) {}
	public override WitProtocol Clone() { return new ReqReady(); }
	public override WitOctetsStream Marshal( WitOctetsStream rhsOS ) { return rhsOS; }
	public override WitOctetsStream Unmarshal( WitOctetsStream rhsOS ) { return rhsOS; }
}

/// <summary>
/// Same empty-body form as ReqReady, under its own protocol id.
/// </summary>
public class ReadyRe : WitProtocol
{
	public ReadyRe() : base( (int)ProtocolId.READY_RE ) {}
	public override WitProtocol Clone() { return new ReadyRe(); }
	public override WitOctetsStream Marshal( WitOctetsStream rhsOS ) { return rhsOS; }
	public override WitOctetsStream Unmarshal( WitOctetsStream rhsOS ) { return rhsOS; }
}

/// <summary>
/// Empty body as well.
/// </summary>
public class ReqCancelReady : WitProtocol
{
	public ReqCancelReady() : base( (int)ProtocolId.REQ_CANCEL_READY ) {}
	public override WitProtocol Clone() { return new ReqCancelReady(); }
	public override WitOctetsStream Marshal( WitOctetsStream rhsOS ) { return rhsOS; }
	public override WitOctetsStream Unmarshal( WitOctetsStream rhsOS ) { return rhsOS; }
}

/// <summary>
/// Empty body as well.
/// </summary>
public class CancelReadyRe : WitProtocol
{
	public CancelReadyRe() : base( (int)ProtocolId.CANCEL_READY_RE ) {}
	public override WitProtocol Clone() { return new CancelReadyRe(); }
	public override WitOctetsStream Marshal( WitOctetsStream rhsOS ) { return rhsOS; }
	public override WitOctetsStream Unmarshal( WitOctetsStream rhsOS ) { return rhsOS; }
}

/// <summary>
/// Same user-then-room layout as ReqExitRoom.
/// </summary>
public class ReqStartGame : WitProtocol
{
	public uint m_iUserId;
	public uint m_iRoomId;

	public ReqStartGame( uint iUserId = 0 , uint iRoomId = 0 ) : base( (int)ProtocolId.REQ_START_GAME )
	{
		m_iUserId = iUserId;
		m_iRoomId = iRoomId;
	}
	public override WitProtocol Clone() { return new ReqStartGame(); }
	public override WitOctetsStream Marshal( WitOctetsStream rhsOS ) { return rhsOS.Write( m_iUserId ).Write( m_iRoomId ); }
	public override WitOctetsStream Unmarshal( WitOctetsStream rhsOS ) { return rhsOS.Read( ref m_iUserId ).Read( ref m_iRoomId ); }
}

/// <summary>
/// Empty body.
/// </summary>
public class StartGameRe : WitProtocol
{
	public StartGameRe() : base( (int)ProtocolId.START_GAME_RE ) {}
	public override WitProtocol Clone() { return new StartGameRe(); }
	public override WitOctetsStream Marshal( WitOctetsStream rhsOS ) { return rhsOS; }
	public override WitOctetsStream Unmarshal( WitOctetsStream rhsOS ) { return rhsOS; }
}

/// <summary>
/// Same user-then-room layout as ReqExitRoom and ReqStartGame.
/// </summary>
public class ReqEndGame : WitProtocol
{
	public uint m_iUserId;
	public uint m_iRoomId;

	public ReqEndGame( uint iUserId = 0 , uint iRoomId = 0 ) : base( (int)ProtocolId.REQ_END_GAME )
	{
		m_iUserId = iUserId;
		m_iRoomId = iRoomId;
	}
	public override WitProtocol Clone() { return new ReqEndGame(); }
	public override WitOctetsStream Marshal( WitOctetsStream rhsOS ) { return rhsOS.Write( m_iUserId ).Write( m_iRoomId ); }
	public override WitOctetsStream Unmarshal( WitOctetsStream rhsOS ) { return rhsOS.Read( ref m_iUserId ).Read( ref m_iRoomId ); }
}

/// <summary>
/// Empty body.
/// </summary>
public class EndGameRe : WitProtocol
{
	public EndGameRe() : base( (int)ProtocolId.END_GAME_RE ) {}
	public override WitProtocol Clone() { return new EndGameRe(); }
	public override WitOctetsStream Marshal( WitOctetsStream rhsOS ) { return rhsOS; }
	public override WitOctetsStream Unmarshal( WitOctetsStream rhsOS ) { return rhsOS; }
}

/// <summary>
/// Empty body.
/// </summary>
public class ReqTransmitGame : WitProtocol
{
	public ReqTransmitGame() : base( (int)ProtocolId.REQ_TRANSMIT_GAME ) {}
	public override WitProtocol Clone() { return new ReqTransmitGame(); }
	public override WitOctetsStream Marshal( WitOctetsStream rhsOS ) { return rhsOS; }
	public override WitOctetsStream Unmarshal( WitOctetsStream rhsOS ) { return rhsOS; }
}

/// <summary>
/// Empty body.
/// </summary>
public class RoomAddOne : WitProtocol
{
	public RoomAddOne() : base( (int)ProtocolId.ROOM_ADD_ONE ) {}
	public override WitProtocol Clone() { return new RoomAddOne(); }
	public override WitOctetsStream Marshal( WitOctetsStream rhsOS ) { return rhsOS; }
	public override WitOctetsStream Unmarshal( WitOctetsStream rhsOS ) { return rhsOS; }
}

/// <summary>
/// The user id precedes the room list, so Unmarshal must read it before the count.
/// </summary>
public class SyncAllRooms : WitProtocol
{
	public uint m_iUserId;
	public List< RoomShortInfo > m_sRoomInfo;

	public SyncAllRooms( uint iUserId = 0 , List< RoomShortInfo > sRoomInfo = null ) : base( (int)ProtocolId.SYNC_ROOM_LIST )
	{
		m_iUserId = iUserId;
		// A null list becomes an empty one, so Marshal writes a count of 0 and no room records.
		m_sRoomInfo = sRoomInfo ?? new List< RoomShortInfo >();
	}
	public override WitProtocol Clone() { return new SyncAllRooms(); }
	public override WitOctetsStream Marshal( WitOctetsStream rhsOS )
	{
		rhsOS.Write( m_iUserId );
		// The count goes out as uint because Unmarshal reads it into a uint before looping.
		rhsOS.Write( (uint)m_sRoomInfo.Count );
		for( int i = 0; i < m_sRoomInfo.Count; i++ )
		{
			rhsOS.Write( (WitMarshal)m_sRoomInfo[ i ] );
		}
		return rhsOS;
	}
	public override WitOctetsStream Unmarshal( WitOctetsStream rhsOS )
	{
		rhsOS.Read( ref m_iUserId );
		uint iVectorSize = 0;
		rhsOS.Read( ref iVectorSize );
		// Clearing first means a reused instance holds only the rooms of the latest message
		// instead of appending to older ones.
		m_sRoomInfo.Clear();
		// With a count of 0 the loop does not run and the list stays empty.
		for( int i = 0; i < iVectorSize; i++ )
		{
			// A new object per room, so each list entry is a separate instance filled in turn from
			// the stream.
			RoomShortInfo temp = new RoomShortInfo();
			rhsOS.Read( (WitMarshal)temp );
			m_sRoomInfo.Add( temp );
		}
		return rhsOS;
	}
}

/// <summary>
/// Body is only the player record; SyncPlayerInfo below uses the same layout under another id.
/// </summary>
public class UploadPlayerInfo : WitProtocol
{
	public PlayerInfo m_sPlayerInfo;

	public UploadPlayerInfo( PlayerInfo sPlayerInfo = null ) : base( (int)ProtocolId.UPLOAD_PALYER_INFO )
	{
		// A null argument becomes an empty PlayerInfo so Unmarshal has an object to read into.
		m_sPlayerInfo = sPlayerInfo ?? new PlayerInfo();
	}
	public override WitProtocol Clone() { return new UploadPlayerInfo(); }
	public override WitOctetsStream Marshal( WitOctetsStream rhsOS ) { return rhsOS.Write( (WitMarshal)m_sPlayerInfo ); }
	public override WitOctetsStream Unmarshal( WitOctetsStream rhsOS ) { return rhsOS.Read( (WitMarshal)m_sPlayerInfo ); }
}

/// <summary>
/// Empty body.
/// </summary>
public class ReqPlayerInfo : WitProtocol
{
	public ReqPlayerInfo() : base( (int)ProtocolId.REQ_PALYER_INFO ) {}
	public override WitProtocol Clone() { return new ReqPlayerInfo(); }
	public override WitOctetsStream Marshal( WitOctetsStream rhsOS ) { return rhsOS; }
	public override WitOctetsStream Unmarshal( WitOctetsStream rhsOS ) { return rhsOS; }
}

public class SyncPlayerInfo : WitProtocol
{
	public PlayerInfo m_sPlayerInfo;

	public SyncPlayerInfo( PlayerInfo sPlayerInfo = null ) : base( (int)ProtocolId.SYNC_PALYER_INFO )
	{
		// Same null handling as UploadPlayerInfo.
		m_sPlayerInfo = sPlayerInfo ?? new PlayerInfo();
	}
	public override WitProtocol Clone() { return new SyncPlayerInfo(); }
	public override WitOctetsStream Marshal( WitOctetsStream rhsOS ) { return rhsOS.Write( (WitMarshal)m_sPlayerInfo ); }
	public override WitOctetsStream Unmarshal( WitOctetsStream rhsOS ) { return rhsOS.Read( (WitMarshal)m_sPlayerInfo ); }
}

/// <summary>
/// Body is the full room record; LobbyUpdateRoom shares this layout, while LobbySubRoom carries
/// only the room id.
/// </summary>
public class LobbyAddRoom : WitProtocol
{
	public RoomShortInfo m_sRoomInfo;

	public LobbyAddRoom( RoomShortInfo sRoomInfo = null ) : base( (int)ProtocolId.LOBBY_ADD_ROOM )
	{
		m_sRoomInfo = sRoomInfo ?? new RoomShortInfo();
	}
	public override WitProtocol Clone() { return new LobbyAddRoom(); }
	public override WitOctetsStream Marshal( WitOctetsStream rhsOS ) { return rhsOS.Write( (WitMarshal)m_sRoomInfo ); }
	public override WitOctetsStream Unmarshal( WitOctetsStream rhsOS ) { return rhsOS.Read( (WitMarshal)m_sRoomInfo ); }
}

/// <summary>
/// Body is just the room id as a uint.
/// </summary>
public class LobbySubRoom : WitProtocol
{
	public uint m_iRoomId;

	public LobbySubRoom( uint iRoomId = 0 ) : base( (int)ProtocolId.LOBBY_SUB_ROOM )
	{
		m_iRoomId = iRoomId;
	}
	public override WitProtocol Clone() { return new LobbySubRoom(); }
	public override WitOctetsStream Marshal( WitOctetsStream rhsOS ) { return rhsOS.Write( m_iRoomId ); }
	public override WitOctetsStream Unmarshal( WitOctetsStream rhsOS ) { return rhsOS.Read( ref m_iRoomId ); }
}

/// <summary>
/// Same single-record layout and null handling as LobbyAddRoom.
/// </summary>
public class LobbyUpdateRoom : WitProtocol
{
	public RoomShortInfo m_sRoomInfo;

	public LobbyUpdateRoom( RoomShortInfo sRoomInfo = null ) : base( (int)ProtocolId.LOBBY_UPDATE_ROOM )
	{
		m_sRoomInfo = sRoomInfo ?? new RoomShortInfo();
	}
	public override WitProtocol Clone() { return new LobbyUpdateRoom(); }
	public override WitOctetsStream Marshal( WitOctetsStream rhsOS ) { return rhsOS.Write( (WitMarshal)m_sRoomInfo ); }
	public override WitOctetsStream Unmarshal( WitOctetsStream rhsOS ) { return rhsOS.Read( (WitMarshal)m_sRoomInfo ); }
}

/// <summary>
/// Body order: room id as uint, mode as byte, map as ushort, level as byte; the map field is the
/// only two-byte-wide setting.
/// </summary>
public class ReqUpdateRoom : WitProtocol
{
	public uint m_iRoomId;
	public byte m_iMode;
	public ushort m_iMap;
	public byte m_iLevel;

	public ReqUpdateRoom( uint iRoomId = 0 , byte iMode = 0 , ushort iMap = 0 , byte iLevel = 0 ) : base( (int)ProtocolId.REQ_UPDATE_ROOM )
	{
		m_iRoomId = iRoomId;
		m_iMode = iMode;
		m_iMap = iMap;
		m_iLevel = iLevel;
	}
	public override WitProtocol Clone() { return new ReqUpdateRoom(); }
	/// <summary>
	/// Write order here must match Unmarshal below field for field, including each field's type.
	/// </summary>
	public override WitOctetsStream Marshal( WitOctetsStream rhsOS ) { return rhsOS.Write( m_iRoomId ).Write( m_iMode ).Write( m_iMap ).Write( m_iLevel ); }
	public override WitOctetsStream Unmarshal( WitOctetsStream rhsOS ) { return rhsOS.Read( ref m_iRoomId ).Read( ref m_iMode ).Read( ref m_iMap ).Read( ref m_iLevel ); }
}
