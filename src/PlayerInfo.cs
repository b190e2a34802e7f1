/*
 * A player as the room knows him: session id, seat, name, level, character, gun and its grade,
 * and the innate levels, written and read in that order; the list goes out as a uint count and
 * then its entries.
 */
using System.Collections.Generic;
using Melvolin;

public class PlayerInfo : WitMarshalData
{
	public uint m_iId;
	public int m_iSlot;
	public string m_sName;
	public int m_iLevel;
	public int m_iCharID;
	public int m_iGunID;
	public int m_iGunGrade;
	public List< int > m_vInnate;

	public PlayerInfo() : this( 0 , 0 , string.Empty , 0 , 0 , 0 , 0 , null )
	{
	}

	// Constructor
	public PlayerInfo( uint iId , int iSlot , string sName , int iLevel , int iCharID , int iGunID , int iGunGrade , List< int > vInnate )
	{
		m_iId = iId;
		m_iSlot = iSlot;
		m_sName = sName;
		m_iLevel = iLevel;
		m_iCharID = iCharID;
		m_iGunID = iGunID;
		m_iGunGrade = iGunGrade;
		m_vInnate = vInnate ?? new List< int >();
	}

	// Clone
	public override WitMarshalData Clone()
	{
		return new PlayerInfo();
	}

	// Marshal
	public override WitOctetsStream Marshal( WitOctetsStream rhsOS )
	{
		rhsOS.Write( m_iId );
		rhsOS.Write( m_iSlot );
		rhsOS.Write( m_sName );
		rhsOS.Write( m_iLevel );
		rhsOS.Write( m_iCharID );
		rhsOS.Write( m_iGunID );
		rhsOS.Write( m_iGunGrade );
		rhsOS.Write( (uint)m_vInnate.Count );
		for( int i = 0; i < m_vInnate.Count; i++ )
		{
			rhsOS.Write( m_vInnate[ i ] );
		}
		return rhsOS;
	}

	// Unmarshal
	public override WitOctetsStream Unmarshal( WitOctetsStream rhsOS )
	{
		rhsOS.Read( ref m_iId );
		rhsOS.Read( ref m_iSlot );
		rhsOS.Read( ref m_sName );
		rhsOS.Read( ref m_iLevel );
		rhsOS.Read( ref m_iCharID );
		rhsOS.Read( ref m_iGunID );
		rhsOS.Read( ref m_iGunGrade );
		uint iVectorSize = 0;
		rhsOS.Read( ref iVectorSize );
		m_vInnate.Clear();
		int temp = 0;
		for( int i = 0; i < iVectorSize; i++ )
		{
			rhsOS.Read( ref temp );
			m_vInnate.Add( temp );
		}
		return rhsOS;
	}
}
