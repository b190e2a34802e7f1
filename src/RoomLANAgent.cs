/*
 * Runs a LAN room over the shared NetworkManager. The host acts as the server: it answers join
 * requests, assigns seats and broadcasts the room state. A client asks to enter as soon as it
 * connects, then applies whatever the host sends. Start wires LobbyNetwork events to the handlers
 * and calls NetworkManager.ProcessEvent every 0.05 s. Starting a game swaps LobbyNetwork for
 * MultiPlayerGameModule; leaving sends the host or client notice before the connection closes.
 */
using UnityEngine;
using Melvolin;

/// <summary>
/// 局域网房间：房主即服务器，处理玩家进出房间、设置同步与开始游戏
/// </summary>
public class RoomLANAgent : MonoBehaviour
{
    private RoomDataController roomController;
    private LobbyDataController lobbyController;
    private LobbySceneManager sceneManager;

    // 同一物体上的其他组件可能在本组件之后才加入，所以在Start里获取
    void Start()
    {
        roomController = base.GetComponent<RoomDataController>();
        lobbyController = base.GetComponent<LobbyDataController>();
        sceneManager = base.GetComponent<LobbySceneManager>();

        LobbyNetwork.Instance.onProtocol += new HandleTcpProtocol(OnTcpProtocol);
        LobbyNetwork.Instance.onConnectedToServer += new ClientHandleConnection(OnConnectedToServer);
        LobbyNetwork.Instance.onDisconnectedFromServer += new ClientHandleConnection(OnDisconnectedFromServer);
        LobbyNetwork.Instance.onClientDisconnected += new ServerHandleConnection(OnPlayerLeave);

        InvokeRepeating("InvokeProccessProtocol", 0.05f, 0.05f);
    }

    void OnDestroy()
    {
        // Removing a newly built delegate works because delegates compare by target and method, so
        // these lines detach the handlers added in Start.
        LobbyNetwork.Instance.onProtocol -= new HandleTcpProtocol(OnTcpProtocol);
        LobbyNetwork.Instance.onConnectedToServer -= new ClientHandleConnection(OnConnectedToServer);
        LobbyNetwork.Instance.onDisconnectedFromServer -= new ClientHandleConnection(OnDisconnectedFromServer);
        LobbyNetwork.Instance.onClientDisconnected -= new ServerHandleConnection(OnPlayerLeave);
    }

    void OnApplicationPause()
    {
        // Quitting first sends the leave or close notice, so the other devices are not left
        // waiting on this seat.
        if (sceneManager.IsInRoom)
            QuitRoom();
    }

    void OnApplicationQuit()
    {
        if (sceneManager.IsInRoom)
            QuitRoom();
    }

    private void InvokeProccessProtocol()
    {
        NetworkManager.Instance.ProcessEvent();
    }

    #region Event Handler

    private void OnApplyGameSetting()
    {
        roomController.ApplyGameSetting();
        SyncRoom();
    }

    private void OnHostTryStartGame()
    {
        // Clients are told to enter the game before the room is withdrawn from the lobby over UDP.
        NetworkManager.Instance.BroadcastProtocol(new EnterGameScene(), roomController.clientPlayersSid);
        LobbyUdpClient.Instance.BroadCastProtocol(new CloseRoom());
        MultiPlayerGameModule.Instance.allClientSidList = roomController.clientPlayersSid;

        StartGame();

        // 房主自己也作为客户端连入，游戏协议经服务器转发
        NetworkManager.Instance.StartClient("127.0.0.1");
        MultiPlayerGameModule.Instance.allClientSidList.Add(NetworkManager.Instance.Sid);
    }

    private void OnBack()
    {
        if (sceneManager.IsInRoom)
        {
            QuitRoom();
        }
    }

    private void QuitRoom()
    {
        // The host closes the whole room over UDP, while a client tells the host which UID is
        // leaving.
        if (NetworkManager.Instance.IsHost)
            LobbyUdpClient.Instance.BroadCastProtocol(new CloseRoom());
        else
            NetworkManager.Instance.SendProtocol(new PlayerLeaveRoom(roomController.RoomPlayerManager.MyPlayer.internetUID));

        roomController.QuitRoom();
        NetworkManager.Instance.Close();
        // Cleared after Close, so the next room starts as a client unless it is made host again.
        NetworkManager.Instance.IsHost = false;
    }

    private void StartGame()
    {
        // The lobby module is removed before the game module is added, so lobby handlers stop
        // receiving protocols once play begins.
        NetworkManager.Instance.RemoveModule(LobbyNetwork.Instance);
        NetworkManager.Instance.AddModule(MultiPlayerGameModule.Instance);
        NetworkManager.Instance.UseRemoteServer = false;

        roomController.StartGame();
    }

    #endregion

