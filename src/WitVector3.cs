/*
 * Sends a three-float vector as fixed-point ints. Each component is scaled by 100 on write and by
 * 0.01 on read, so only two decimal places survive.
 */
using Melvolin;

public class WitVector3 : WitMarshalData
{
	public float m_fX;
	public float m_fY;
	public float m_fZ;


	// Constructor
	public WitVector3( float fX = 0 , float fY = 0 , float fZ = 0  )
	{
		m_fX = fX;
		m_fY = fY;
		m_fZ = fZ;
	}

	// Clone
	public override WitMarshalData Clone()
	{
		return new WitVector3( 0f,0f,0f );
	}

	// Marshal
	public override WitOctetsStream Marshal( WitOctetsStream rhsOS ) 
	{
		// The cast truncates toward zero: 1.239 becomes 123 and reads back as 1.23, while -1.239
		// becomes -123 and reads back as -1.23.
		rhsOS.Write( (int)(m_fX * 100) );
		rhsOS.Write( (int)(m_fY * 100) );
		rhsOS.Write( (int)(m_fZ * 100) );

		return rhsOS;
	}

	// Unmarshal
	public override WitOctetsStream Unmarshal( WitOctetsStream rhsOS ) 
	{
		int temp1 = 0;
		int temp2 = 0;
		int temp3 = 0;

		rhsOS.Read( ref temp1 );
		rhsOS.Read( ref temp2 );
		rhsOS.Read( ref temp3 );

		m_fX = temp1 * 0.01f;
		m_fY = temp2 * 0.01f;
		m_fZ = temp3 * 0.01f;
		return rhsOS;
	}
}
