/*
 * Manual IMGUI harness for exercising NetworkManager against the internet server.
 * TestInternetModule turns client session events into three delegates that TestInternet subscribes
 * to in Awake. The Connect button restarts NetworkManager with that module added and starts a
 * client on port 8009; the room list then triggers a room request, and its result enables sending.
 * Sent and received sync protocols are counted and shown with rolling per-second rates, and
 * canConnect doubles as the flag that keeps the rate coroutines running during a session.
 */
using System.Collections.Generic;
using Melvolin;
using UnityEngine;
using System.Collections;

/// <summary>
/// Network module adapter that passes client-side session events to delegates assigned by its
/// owner.
/// </summary>
public class TestInternetModule : INetworkModule
{
    public HandleTcpProtocol onProtocol;
    public ClientHandleConnection onConnected;
    public ClientHandleConnection onDisconnected;

    public TestInternetModule()
    {
    }

    public void Init() { }


    /// <summary>
    /// Client Mode
    /// </summary>
    public bool ClientProcessEvent(EventUnit unit)
    {
        // Dispatches connect, protocol and close events to the matching delegate and ignores other
        // types, always reporting the event as handled; invoking a delegate nobody subscribed to
        // throws NullReferenceException.
        if (unit.Type == SessionEvent.SESSION_CONNECT)
        {
            onConnected();
        }
        else if (unit.Type == SessionEvent.SESSION_PROTOCOL)
        {
            onProtocol(unit.Sid, unit.Protocol);
        }
        else if (unit.Type == SessionEvent.SESSION_CLOSE)
        {
            onDisconnected();
        }
        return true;
    }


    /// <summary>
    /// Server Mode
    /// </summary>
    public bool ServerProcessEvent(EventUnit eventUnit)
    {
        // Server side: connect events are ignored and protocol events go to ForwardProtocol with
        // the sender's session id; every event is reported as handled.
        if (eventUnit.Type == SessionEvent.SESSION_CONNECT)
        {
        }
        else if (eventUnit.Type == SessionEvent.SESSION_PROTOCOL)
        {
            ForwardProtocol(eventUnit.Sid, eventUnit.Protocol);
        }
        return true;
    }

    private void ForwardProtocol(uint senderSid, WitProtocol proto)
    {
    }

    private List<uint> connectedSid;
}

public class TestInternet : MonoBehaviour
{
    private void Awake()
    {
        clientLogs = new List<string>();
        recieveLogs = new List<string>();

        networkModule = new TestInternetModule();
        networkModule.onConnected += this.OnConnectedToServer;
        networkModule.onDisconnected += this.OnDisconnectedFromServer;
        networkModule.onProtocol += this.HandleProtocol;
    }

    private void Start()
    {
    }

