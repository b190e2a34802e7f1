/*
 * Message 256 carries only a uint id, which defaults to 0. Unmarshal reads it back by reference
 * into the same field that Marshal writes.
 */
using Melvolin;

// disconnect/quit
public class PlayerLeaveRoom : WitProtocol
{
	public uint m_iId;

    public const int PROTO_TYPE = 256;

    public PlayerLeaveRoom(uint iId = 0)
        : base(PROTO_TYPE)
    {
		m_iId = iId;
    }
    public override WitProtocol Clone()
    {
        return new PlayerLeaveRoom();
    }
    public override WitOctetsStream Marshal(WitOctetsStream rhsOS)
    {
		rhsOS.Write(m_iId);
        return rhsOS;
    }
    public override WitOctetsStream Unmarshal(WitOctetsStream rhsOS)
    {
		rhsOS.Read(ref m_iId);
        return rhsOS;
    }
};
