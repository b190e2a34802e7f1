/*
 * Message 251 carries one PlayerInfo record, written and read as a single nested value. When no
 * record is given, the constructor makes an empty one, so Marshal and Unmarshal never pass null.
 */
using Melvolin;

// client send to lobby
public class EnterRoomRequire : WitProtocol
{
	public PlayerInfo m_sPlayer;

    public const int PROTO_TYPE = 251;
    
    public EnterRoomRequire(PlayerInfo sPlayer = null) 
		: base(PROTO_TYPE)
    {
		if (null == sPlayer)
		{
			m_sPlayer = new PlayerInfo();
		}
		else
		{
			m_sPlayer = sPlayer;
		}
    }
    public override WitProtocol Clone()
    {
		return new EnterRoomRequire();
    }
    public override WitOctetsStream Marshal(WitOctetsStream rhsOS)
    {
		rhsOS.Write(m_sPlayer);
        return rhsOS;
    }
    public override WitOctetsStream Unmarshal(WitOctetsStream rhsOS)
    {
		rhsOS.Read(m_sPlayer);
        return rhsOS;
    }
};
