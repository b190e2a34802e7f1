/*
 * Runs a network load test inside Unity: each InternetRobot opens its own TCP session to the
 * internet server on port 8009, enters the game, creates or joins a room, then sends
 * PlayerTransformSync messages at a set rate and counts the syncs it receives. InternetStressTest
 * keeps the robot list, draws the IMGUI controls, calls Stimulate on each robot from Update and
 * pumps RobotNetwork event processing from FixedUpdate. StressTestLog is a shared, bounded log
 * that robots write to and the GUI shows.
 */
using System.Collections.Generic;
using UnityEngine;
using Melvolin;

public class InternetRobot
{
    /// <summary>
    /// CreateRoom always makes a new room; FindRoom first tries to join a listed room with fewer
    /// than 4 players.
    /// </summary>
    public enum TestStrategy
    {
        CreateRoom,
        FindRoom,
    }

    public uint TotalSendProtocolCount { get { return totalSendProtocolCount; } }
    public uint TotalRecieveProtocolCount { get { return totalRecieveProtocolCount; } }

    public uint ProtocolCountDifference
    {
        get
        {
            // The gap is computed branch by branch because both counters are unsigned and a plain
            // subtraction would wrap.
            if (strategy == TestStrategy.CreateRoom)
            {
                return totalRecieveProtocolCount > totalSendProtocolCount
                    ? totalRecieveProtocolCount - totalSendProtocolCount
                    : totalSendProtocolCount - totalRecieveProtocolCount;
            }
            else
            {
                // Each sent sync is weighted by 4 against the received count, e.g. 10 sent and 37
                // received gives 3.
                return (this.TotalSendProtocolCount * 4) - totalRecieveProtocolCount;
            }
        }
    }

    public uint PlayerID { get { return playerID; } }
    public uint RoomID
    {
        get { return roomID; }
        set { roomID = value; }
    }

    /// <summary>
    /// Also sets the period Stimulate uses: 4 per second gives 0.25 s between sends, and 0 gives
    /// infinity so the send loop never runs.
    /// </summary>
    public uint SendPerSec
    {
        get { return sendPerSec; }
        set
        {
            sendPerSec = value;
            if (value == 0)
            {
                this.secPerSend = float.PositiveInfinity;
            }
            else
            {
                this.secPerSend = 1.0f / (float)value;
            }
        }
    }

    public float ReceiveRate { get { return this.receiveRate; } }
    public uint ID { get { return this.session.Sid; } }

    public TestStrategy Strategy
    {
        get { return strategy; }
        set { strategy = value; }
    }

    /// <summary>
    /// Creates a session whose protocol and connection callbacks point at this robot and registers
    /// it with RobotNetwork before starting the TCP client; the guard only skips the call once a
    /// connection has been reported.
    /// </summary>
    public void Connect()
    {
        if (!this.connected)
        {
            session = new NetworkSession(
                                            new HandleTcpProtocol(this.OnProtocol),
                                            new RobotClientHandleConnection(this.HandleConnection)
                                            );
            RobotNetwork.Instance.RegisterSession(session);
            WitSessionManager.Instance.StartClient(new WitIpAddress(CsConst.INTERNET_SERVER_IP, 8009), WitSocketType.TCP, null);
        }
    }

    public void Disconnect()
    {
        // Set before the check so a connection that completes after this call is closed at once by
        // HandleConnection.
        this.removed = true;
        if (this.connected)
        {
            RobotNetwork.Instance.CloseSession(this.session);
        }
    }

    /// <summary>
    /// Called from Update while the global switch is on, and idle until a room result sets
    /// stimulate. Frame time accumulates and one sync goes out per elapsed period: with secPerSend
    /// 0.25 and a 0.6 s frame it sends twice and carries 0.1 s over.
    /// </summary>
    public void Stimulate()
    {
        if (stimulate)
        {
            timeAcumm += Time.deltaTime;

            while (timeAcumm > secPerSend)
            {
                session.SendStdProtocol(new PlayerTransformSync(0, 0, new WitVector3(0.1f, 0.1f, 1.1f), 0.5f));
                this.totalSendProtocolCount++;

                this.timeAcumm -= secPerSend;
            }
        }
    }

