/*
 * A LAN room as the host announces it over UDP: name, mode, map, level, players and state, written
 * and read in that order (the LAN room is known by its host's address, so it carries no id).
 */
using Melvolin;

public class RoomInfo : WitMarshalData
{
	public string m_sRoomName;
	public byte m_iMode;
	public ushort m_iMap;
	public byte m_iLevel;
	public byte m_iPlayer;
	public byte m_iState;

	// Constructor
	public RoomInfo( string sRoomName = "" , byte iMode = 0 , ushort iMap = 0 , byte iLevel = 0 , byte iPlayer = 0 , byte iState = 0 )
	{
		m_sRoomName = sRoomName;
		m_iMode = iMode;
		m_iMap = iMap;
		m_iLevel = iLevel;
		m_iPlayer = iPlayer;
		m_iState = iState;
	}

	// Clone
	public override WitMarshalData Clone()
	{
		return new RoomInfo();
	}

	// Marshal
	public override WitOctetsStream Marshal( WitOctetsStream rhsOS )
	{
		rhsOS.Write( m_sRoomName );
		rhsOS.Write( m_iMode );
		rhsOS.Write( m_iMap );
		rhsOS.Write( m_iLevel );
		rhsOS.Write( m_iPlayer );
		rhsOS.Write( m_iState );
		return rhsOS;
	}

	// Unmarshal
	public override WitOctetsStream Unmarshal( WitOctetsStream rhsOS )
	{
		rhsOS.Read( ref m_sRoomName );
		rhsOS.Read( ref m_iMode );
		rhsOS.Read( ref m_iMap );
		rhsOS.Read( ref m_iLevel );
		rhsOS.Read( ref m_iPlayer );
		rhsOS.Read( ref m_iState );
		return rhsOS;
	}
}
