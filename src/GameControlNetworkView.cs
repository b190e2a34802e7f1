/*
 * Turns game-flow protocols into calls on the MultiSceneManager on the same object. Two paths feed
 * it. Protocols addressed to the fixed scene-manager view ID arrive through HandleProtocols.
 * System protocols for the whole connection arrive through OnGameControlProtocol, which is
 * subscribed in Awake and unsubscribed in OnDestroy.
 */
using UnityEngine;
using Melvolin;

public class GameControlNetworkView : WNetworkViewBase
{
    MultiSceneManager sceneManager;

    void Awake()
    {
        listenProtocols = new ProtocolId[5];
        for (int i = 0; i < (int)eOpeationType.GAME_CONTROL_TYPE_MAX; ++ i)
        {
            listenProtocols[i] = (ProtocolId)(ushort)((int)ProtocolId.END_GAME + i);
        }

        // Slot 4 is written after the loop, so it holds SET_ITEM_VIEW_ID whatever the loop put
        // there.
        listenProtocols[4] = ProtocolId.SET_ITEM_VIEW_ID;

        // Set after listenProtocols is filled because the ViewID setter registers the current list
        // with the module at that moment.
        ViewID = WNetworkViewBase.sceneManagerViewID;

        sceneManager = GetComponent<MultiSceneManager>();

        //listen to all tcp protocol;
        MultiPlayerGameModule.Instance.onSystemProtocol += OnGameControlProtocol;
    }

    protected override void OnDestroy()
    {
        Debug.Log("[GameControlNetworkView] On Destroy");

        MultiPlayerGameModule.Instance.onSystemProtocol -= OnGameControlProtocol;
    }

    public override void HandleProtocols(WitProtocol proto)
    {
        ProtocolId protoType = (ProtocolId)(proto.Type);

        switch (protoType)
        {
            case ProtocolId.SET_ITEM_VIEW_ID:
                SetSceneItemID setIDProto = proto as SetSceneItemID;
                sceneManager.OnSetItemViewID(setIDProto.m_sItemName, setIDProto.m_iItemViewID);
                break;

            case ProtocolId.START_BATTLE:
                sceneManager.StartGame();
                break;
            case ProtocolId.FINISH_GAME:
                sceneManager.OnFinishGame();
                break;
            case ProtocolId.FAILED_GAME:
                sceneManager.OnFailedGame();
                break;
            case ProtocolId.PLAYER_DISCONNECTED:
                PlayerDisconnected disProto = proto as PlayerDisconnected;
                // LAN and internet games report the same disconnect through different
                // scene-manager handlers, and both receive the player's session ID.
                if (GlobalPlayerInfo.Instance.currentGameMode == GameMode.LANGame)
                {
                    sceneManager.OnPlayerDisconnected(disProto.m_iPlayerSID);
                }
                else
                {
                    sceneManager.OnInternetPlayerDisconnect(disProto.m_iPlayerSID);
                }
                break;
            default:
                break;
        }
    }

    void OnGameControlProtocol(uint sid, WitProtocol proto)
    {
        ProtocolId protoType = (ProtocolId)(proto.Type);

        switch (protoType)
        {
            // A reply to ending the game is handled the same way as a failed game.
            case ProtocolId.END_GAME_RE:
                sceneManager.OnFailedGame();
                break;
            case ProtocolId.EXIT_ROOM_RE:
                sceneManager.OnInternetPlayerDisconnect((proto as ExitRoomRe).m_iUserId);
                break;
            default:
                break;
        }
    }
}
