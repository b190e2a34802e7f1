/*
 * Defines two nested room records. One is a short summary with id, name, mode, map, level, player
 * and state fields; the other is a fuller record that holds a leader id and a list of user ids.
 * Each writes its fields in declaration order and reads them back in the same order, and the user
 * list goes out as a uint count followed by that many uint entries.
 */
using System;
using System.Collections.Generic;
using Melvolin;

public class RoomShortInfo : WitMarshalData
{
	public uint m_iRoomId;
	public string m_sRoomName;
	public byte m_iMode;
	public ushort m_iMap;
	public byte m_iLevel;
	/// <summary>
	/// A byte, so this field ranges from 0 to 255.
	/// </summary>
	public byte m_iPlayer;
	public byte m_iState;


	// Constructor
	public RoomShortInfo( uint iRoomId = 0 , string sRoomName = "" , byte iMode = 0 , ushort iMap = 0 , byte iLevel = 0 , byte iPlayer = 0 , byte iState = 0  )
	{
		m_iRoomId = iRoomId;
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
		return new RoomShortInfo( 0 , string.Empty , 0 , 0 , 0 , 0 , 0 );
	}

	// Marshal
	public override WitOctetsStream Marshal( WitOctetsStream rhsOS ) 
	{
		rhsOS.Write( m_iRoomId );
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
		rhsOS.Read( ref m_iRoomId );
		rhsOS.Read( ref m_sRoomName );
		rhsOS.Read( ref m_iMode );
		rhsOS.Read( ref m_iMap );
		rhsOS.Read( ref m_iLevel );
		rhsOS.Read( ref m_iPlayer );
		rhsOS.Read( ref m_iState );
		return rhsOS;
	}
}

public class INTER_RoomInfo : WitMarshalData
{
	public uint m_iRoomId;
	public byte m_iState;
	public uint m_iLearderId;
	public byte m_iMode;
	public ushort m_iMap;
	public byte m_iLevel;
	public List< uint > m_vUser;


	// Constructor
	public INTER_RoomInfo( uint iRoomId = 0 , byte iState = 0 , uint iLearderId = 0 , byte iMode = 0 , ushort iMap = 0 , byte iLevel = 0 , List< uint > vUser = null  )
	{
		m_iRoomId = iRoomId;
		m_iState = iState;
		m_iLearderId = iLearderId;
		m_iMode = iMode;
		m_iMap = iMap;
		m_iLevel = iLevel;
		// A null list is replaced with an empty one, so Marshal can read Count and Unmarshal can
		// append without a null check.
		if( vUser == null  )
		{
			m_vUser = new List< uint >();
		}
		else
		{
			m_vUser = vUser;
		}
	}

	// Clone
	public override WitMarshalData Clone()
	{
		return new INTER_RoomInfo( 0 , 0 , 0 , 0 , 0 , 0 , null );
	}

	// Marshal
	public override WitOctetsStream Marshal( WitOctetsStream rhsOS ) 
	{
		rhsOS.Write( m_iRoomId );
		rhsOS.Write( m_iState );
		rhsOS.Write( m_iLearderId );
		rhsOS.Write( m_iMode );
		rhsOS.Write( m_iMap );
		rhsOS.Write( m_iLevel );
		
		// The count prefix tells the reader how many entries follow; a list of 7 and 9 goes out as
		// 2, 7, 9.
		rhsOS.Write( (uint)m_vUser.Count );
		for( int i = 0; i < m_vUser.Count; i++ )
		{
			 rhsOS.Write( m_vUser[ i ] );
		}

		return rhsOS;
	}

	// Unmarshal
	public override WitOctetsStream Unmarshal( WitOctetsStream rhsOS ) 
	{
		rhsOS.Read( ref m_iRoomId );
		rhsOS.Read( ref m_iState );
		rhsOS.Read( ref m_iLearderId );
		rhsOS.Read( ref m_iMode );
		rhsOS.Read( ref m_iMap );
		rhsOS.Read( ref m_iLevel );
		
		uint iVectorSize = 0;
		rhsOS.Read( ref iVectorSize );
		uint temp = 0;
		// Entries are appended to whatever m_vUser already holds, so on a freshly constructed
		// instance the list ends with exactly iVectorSize ids.
		for( int i = 0; i < iVectorSize; i++ )
		{
			rhsOS.Read( ref temp );
			m_vUser.Add( temp );
		}
		return rhsOS;
	}
}
