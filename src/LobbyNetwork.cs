/*
 * Singleton module registered with NetworkManager for lobby and room TCP traffic. Its Client and
 * Server process methods turn session events into onConnectedToServer, onDisconnectedFromServer,
 * onClientDisconnected and onProtocol. LobbyInternetAgent and RoomInternetAgent both attach to
 * onProtocol, so each protocol reaches every current subscriber. Instance creates the object on
 * first use and returns that same object afterward.
 */
using System;

public class LobbyNetwork : INetworkModule
{
    //Initialization
    static LobbyNetwork m_pNetManager;
    private LobbyNetwork() { }

    public static LobbyNetwork Instance
    {
        get
        {
            if (m_pNetManager == null)
            {
                m_pNetManager = new LobbyNetwork();
            }
            return m_pNetManager;
        }
    }

    public void Init() { }

    /// <summary>
    /// Returns true for every event; unlisted types, and events with no subscriber, are skipped.
    /// </summary>
    public bool ClientProcessEvent(EventUnit eventUnit)
    {
        if (eventUnit.Type == SessionEvent.SESSION_CONNECT)
        {
            if (onConnectedToServer != null)
                onConnectedToServer.Invoke();
        }
        else if (eventUnit.Type == SessionEvent.SESSION_CLOSE)
        {
            if (onDisconnectedFromServer != null)
                onDisconnectedFromServer.Invoke();
        }
        else if (eventUnit.Type == SessionEvent.SESSION_PROTOCOL)
        {    
            if (onProtocol != null) 
                onProtocol.Invoke(eventUnit.Sid, eventUnit.Protocol);
        }

        return true;
    }

    /// <summary>
    /// Connect events are not forwarded on the server side.
    /// </summary>
    public bool ServerProcessEvent(EventUnit eventUnit)
    {
        if (eventUnit.Type == SessionEvent.SESSION_CLOSE)
        {
            if (onClientDisconnected != null)
                onClientDisconnected.Invoke(eventUnit.Sid);
        }
        else if (eventUnit.Type == SessionEvent.SESSION_PROTOCOL)
        {
            if (onProtocol != null)
                onProtocol.Invoke(eventUnit.Sid, eventUnit.Protocol);
        }

        return true;
    }

    //Moudule Event
    public event HandleTcpProtocol onProtocol;
    public event ClientHandleConnection onConnectedToServer;
    public event ServerHandleConnection onClientDisconnected;
    public event ClientHandleConnection onDisconnectedFromServer;
}