    /// <summary>
    /// On a fresh connection the robot enters the game and uploads the current character; the room
    /// list handled in OnProtocol then moves it into a room.
    /// </summary>
    private void HandleConnection(bool connected)
    {
        if (connected && this.removed)
        {
            WitSessionManager.Instance.CloseSession(session.Sid);
        }
        else if (connected)
        {
            StressTestLog.Log("[Robot] On Connected");
            this.connected = true;
            session.SendProtocol(new EnterGame("testPlayer", string.Empty));
            session.SendProtocol(new UploadPlayerInfo(PlayerStoreData.Instance.GetGamingCharData().ToPlayerInfo()));
        }
        else
        {
            StressTestLog.Log("[Robot] On Disconnected");
            this.connected = false;
        }
    }

    /// <summary>
    /// A create or successful join result records the room, starts sending and zeroes both counters
    /// so they cover only in-room traffic; each PLAYER_TRANS_SYNC adds one received.
    /// </summary>
    private void OnProtocol(uint sid, WitProtocol proto)
    {
        switch ((ProtocolId)proto.Type)
        {
            case ProtocolId.SYNC_ROOM_LIST:
                {
                    SyncAllRooms protocol = proto as SyncAllRooms;
                    this.playerID = protocol.m_iUserId;
                    StressTestLog.Log("[Robot] Connected to Server. Set ID: " + this.playerID);
                    if (this.strategy == TestStrategy.FindRoom)
                    {
                        foreach (var room in protocol.m_sRoomInfo)
                        {
                            // Joins the first room with fewer than 4 players and returns so no
                            // room is also created.
                            if (room.m_iPlayer < 4)
                            {
                                session.SendProtocol(new ReqJoinRoom(playerID, room.m_iRoomId));
                                return;
                            }
                        }
                    }

                    // Reached for CreateRoom, or for FindRoom when the list is empty or every room
                    // has 4 or more players.
                    session.SendProtocol(new ReqCreateRoom(playerID, 0, 0, 0));
                }
                break;
            case ProtocolId.CREATE_ROOM_RE:
                {
                    CreateRoomRe protocol = proto as CreateRoomRe;
                    StressTestLog.Log("[Robot " + this.playerID + "] Create Room. ID: " + protocol.m_sRoomInfo.m_iRoomId);
                    this.RoomID = protocol.m_sRoomInfo.m_iRoomId;
                    this.stimulate = true;
                    totalSendProtocolCount = 0;
                    totalRecieveProtocolCount = 0;
                }
                break;
            case ProtocolId.JOIN_ROOM_RE:
                {
                    JoinRoomRe protocol = proto as JoinRoomRe;
                    // Seat number 0 is treated as a failed join, and the robot creates its own
                    // room instead.
                    if (protocol.m_iRoomSeatNo == 0)
                    {
                        StressTestLog.Log("[Robot " + this.playerID + "] Join Room Failed : " + protocol.m_sRoomInfo.m_iRoomId);
                        session.SendProtocol(new ReqCreateRoom(playerID, 0, 0, 0));
                    }
                    else
                    {
                        StressTestLog.Log("[Robot " + this.playerID + "] Join Room. ID: " + protocol.m_sRoomInfo.m_iRoomId);
                        this.RoomID = protocol.m_sRoomInfo.m_iRoomId;
                        this.stimulate = true;
                        totalSendProtocolCount = 0;
                        totalRecieveProtocolCount = 0;
                    }
                }
                break;
            case ProtocolId.PLAYER_TRANS_SYNC:
                totalRecieveProtocolCount++;
                break;
        }
    }

    private bool stimulate;
    private bool connected;
    private bool removed;

    private float timeAcumm = 0;
    private float secPerSend = 1.0f;
    private uint sendPerSec = 1;

    private NetworkSession session;

    private uint totalSendProtocolCount;
    private uint totalRecieveProtocolCount;

    private uint playerID;
    private uint roomID;
    private int lastReceiveCount;
    private int lastCheckTime;
    private float receiveRate;

    private TestStrategy strategy;
}

public class StressTestLog
{
    public static List<string> Logs
    {
        get
        {
            if (logs == null)
            {
                logs = new List<string>(30);
            }
            return logs;
        }
    }