    void OnGUI()
    {
        // OnGUI runs several times per frame; pumping events only in the Layout pass handles them
        // once per cycle and keeps state changes from altering the controls between Layout and
        // Repaint.
        if (Event.current.type == EventType.Layout)
        {
            NetworkManager.Instance.ProcessEvent();
        }

        GUILayout.BeginHorizontal(GUILayout.Width(Screen.width));

        // Enabled only while no session is active: ReConnectedServer clears canConnect and
        // OnDisconnectedFromServer sets it again.
        GUI.enabled = canConnect;
        if (GUILayout.Button("Connect"))
        {
            ReConnectedServer();
        }
        GUI.enabled = true;

        GUI.enabled = canSendProtocol;
        if (GUILayout.Button("Send One"))
        {
            SendTestProtocol();
        }

        // Only a switch from off to on restarts the burst coroutine, stopping any earlier one
        // first; switching off just clears autoSend, and the coroutine ends at its next loop
        // check.
        bool val = GUILayout.Toggle(autoSend, "Auto Send", "Button");
        if (val && autoSend != val)
        {
            autoSend = val;
            if (autoSendRoutine != null)
            {
                StopCoroutine(autoSendRoutine);
            }
            autoSendRoutine = StartCoroutine(SendTestProtocolConstantly());
        }
        autoSend = val;

        GUI.enabled = true;

        if (GUILayout.Button("Clear Log"))
        {
            clientLogs.Clear();
            recieveLogs.Clear();
        }

        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal(GUILayout.Width(Screen.width));

        GUILayout.BeginVertical(GUILayout.Width(Screen.width * 0.5f));
        GUILayout.Label("Send Protocols : " + testProtocolSendCounts + " Send Rate : " + sendRate.ToString("N2"));
        GUILayout.Button(string.Empty, GUILayout.Height(1));
        clientScrollPosition = GUILayout.BeginScrollView(clientScrollPosition);

        // Shows the newest 50 entries, newest first: with 120 entries it lists indices 119 down to
        // 70.
        int showLogCount = clientLogs.Count < 50 ? clientLogs.Count : 50;

        for (int i = 0; i < showLogCount; i++)
        {
            GUILayout.Label(clientLogs[clientLogs.Count - i - 1]);
        }

        GUILayout.EndScrollView();
        GUILayout.EndVertical();

        GUILayout.BeginVertical(GUILayout.Width(Screen.width * 0.5f));
        GUILayout.Label("Receive Protocols : " + testProtocolRecieveCounts + " Receive Rate : " + receiveRate.ToString("N2"));
        GUILayout.Button(string.Empty, GUILayout.Height(1));
        showLogCount = recieveLogs.Count < 50 ? recieveLogs.Count : 50;

        for (int i = 0; i < showLogCount; i++)
        {
            GUILayout.Label(recieveLogs[recieveLogs.Count - i - 1]);
        }
        GUILayout.EndVertical();
        GUILayout.EndHorizontal();

        GUILayout.Label("" + (testProtocolSendCounts - testProtocolRecieveCounts));
    }

    private void SendTestProtocol()
    {
        NetworkManager.Instance.SendProtocol(new PlayerTransformSync(0, 1, null, 0), 0);
        clientLogs.Add("Send TransformSync to Others");
        NetworkManager.Instance.SendProtocol(new PlayerMoveSync(0, 0, null), 0);
        clientLogs.Add("Send PlayerMoveSync to All");
        testProtocolSendCounts += 2;
    }

