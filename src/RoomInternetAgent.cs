/*
 * Handles the online room once the player has created or joined one. LobbyInternetAgent calls
 * InitBeforeEnterRoom, which subscribes to LobbyNetwork.onProtocol. In-room messages then add or
 * remove players, sync settings or leave the room through RoomDataController. ResetAfterExitRoom
 * or StartGame remove the subscription again. On START_GAME_RE, the lobby module is swapped for
 * MultiPlayerGameModule before the game scene loads.
 */
using UnityEngine;
using Melvolin;

public class RoomInternetAgent : MonoBehaviour
{
    private RoomDataController roomController;
    private LobbySceneManager sceneManager;

    /// <summary>
    /// Blocks repeated start requests; cleared only when a room is entered.
    /// </summary>
    private bool waitForRespond = false;
    /// <summary>
    /// True from InitBeforeEnterRoom until leaving or starting, so pausing or quitting while in a
    /// room sends the exit request.
    /// </summary>
    private bool inRoom = false;

    private void Awake()
    {
        roomController = base.GetComponent<RoomDataController>();
        sceneManager = base.GetComponent<LobbySceneManager>();
    }

    void OnApplicationPause()
    {
        if (inRoom)
            QuitRoom();
    }

    void OnApplicationQuit()
    {
        if (inRoom)
            QuitRoom();
    }

    public void InitBeforeEnterRoom()
    {
        LobbyNetwork.Instance.onProtocol += new HandleTcpProtocol(OnTcpProtocol);
        waitForRespond = false;
        inRoom = true;
    }

    public void ResetAfterExitRoom()
    {
        LobbyNetwork.Instance.onProtocol -= new HandleTcpProtocol(OnTcpProtocol);
        NetworkManager.Instance.IsHost = false;
        inRoom = false;
    }

    #region Event Handler

    private void OnApplyGameSetting()
    {
        // Copies the draft into the applied setting first, so the request carries the new indices.
        roomController.ApplyGameSetting();
        NetworkManager.Instance.SendProtocol(new ReqUpdateRoom(
                                                roomController.RoomID,
                                                roomController.GameModeIndex,
                                                roomController.GameMapIndex,
                                                roomController.GameLevelIndex));
    }

    private void OnHostTryStartGame()
    {
        if (waitForRespond == false)
        {
            NetworkManager.Instance.SendProtocol(new ReqStartGame(NetworkManager.Instance.PlayerID, roomController.RoomID));
            waitForRespond = true;
        }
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
        // Local cleanup runs before the request is sent, and the subscription is dropped
        // afterwards, so later messages no longer reach this room.
        roomController.QuitRoom();
        Debug.Log("Exit Room, player : " + NetworkManager.Instance.PlayerID + "room : " + roomController.RoomID);
        NetworkManager.Instance.SendProtocol(new ReqExitRoom(NetworkManager.Instance.PlayerID, roomController.RoomID));
        this.ResetAfterExitRoom();
    }

    private void StartGame()
    {
        // The lobby module is unregistered so lobby traffic stops being dispatched, and
        // UseRemoteServer turns on for the match.
        NetworkManager.Instance.RemoveModule(LobbyNetwork.Instance);
        NetworkManager.Instance.AddModule(MultiPlayerGameModule.Instance);
        NetworkManager.Instance.UseRemoteServer = true;
        LobbyNetwork.Instance.onProtocol -= new HandleTcpProtocol(OnTcpProtocol);
        inRoom = false;

        roomController.StartGame();
    }

    #endregion


    private void OnTcpProtocol(uint sid, WitProtocol pProto)
    {
        ProtocolId id = (ProtocolId)pProto.Type;
        Debug.Log("Receive Protocol " + (ProtocolId)pProto.Type);

        switch (id)
        {
            case ProtocolId.ERR_NOTIFY:
                ErrNotify errProto = pProto as ErrNotify;
                OnErrorNotify(errProto.m_iErrId);
                break;
            case ProtocolId.PLAYER_ENTER_ROOM:
                PlayerEnterRoom enterRoomProto = pProto as PlayerEnterRoom;
                roomController.AddPlayer(enterRoomProto.m_sPlayer, false);
                break;
            case ProtocolId.EXIT_ROOM_RE:
                ExitRoomRe exitRoomReProto = pProto as ExitRoomRe;
                roomController.RemovePlayer(exitRoomReProto.m_iUserId);
                break;
            case ProtocolId.SYNC_PALYER_INFO:
                SyncPlayerInfo syncPlayerInfo = pProto as SyncPlayerInfo;
                Debug.Log("Sync Player Info in Room ");
                // The own player was added on entry, so a sync about our own id is skipped to
                // avoid a second model.
                if (syncPlayerInfo.m_sPlayerInfo.m_iId != NetworkManager.Instance.PlayerID)
                {
                    roomController.AddPlayer(syncPlayerInfo.m_sPlayerInfo, false);
                }
                break;
            case ProtocolId.LOBBY_UPDATE_ROOM:
                LobbyUpdateRoom updateProto = pProto as LobbyUpdateRoom;
                // Updates for other rooms arrive here too and are ignored; LobbyInternetAgent
                // still applies them to the lobby list.
                if (updateProto.m_sRoomInfo.m_iRoomId == roomController.RoomID)
                {
                    roomController.SyncRoomData(updateProto.m_sRoomInfo.m_iMode, updateProto.m_sRoomInfo.m_iMap, updateProto.m_sRoomInfo.m_iLevel);
                }
                break;
            case ProtocolId.LOBBY_SUB_ROOM:
                LobbySubRoom subProto = pProto as LobbySubRoom;
                // Removal of the room we are in makes us leave it.
                if (subProto.m_iRoomId == roomController.RoomID)
                {
                    Debug.Log("Quit Room : " + subProto.m_iRoomId);
                    QuitRoom();
                }
                break;
            case ProtocolId.START_GAME_RE:
                StartGame();
                break;
            default: break;
        }
    }

    private void OnErrorNotify(ushort errorCode)
    {
        switch (errorCode)
        {
            // Error 201 makes the player leave the room; other codes are ignored.
            case 201:
                {
                    QuitRoom();
                    break;
                }
            default: break;
        }
    }
}
