/*
 * Keeps the room's players in a fixed array indexed by seat, with mySlot marking the local
 * player's seat, or uint.MaxValue when there is none. The list properties build fresh lists from
 * the occupied seats, and the ID lists map those players to internetUID. Lookups by UID scan every
 * seat, and adding a player writes the seat directly, replacing any occupant.
 */
using System.Collections.Generic;

/// <summary>
/// 房间/多人战斗中的玩家列表，按座位号(Slot)存放
/// </summary>
public class PlayerManager
{
    private MultiPlayerData[] players;
    private uint mySlot = uint.MaxValue;

    public PlayerManager(int maxPlayer)
    {
        players = new MultiPlayerData[maxPlayer];
    }

    public MultiPlayerData MyPlayer
    {
        // uint.MaxValue is never below Length, so with no local player this returns null.
        get { return mySlot < players.Length ? players[mySlot] : null; }
    }

    // 返回新列表，调用者可在遍历时移除玩家
    public List<MultiPlayerData> PlayerList
    {
        get
        {
            List<MultiPlayerData> list = new List<MultiPlayerData>();
            foreach (MultiPlayerData p in players)
            {
                if (p != null)
                    list.Add(p);
            }
            return list;
        }
    }

    public List<MultiPlayerData> OtherPlayerList
    {
        get
        {
            List<MultiPlayerData> list = PlayerList;
            // With no local player this removes null, which the list never holds, so every player
            // is returned.
            list.Remove(MyPlayer);
            return list;
        }
    }

    public List<uint> PlayerIDList
    {
        get { return ToIDList(PlayerList); }
    }

    public List<uint> OtherPlayerIDList
    {
        get { return ToIDList(OtherPlayerList); }
    }

    public int CurrentPlayerNum
    {
        get { return PlayerList.Count; }
    }

    public bool IsFull
    {
        get { return NextAvaliableSlot() < 0; }
    }

    // 第一个空座位，满员返回-1
    public int NextAvaliableSlot()
    {
        for (int i = 0; i < players.Length; ++i)
        {
            if (players[i] == null)
                return i;
        }
        return -1;
    }

    public void AddMyPlayer(uint slot, MultiPlayerData player)
    {
        // slot must be below maxPlayer or the array write throws; an occupied seat is overwritten.
        players[slot] = player;
        mySlot = slot;
    }

    public void AddPlayer(uint slot, MultiPlayerData player)
    {
        players[slot] = player;
    }

    public void RemovePlayer(uint slot)
    {
        players[slot] = null;
        // Clearing the local seat also forgets which seat was ours, so MyPlayer becomes null.
        if (slot == mySlot)
            mySlot = uint.MaxValue;
    }

    public MultiPlayerData GetPlayerByUID(uint uid)
    {
        foreach (MultiPlayerData p in players)
        {
            if (p != null && p.internetUID == uid)
                return p;
        }
        return null;
    }

    // 局域网中玩家ID就是主机为其分配的会话ID(sid)
    public MultiPlayerData GetPlayerBySID(uint sid)
    {
        return GetPlayerByUID(sid);
    }

    private static List<uint> ToIDList(List<MultiPlayerData> list)
    {
        List<uint> ids = new List<uint>();
        foreach (MultiPlayerData p in list)
            ids.Add(p.internetUID);
        return ids;
    }
}