    #region Host

    private void OnEnterRoomRequire(uint sid, PlayerInfo player)
    {
        // 满员则拒绝
        if (roomController.IsFull)
        {
            // Slot -1 tells the client the room is full; the client closes its connection on any
            // negative slot.
            NetworkManager.Instance.SendProtocol(new EnterRoomRespond(sid, -1), sid);
            return;
        }

        // The host overwrites the id and seat with its own session id and the first free seat,
        // whatever the client sent.
        player.m_iId = sid;
        player.m_iSlot = roomController.NextAvaliableSlot;
        NetworkManager.Instance.SendProtocol(new EnterRoomRespond(sid, (sbyte)player.m_iSlot), sid);

        // The newcomer is added only after these sends: it first hears about everyone already in
        // the room, including the host, and then the existing clients hear about it.
        foreach (MultiPlayerData p in roomController.RoomPlayerList)
        {
            PlayerInfo info = p.charData.ToPlayerInfo();
            info.m_iId = p.internetUID;
            info.m_iSlot = (int)p.Slot;
            NetworkManager.Instance.SendProtocol(new PlayerEnterRoom(info), sid);
        }
        NetworkManager.Instance.BroadcastProtocol(new PlayerEnterRoom(player), roomController.clientPlayersSid);

        roomController.AddPlayer(player, false);
        SyncRoom();
    }

    private void OnPlayerLeave(uint sid)
    {
        // Ignores leave events outside a room and for unknown sids, so a leave notice followed by
        // the TCP disconnect for the same player is handled once.
        if (!sceneManager.IsInRoom || roomController.RoomPlayerManager.GetPlayerByUID(sid) == null)
            return;

        roomController.RemovePlayer(sid);
        NetworkManager.Instance.BroadcastProtocol(new PlayerLeaveRoom(sid), roomController.clientPlayersSid);
        SyncRoom();
    }

    // 房间内玩家经TCP，大厅里的其他设备经UDP广播
    private void SyncRoom()
    {
        // The same RoomSync goes to players in the room over TCP and to lobby devices over UDP.
        RoomSync sync = roomController.RoomProtoData;
        NetworkManager.Instance.BroadcastProtocol(sync, roomController.clientPlayersSid);
        LobbyUdpClient.Instance.BroadCastProtocol(sync);
    }

    #endregion

    #region Client

    private void OnConnectedToServer()
    {
        // The host replaces this PlayerInfo's id and seat before it shares the info with the
        // others.
        NetworkManager.Instance.SendProtocol(new EnterRoomRequire(PlayerStoreData.Instance.GetGamingCharData().ToPlayerInfo()));
    }

    // 房主关闭了房间
    private void OnDisconnectedFromServer()
    {
        // Acts only while still in the room, so a disconnect that follows our own QuitRoom does
        // nothing more.
        if (sceneManager.IsInRoom)
        {
            roomController.QuitRoom();
            NetworkManager.Instance.Close();
        }
    }

    #endregion

    private void OnTcpProtocol(uint sid, WitProtocol pProto)
    {
        ProtocolId id = (ProtocolId)pProto.Type;
        Debug.Log("Receive Protocol " + id);

        switch (id)
        {
            case ProtocolId.REQ_ENTER_ROOM:
                OnEnterRoomRequire(sid, (pProto as EnterRoomRequire).m_sPlayer);
                break;
            case ProtocolId.ENTER_ROOM_RE:
                EnterRoomRespond respond = pProto as EnterRoomRespond;
                if (respond.m_iSlot < 0)
                {
                    NetworkManager.Instance.Close();
                }
                else
                {
                    // A LAN room is looked up by the address of the server we are connected to.
                    roomController.EnterRoom(lobbyController.GetRoomData(NetworkManager.Instance.ServerIP), respond.m_iSlot, respond.m_iId);
                }
                break;
            case ProtocolId.PLAYER_ENTER_ROOM:
                roomController.AddPlayer((pProto as PlayerEnterRoom).m_sPlayer, false);
                break;
            case ProtocolId.PLAYER_LEAVEROOM:
                // On the host, the sender's sid identifies who left, as for a disconnect; on a
                // client, the id inside the message does.
                if (NetworkManager.Instance.IsHost)
                    OnPlayerLeave(sid);
                else
                    roomController.RemovePlayer((pProto as PlayerLeaveRoom).m_iId);
                break;
            case ProtocolId.ROOM_SYNC:
                RoomSync sync = pProto as RoomSync;
                roomController.SyncRoomData(sync.m_iMode, sync.m_iMap, sync.m_iLevel);
                break;
            case ProtocolId.ENTER_GAME_SCENE:
                // Clients perform the same module swap as the host when told the game is starting.
                StartGame();
                break;
            default: break;
        }
    }
}
