/*
 * Message 252 carries a uint id and a signed slot byte, written and read in that order. The
 * defaults are id 0 and slot -1, which the field comment marks as the error value.
 */
using Melvolin;

// lobby respond to client
public class EnterRoomRespond : WitProtocol
{
	public uint m_iId;
	public sbyte m_iSlot;	// -1:error

    public const int PROTO_TYPE = 252;

	public EnterRoomRespond(uint iId = 0, sbyte iSlot = -1)
        : base(PROTO_TYPE)
    {
		m_iId = iId;
		m_iSlot = iSlot;
    }
    public override WitProtocol Clone()
    {
        return new EnterRoomRespond();
    }
    public override WitOctetsStream Marshal(WitOctetsStream rhsOS)
    {
		rhsOS.Write(m_iId);
		rhsOS.Write(m_iSlot);
        return rhsOS;
    }
    public override WitOctetsStream Unmarshal(WitOctetsStream rhsOS)
    {
		rhsOS.Read(ref m_iId);
		rhsOS.Read(ref m_iSlot);
        return rhsOS;
    }
};
