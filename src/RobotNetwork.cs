/*
 * Singleton network proxy that collects session events into a mutex-guarded buffer and dispatches
 * them on whichever thread calls ProcessEvent. Sessions are queued by RegisterSession before they
 * connect. Each connect event binds the oldest waiting session to the new id, so sessions must be
 * registered in the order their connections complete. Protocol and close events are then routed by
 * id.
 */
using Melvolin;
using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;
public class RobotNetwork : WitNetworkProxy
{
    // private counstruction
    private RobotNetwork()
    {
        Register.RegisterProtocol();

        bufferMutex = new Mutex();
        networkEventBuffer = new List<EventUnit>();
        robotSessions = new Dictionary<uint, NetworkSession>();
        waitForRegisterQueue = new List<NetworkSession>();
    }

    // singleton access
    public static RobotNetwork Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new RobotNetwork();
                // The proxy is handed to the session manager on first access, so no callbacks
                // reach it before Instance is first read.
                WitSessionManager.Instance.SetClientNetworkProxy(_instance);
            }

            return _instance;
        }
    }

    /// <summary>
    /// Only queues the session; it gets an id when the next connect event is processed.
    /// </summary>
    public void RegisterSession(NetworkSession session)
    {
        waitForRegisterQueue.Add(session);
    }


    public void CloseSession(NetworkSession session)
    {
        if (robotSessions.ContainsKey(session.Sid))
        {
            robotSessions.Remove(session.Sid);
        }

        // The manager is asked to close even when the id was never mapped; a close event for it
        // arriving later then logs an error.
        WitSessionManager.Instance.CloseSession(session.Sid);
    }

    public void Close()
    {
        WitSessionManager.Instance.CloseAllSession();
    }

    public void ProcessEvent()
    {
        bufferMutex.WaitOne();
        // Copies and clears under the lock, then dispatches outside it, so threads adding events
        // wait only for the copy and not for handler code.
        List<EventUnit> foreachBuffer = new List<EventUnit>(networkEventBuffer);
        networkEventBuffer.Clear();
        bufferMutex.ReleaseMutex();

        foreach (var eventUnit in foreachBuffer)
        {
            if (eventUnit.Type == SessionEvent.SESSION_PROTOCOL)
            {
                if (robotSessions.ContainsKey(eventUnit.Sid))
                {
                    robotSessions[eventUnit.Sid].HandleProtocol(eventUnit.Protocol);
                }
                else
                {
                    Debug.LogError("No Session Registered On Session Protocol " + eventUnit.Sid);
                }
            }
            else if (eventUnit.Type == SessionEvent.SESSION_CONNECT)
            {
                // A connect with an empty queue is dropped with an error, and later events for
                // that id also log errors.
                if (waitForRegisterQueue.Count > 0)
                {
                    // Add throws if the id is already mapped.
                    robotSessions.Add(eventUnit.Sid, waitForRegisterQueue[0]);
                    waitForRegisterQueue.RemoveAt(0);
                    if (robotSessions.ContainsKey(eventUnit.Sid))
                    {
                        robotSessions[eventUnit.Sid].HandleConnection(eventUnit.Sid);
                    }
                }
                else
                {
                    Debug.LogError("No Session Registered On Session Connected " + eventUnit.Sid);
                }
            }
            else if (eventUnit.Type == SessionEvent.SESSION_CLOSE)
            {
                if (robotSessions.ContainsKey(eventUnit.Sid))
                {
                    robotSessions[eventUnit.Sid].HandleDisconnection();
                    robotSessions.Remove(eventUnit.Sid);
                }
                else
                {
                    Debug.LogError("No Session Registered On Session Close " + eventUnit.Sid);
                }
            }
        }
    }

    public override bool OnSessionStart(uint iSid, WitSessionType iSessionType, WitSocketType iSocketType, WitIpAddress pAddr)
    {
        return true;
    }

    public override bool OnSessionClose(uint iSid)
    {
        // Only appends under the lock; dispatch happens later in ProcessEvent.
        bufferMutex.WaitOne();
        networkEventBuffer.Add(new EventUnit(SessionEvent.SESSION_CLOSE, iSid, null));
        bufferMutex.ReleaseMutex();
        return true;
    }

    public override bool OnSessionConnect(uint iSid)
    {
        bufferMutex.WaitOne();
        networkEventBuffer.Add(new EventUnit(SessionEvent.SESSION_CONNECT, iSid, null));
        bufferMutex.ReleaseMutex();
        return true;
    }

    public override bool OnSessionProtocol(uint iSid, WitProtocol pProto, WitIpAddress pAddr)
    {
        bufferMutex.WaitOne();
        networkEventBuffer.Add(new EventUnit(SessionEvent.SESSION_PROTOCOL, iSid, pProto));
        bufferMutex.ReleaseMutex();
        return true;
    }


    /// <summary>
    /// Guards only networkEventBuffer; robotSessions and the wait queue are used without it, so
    /// RegisterSession, CloseSession and ProcessEvent belong on one thread.
    /// </summary>
    private Mutex bufferMutex;
    private List<EventUnit> networkEventBuffer;

    private Dictionary<uint, NetworkSession> robotSessions;
    private List<NetworkSession> waitForRegisterQueue;

    private static RobotNetwork _instance;
}
