/*
 * Runs the online lobby client. Start subscribes to LobbyNetwork's connection and protocol events,
 * starts a TCP client to the internet server on port 8009, and registers LobbyNetwork with
 * NetworkManager. A repeating 0.05 s call pumps NetworkManager.ProcessEvent, so the handlers run
 * from Unity's update loop. Once connected it sends the player's details, keeps
 * LobbyDataController's room list in step with server messages, and hands room creation or joining
 * to RoomDataController and RoomInternetAgent. The waitForRespond flag lets only one join or
 * create request be outstanding at a time.
 */
using UnityEngine;
using System.Collections;
using Melvolin;

public class LobbyInternetAgent : MonoBehaviour {
    private RoomDataController roomController;
    private LobbyDataController lobbyController;

    private bool connectedToServer = false;
    /// <summary>
    /// Starts true, so join and create clicks are ignored until SYNC_ROOM_LIST arrives and assigns
    /// PlayerID. Each reply that ends a request sets it back to false.
    /// </summary>
    private bool waitForRespond = true;

    void Awake()
    {
        roomController = base.GetComponent<RoomDataController>();
        lobbyController = base.GetComponent<LobbyDataController>();
        // Cleared on entry; a CREATE_ROOM_RE reply later sets it to true.
        NetworkManager.Instance.IsHost = false;
    }

    IEnumerator Start() {

        Debug.Log("Init Network Connection");
        // OnDestroy removes these same three handlers with newly built delegates, which works
        // because delegates to the same method and target compare equal.
        LobbyNetwork.Instance.onProtocol += new HandleTcpProtocol(OnTcpProtocol);
        LobbyNetwork.Instance.onConnectedToServer += new ClientHandleConnection(OnConnectedToServer);
        LobbyNetwork.Instance.onDisconnectedFromServer += new ClientHandleConnection(OnDisconnectFromServer);

        NetworkManager.Instance.StartClient(CsConst.INTERNET_SERVER_IP, 8009);

        NetworkManager.Instance.AddModule(LobbyNetwork.Instance);
        // Lobby traffic runs with this off; RoomInternetAgent.StartGame switches it on when a
        // match begins.
        NetworkManager.Instance.UseRemoteServer = false;

        InvokeRepeating("InvokeProccessProtocol", 0.05f, 0.05f);

        // Checks once a second for up to five seconds. For example, if the connection arrives
        // after 2.3 s, the loop exits with timeout 2 and no panel is shown. If nothing arrives,
        // timeout reaches 0 and the error panel opens.
        int timeout = 5;
        while (!connectedToServer && timeout > 0)
        {
            yield return new WaitForSeconds(1);
            --timeout;
        }

        if (timeout == 0 && !connectedToServer)
        {
            GetComponent<LobbySceneManager>().errorPanel.SetActive(true);
        }
    }

    void OnDestroy()
    {
        LobbyNetwork.Instance.onProtocol -= new HandleTcpProtocol(OnTcpProtocol);
        LobbyNetwork.Instance.onConnectedToServer -= new ClientHandleConnection(OnConnectedToServer);
        LobbyNetwork.Instance.onDisconnectedFromServer -= new ClientHandleConnection(OnDisconnectFromServer);
    }

    /// <summary>
    /// Called by InvokeRepeating; it drains NetworkManager's queued events, which is what makes the
    /// handlers in this class fire.
    /// </summary>
    private void InvokeProccessProtocol()
    {
        NetworkManager.Instance.ProcessEvent();
    }

    #region Handle Events

    /// <summary>
    /// hostID is the room id string used as the lobby key (m_iRoomId.ToString()), so it is parsed
    /// back to uint for ReqJoinRoom. A non-numeric string would throw in uint.Parse.
    /// </summary>
    private void OnClickRoomView(string hostID)
    {
        if (waitForRespond == false)
        {
            waitForRespond = true;
            NetworkManager.Instance.SendProtocol(new ReqJoinRoom(NetworkManager.Instance.PlayerID, uint.Parse(hostID)));
        }
    }

    private void OnCreateRoom()
    {
        if (waitForRespond == false)
        {
            NetworkManager.Instance.SendProtocol(new ReqCreateRoom(NetworkManager.Instance.PlayerID, 0, 0, 0));
            waitForRespond = true;
        }
    }