    /// <summary>
    /// Sends countPerInv10Sec move syncs every 0.1 s of game time while autoSend stays true; the
    /// default 100 gives about 1000 per second.
    /// </summary>
    private IEnumerator SendTestProtocolConstantly()
    {
        while (autoSend)
        {
            for (int i = 0; i < countPerInv10Sec; i++)
            {
                NetworkManager.Instance.SendProtocol(new PlayerMoveSync(0, 0, null), 0);
            }
            testProtocolSendCounts += countPerInv10Sec;
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Once per second, samples how many receives arrived since the last sample, keeps the latest
    /// 10 samples and averages them. The first sample is 0 because lastCount starts at the current
    /// count, so samples 0, 40, 50 give 30. Runs until canConnect turns true.
    /// </summary>
    private IEnumerator CalculateReceiveRate()
    {
        int lastCount = testProtocolRecieveCounts;
        List<int> countPerSec = new List<int>();

        while (!canConnect)
        {
            int newCount = testProtocolRecieveCounts - lastCount;
            lastCount = testProtocolRecieveCounts;
            countPerSec.Add(newCount);
            if (countPerSec.Count > 10)
            {
                countPerSec.RemoveAt(0);
            }

            int sum = 0;
            foreach (var countSec in countPerSec)
            {
                sum += countSec;
            }
            this.receiveRate = (float)sum / (float)countPerSec.Count;

            yield return new WaitForSeconds(1.0f);
        }
    }

    /// <summary>
    /// Same rolling ten-sample average as CalculateReceiveRate, taken over the send counter.
    /// </summary>
    private IEnumerator CalculateSendRate()
    {
        int lastCount = testProtocolSendCounts;
        List<int> countPerSec = new List<int>();

        while (!canConnect)
        {
            int newCount = testProtocolSendCounts - lastCount;
            lastCount = testProtocolSendCounts;
            countPerSec.Add(newCount);
            if (countPerSec.Count > 10)
            {
                countPerSec.RemoveAt(0);
            }

            int sum = 0;
            foreach (var countSec in countPerSec)
            {
                sum += countSec;
            }
            this.sendRate = (float)sum / (float)countPerSec.Count;

            yield return new WaitForSeconds(1.0f);
        }
    }

    /// <summary>
    /// Restarts NetworkManager with this module and connects as a client; both rate coroutines
    /// start here and stop once a disconnect sets canConnect back to true.
    /// </summary>
    private void ReConnectedServer()
    {
        NetworkManager.Instance.Close();
        NetworkManager.Instance.StartServer();
        NetworkManager.Instance.AddModule(networkModule);
        NetworkManager.Instance.StartClient(CsConst.INTERNET_SERVER_IP, 8009);

        this.canConnect = false;

        StartCoroutine(CalculateReceiveRate());
        StartCoroutine(CalculateSendRate());
    }

    /// <summary>
    /// Returns the UI to the unconnected state, detaches the module and clears the host and
    /// remote-server flags set by the room handlers.
    /// </summary>
    private void OnDisconnectedFromServer()
    {
        this.canConnect = true;
        this.canSendProtocol = false;
        NetworkManager.Instance.RemoveModule(networkModule);
        NetworkManager.Instance.IsHost = false;
        NetworkManager.Instance.UseRemoteServer = false;
    }

    private void OnConnectedToServer()
    {
        NetworkManager.Instance.SendProtocol(new EnterGame("testPlayer", string.Empty), 0);
        NetworkManager.Instance.SendProtocol(new UploadPlayerInfo(PlayerStoreData.Instance.GetGamingCharData().ToPlayerInfo()), 0);
    }

    /// <summary>
    /// A room list stores playerID and immediately requests a new room; create and join results
    /// enable sending, with only a create making this client host; both sync protocol types count
    /// as received.
    /// </summary>
    private void HandleProtocol(uint sid, WitProtocol pProto)
    {
        switch ((ProtocolId)pProto.Type)
        {
            case ProtocolId.SYNC_ROOM_LIST:
                {
                    SyncAllRooms protocol = pProto as SyncAllRooms;
                    this.playerID = protocol.m_iUserId;
                    recieveLogs.Add("Get Respond From Server. Set ID " + this.playerID);
                    clientLogs.Add("Create Room");
                    NetworkManager.Instance.SendProtocol(new ReqCreateRoom(this.playerID, 0, 0, 0), 0);
                }
                break;
            case ProtocolId.CREATE_ROOM_RE:
                {
                    CreateRoomRe protocol = pProto as CreateRoomRe;
                    recieveLogs.Add("Create Room Respond: " + protocol.m_sRoomInfo.m_iRoomId);
                    NetworkManager.Instance.IsHost = true;
                    NetworkManager.Instance.UseRemoteServer = true;

                    this.canSendProtocol = true;
                }
                break;
            case ProtocolId.JOIN_ROOM_RE:
                {
                    JoinRoomRe protocol = pProto as JoinRoomRe;
                    recieveLogs.Add("Join Room Respond: " + protocol.m_iRoomSeatNo);
                    NetworkManager.Instance.IsHost = false;
                    NetworkManager.Instance.UseRemoteServer = true;

                    this.canSendProtocol = true;
                }
                break;
            case ProtocolId.PLAYER_TRANS_SYNC:
                testProtocolRecieveCounts++;
                break;
            case ProtocolId.PLAYER_MOVE_SYNC:
                testProtocolRecieveCounts++;
                break;
        }
    }

    private List<string> clientLogs;
    private List<string> recieveLogs;

    private bool canConnect = true;
    private bool canSendProtocol;
    private bool autoSend;
    private Coroutine autoSendRoutine;

    private Vector2 clientScrollPosition = Vector2.zero;
    private Vector2 receiveScrollPosition = Vector2.zero;

    private int testProtocolSendCounts;
    private int testProtocolRecieveCounts;

    private float receiveRate;
    private float sendRate;
    public int countPerInv10Sec = 100;

    private TestInternetModule networkModule;

    private uint playerID;
}