    /// <summary>
    /// Keeps at most 29 entries: when an add brings the count to 30 the oldest is dropped, so the
    /// 30th add leaves 29.
    /// </summary>
    public static void Log(string log)
    {
        Logs.Add(log);
        if (Logs.Count == 30)
        {
            Logs.RemoveAt(0);
        }
    }

    public static void OnGUI()
    {
        foreach (var log in Logs)
        {
            GUILayout.Label(log);
        }
    }

    private static List<string> logs;
}

public class InternetStressTest : MonoBehaviour
{
    /// <summary>
    /// Target sends per second per robot; it is truncated to uint when applied, so 12.7 becomes 12.
    /// </summary>
    public float protocolSendPreSecPreRobot = 1;

    private bool joinRoom;

    private void OnDestroy()
    {
        foreach (var robot in robotList)
        {
            robot.Disconnect();
        }
        RobotNetwork.Instance.Close();
    }

    private void OnGUI()
    {
        GUILayout.BeginHorizontal(GUILayout.Width(Screen.width));
        if (GUILayout.Button("Add Robot"))
        {
            InternetRobot robot = new InternetRobot();
            robot.SendPerSec = (uint)this.protocolSendPreSecPreRobot;
            robot.Strategy = joinRoom ? InternetRobot.TestStrategy.FindRoom : InternetRobot.TestStrategy.CreateRoom;
            robotList.Add(robot);
            robot.Connect();
        }
        if (GUILayout.Button("Clear All"))
        {
            // Robots are disconnected before being dropped, so one still connecting is marked
            // removed and closes its session when the connection arrives.
            foreach (var robot in robotList)
            {
                robot.Disconnect();
            }
            robotList.Clear();
        }

        joinRoom = GUILayout.Toggle(joinRoom, joinRoom ? "Join Room" : "Create Room", "Button");
        // Pauses or resumes all sending without touching each robot's own stimulate flag.
        stimulate = GUILayout.Toggle(stimulate, stimulate ? "Stop" : "Stimulate", "Button");

        // The scrollbar spans 1 to 80 with a thumb size of 1; any change is pushed to every
        // existing robot at once.
        float newProtocolPerSecPreRobot = GUILayout.HorizontalScrollbar(protocolSendPreSecPreRobot, 1.0f, 1.0f, 80.0f, GUILayout.Height(30));
        if (newProtocolPerSecPreRobot != protocolSendPreSecPreRobot)
        {
            protocolSendPreSecPreRobot = newProtocolPerSecPreRobot;
            uint iProtocol = (uint)newProtocolPerSecPreRobot;
            foreach (var robot in robotList)
            {
                robot.SendPerSec = iProtocol;
            }
        }

        GUILayout.Label((int)protocolSendPreSecPreRobot + "Protocols / Sec / Robot");
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal(GUILayout.Width(Screen.width));
        GUILayout.Label("Total Robot : " + robotList.Count);
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal(GUILayout.Width(Screen.width));
        GUILayout.BeginVertical(GUILayout.Width(Screen.width * 0.6f));
        foreach (var robot in robotList)
        {
            GUILayout.BeginHorizontal();

            GUILayout.Label("[Robot " + robot.PlayerID + "] [Room " + robot.RoomID + "]");
            GUILayout.Label("Total Send : " + robot.TotalSendProtocolCount);
            GUILayout.Label("Total Receive : " + robot.TotalRecieveProtocolCount);
            GUILayout.Label("Difference : " + robot.ProtocolCountDifference);

            GUILayout.EndHorizontal();
        }
        GUILayout.EndVertical();
        GUILayout.BeginVertical();
        StressTestLog.OnGUI();
        GUILayout.EndVertical();
        GUILayout.EndHorizontal();
    }

    private void Update()
    {
        // Stimulate Robots 
        if (stimulate)
        {
            foreach (var robot in robotList)
            {
                robot.Stimulate();
            }
        }
    }

    void FixedUpdate()
    {
        RobotNetwork.Instance.ProcessEvent();
    }

    private List<InternetRobot> robotList = new List<InternetRobot>();
    /// <summary>
    /// Global send switch, on by default.
    /// </summary>
    private bool stimulate = true;
}
