/*
 * Message 253 has the same layout as message 251: one PlayerInfo record with its own type number.
 * A null argument is replaced by an empty record, so Marshal and Unmarshal never get null.
 */
using Melvolin;

// csbroadcast only the host
public class PlayerEnterRoom : WitProtocol
{
	public PlayerInfo m_sPlayer;

    public const int PROTO_TYPE = 253;

    public PlayerEnterRoom(PlayerInfo sPlayer = null)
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
        return new PlayerEnterRoom();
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
