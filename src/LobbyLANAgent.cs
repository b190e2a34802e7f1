/*
 * Runs lobby discovery on a local network over UDP broadcasts. Start subscribes to LobbyUdpClient,
 * opens it on UDP_PORT and, a second later, broadcasts requests for the local address and for open
 * rooms. A repeating 0.05 s call drains received datagrams into OnUdpProtocol. Rooms are stored in
 * LobbyDataController keyed by the sender's IP, which is also the address used to reach a host
 * over TCP. Creating a room starts a local TCP server and announces the room by broadcast.
 */
using UnityEngine;
using System.Collections;
using Melvolin;

public class LobbyLANAgent : MonoBehaviour {

    private LobbyDataController lobbyController;
    private RoomDataController roomController;

    void Awake()
    {
        lobbyController = base.GetComponent<LobbyDataController>();
        roomController = base.GetComponent<RoomDataController>();
    }

    IEnumerator Start()
    {
        InvokeRepeating("InvokeProccessUdpProtocol", 0.05f, 0.05f);
        LobbyUdpClient.Instance.onUdpProtocol += new LobbyUdpClient.HandleUdpProtocol(OnUdpProtocol);
        LobbyUdpClient.Instance.Init(CsConst.UDP_PORT);

        // Gives the UDP session a second before the first broadcasts go out.
        yield return new WaitForSeconds(1);

        LobbyUdpClient.Instance.BroadCastProtocol(new RequestIP());
        LobbyUdpClient.Instance.BroadCastProtocol(new RequestRoom());
    }

    void OnDestroy()
    {
        // Close clears the session, so a later Init, for example from another scene, creates a
        // fresh one.
        CancelInvoke("InvokeProccessUdpProtocol");
        LobbyUdpClient.Instance.onUdpProtocol -= new LobbyUdpClient.HandleUdpProtocol(OnUdpProtocol);
        LobbyUdpClient.Instance.Close();
    }

    #region Handle Events

    /// <summary>
    /// Here hostID is the host's IP, because LAN rooms are keyed by sender address, so it goes
    /// straight to StartClient.
    /// </summary>
    private void OnClickRoomView(string hostID)
    {
        NetworkManager.Instance.AddModule(LobbyNetwork.Instance);
        NetworkManager.Instance.StartClient(hostID, CsConst.HOST_PORT);
        NetworkManager.Instance.IsHost = false;
    }

    private void OnCreateRoom()
    {
        NetworkManager.Instance.AddModule(LobbyNetwork.Instance);
        try
        {
            // If the server fails to start, by a false return or an exception, the room is neither
            // announced nor created and IsHost is left unchanged. LobbyNetwork stays registered
            // either way.
            if (!NetworkManager.Instance.StartServer())
            {
                return;
            }
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex);
            return;
        }
        NetworkManager.Instance.IsHost = true;

        // The broadcast lets other lobbies list this room under this machine's IP without asking
        // for it.
        RoomInfo roomInfo = new RoomInfo(PlayerStoreData.Instance.playerName, 0, 0, 0, 1, 0);
        LobbyUdpClient.Instance.BroadCastProtocol(new CreateRoom(roomInfo));
        roomController.CreateRoom(new LANGameRoomData(roomInfo));
    }

    private void InvokeProccessUdpProtocol()
    {
        LobbyUdpClient.Instance.ProcessEvent();
    }

    private void OnUdpProtocol(WitProtocol pProto, WitIpAddress pAddr)
    {
        Debug.Log("Handle Udp Protocol : " + (ProtocolId)pProto.Type + " | " + pAddr.Ip);
        switch ((ProtocolId)pProto.Type)
        {
            case ProtocolId.ROOM_REQUEST:
                // Only a machine that hosts a room answers, and it replies to the asker directly
                // rather than by broadcast.
                if (lobbyController.MyRoom != null)
                {
                    LobbyUdpClient.Instance.SendProtocol(new RequestRoomRe(lobbyController.MyRoom.ToRoomInfo()), pAddr);
                }
                break;
            case ProtocolId.ROOM_REQUEST_RE:
                RequestRoomRe requestroomProto = pProto as RequestRoomRe;
                lobbyController.SetRoomData(pAddr.Ip, requestroomProto.m_sRoom);
                break;
            case ProtocolId.REQUEST_IP:
                // Sends back the asker's address as seen from here, which is how a machine learns
                // its own LAN IP.
                LobbyUdpClient.Instance.SendProtocol(new RespondIpRequest(pAddr.Ip), pAddr);
                break;
            case ProtocolId.RESPOND_IP_REQUEST:
                RespondIpRequest ipRequestReplyProto = pProto as RespondIpRequest;
                // The first reply wins; later replies don't overwrite LocalIP.
                if (lobbyController.LocalIP == null)
                {
                    lobbyController.LocalIP = ipRequestReplyProto.m_strIP;
                }
                break;
            case ProtocolId.ROOM_CREATE:
                CreateRoom createRoomProto = pProto as CreateRoom;
                lobbyController.SetRoomData(pAddr.Ip, createRoomProto.m_sRoom);
                break;
            case ProtocolId.ROOM_CLOSE:
                // A close carries no payload; the sender's IP alone identifies the room to drop.
                lobbyController.RemoveRoomData(pAddr.Ip);
                break;
            case ProtocolId.ROOM_SYNC:
                RoomSync roomSyncProto = pProto as RoomSync;
                lobbyController.SyncRoomData(pAddr.Ip,
                    roomSyncProto.m_iMode,
                    roomSyncProto.m_iMap,
                    roomSyncProto.m_iLevel,
            roomSyncProto.m_iPlayerCount, roomSyncProto.m_iState);
                break;
            default: break;
        }
    }
    #endregion
}