    /// <summary>
    /// Sends EnterGame and then the character info. The SYNC_ROOM_LIST case below is what later
    /// sets PlayerID and clears waitForRespond.
    /// </summary>
    private void OnConnectedToServer()
    {
        Debug.Log("On Connected To Server. Send EnterGame Protocol");
        NetworkManager.Instance.SendProtocol(new EnterGame(PlayerStoreData.Instance.playerName,string.Empty));
        NetworkManager.Instance.SendProtocol(new UploadPlayerInfo(PlayerStoreData.Instance.GetGamingCharData().ToPlayerInfo()));
        connectedToServer = true;
    }

    private void OnDisconnectFromServer()
    {
        GetComponent<LobbySceneManager>().errorPanel.SetActive(true);
    }

    /// <summary>
    /// While in a room, both this handler and RoomInternetAgent's are attached to
    /// LobbyNetwork.onProtocol, so a message such as LOBBY_UPDATE_ROOM updates the lobby list and
    /// the open room alike. Each case casts with as and relies on the type id matching the protocol
    /// class.
    /// </summary>
    private void OnTcpProtocol(uint sid, WitProtocol pProto)
    {
        ProtocolId id = (ProtocolId)pProto.Type;
        switch (id)
        {
            case ProtocolId.SYNC_ROOM_LIST:
                SyncAllRooms curProto = pProto as SyncAllRooms;
                NetworkManager.Instance.PlayerID = curProto.m_iUserId;
                Debug.Log("On Enter Lobby, Set PlayerID : " + NetworkManager.Instance.PlayerID);

                foreach (RoomShortInfo roomInfo in curProto.m_sRoomInfo)
                {
                    Debug.Log("Sync Room : " + roomInfo.m_iRoomId);
                    lobbyController.SetRoomData(roomInfo.m_iRoomId.ToString(), roomInfo);
                }
                waitForRespond = false;
                break;
            case ProtocolId.CREATE_ROOM_RE:
                CreateRoomRe createRoomReProto = pProto as CreateRoomRe;
                Debug.Log("Create Room : " + createRoomReProto.m_sRoomInfo.m_iRoomId);
                NetworkManager.Instance.IsHost = true;
                // RoomInternetAgent subscribes before the room is built, so in-room messages
                // processed after this reach it.
                GetComponent<RoomInternetAgent>().InitBeforeEnterRoom();
                roomController.CreateRoom(new LANGameRoomData(createRoomReProto.m_sRoomInfo));
                waitForRespond = false;
                break;
            case ProtocolId.LOBBY_ADD_ROOM:
                LobbyAddRoom addRoom = pProto as LobbyAddRoom;
                Debug.Log("Add Room : " + addRoom.m_sRoomInfo.m_iRoomId);
                lobbyController.SetRoomData(addRoom.m_sRoomInfo.m_iRoomId.ToString(), addRoom.m_sRoomInfo);
                break;
            case ProtocolId.LOBBY_SUB_ROOM:
                LobbySubRoom subRoom = pProto as LobbySubRoom;
                Debug.Log("Remove Room : " + subRoom.m_iRoomId);
                lobbyController.RemoveRoomData(subRoom.m_iRoomId.ToString());
                break;
            case ProtocolId.LOBBY_UPDATE_ROOM:
                LobbyUpdateRoom updateRoom = pProto as LobbyUpdateRoom;
                Debug.Log("Update Room : " + updateRoom.m_sRoomInfo.m_iRoomId + " | " + updateRoom.m_sRoomInfo.m_iPlayer);
                lobbyController.SetRoomData(updateRoom.m_sRoomInfo.m_iRoomId.ToString(), updateRoom.m_sRoomInfo);
                break;
            case ProtocolId.JOIN_ROOM_RE:
                JoinRoomRe joinRoomProto = pProto as JoinRoomRe;
                Debug.Log("Join Room Reply");
                // A seat number of 0 or less means the join was refused. The room isn't entered,
                // but the request is still closed so the player can try again.
                if (joinRoomProto.m_iRoomSeatNo > 0)
                {
                    GetComponent<RoomInternetAgent>().InitBeforeEnterRoom();
                    // Room data is looked up in the lobby cache by id, so the room must already be
                    // listed there.
                    roomController.EnterRoom(lobbyController.GetRoomData(joinRoomProto.m_sRoomInfo.m_iRoomId.ToString()), 
                                             joinRoomProto.m_iRoomSeatNo, 
                                             NetworkManager.Instance.PlayerID);
                }
                NetworkManager.Instance.IsHost = false ; 
                waitForRespond = false;
                break;
            case ProtocolId.ERR_NOTIFY:
                ErrNotify errorProto = pProto as ErrNotify;
                Debug.Log("ErrorProtocol : " + errorProto.m_iErrId + " | " + errorProto.m_iMode);
                break;
            default: break;
        }
    }
    #endregion
}
