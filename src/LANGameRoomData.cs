/// <summary>
/// 大厅列表中的一个房间：设置序号之外还有房间名、人数、状态(1 = 游戏中)
/// </summary>
public class LANGameRoomData : LANGameSetting
{
    public string RoomName;
    public uint RoomID;
    public int PlayerCount;
    public int State;

    // 局域网房间，以主机地址区分，没有ID
    public LANGameRoomData(RoomInfo roomInfo)
        : base(roomInfo.m_iMode, roomInfo.m_iMap, roomInfo.m_iLevel)
    {
        // RoomID is not set from a LAN room and stays 0.
        RoomName = roomInfo.m_sRoomName;
        PlayerCount = roomInfo.m_iPlayer;
        State = roomInfo.m_iState;
    }

    // 互联网房间
    public LANGameRoomData(RoomShortInfo roomInfo)
        : base(roomInfo.m_iMode, roomInfo.m_iMap, roomInfo.m_iLevel)
    {
        RoomName = roomInfo.m_sRoomName;
        RoomID = roomInfo.m_iRoomId;
        PlayerCount = roomInfo.m_iPlayer;
        State = roomInfo.m_iState;
    }

    public RoomInfo ToRoomInfo()
    {
        // Mode, level, count and state are cast to byte and map to ushort, keeping only the low
        // bits, so they must fit 0–255 (map 0–65535); RoomID is left out.
        return new RoomInfo(RoomName, (byte)ModeIndex, (ushort)MapIndex, (byte)LevelIndex, (byte)PlayerCount, (byte)State);
    }
}
