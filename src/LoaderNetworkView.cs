/*
 * Forwards FINISH_LOADING notices, sent to the fixed scene-loader view ID, to the
 * MultiSceneSyncLoader along with the view ID of the player who finished.
 */
using UnityEngine;
using Melvolin;

public class LoaderNetworkView : WNetworkViewBase
{
    MultiSceneSyncLoader multiSceneLoader;

    void Awake()
    {
        listenProtocols = new ProtocolId[1];
        listenProtocols[0] = ProtocolId.FINISH_LOADING;

        // Assigned after listenProtocols so that the setter registers FINISH_LOADING.
        ViewID = WNetworkViewBase.sceneLoaderViewID;

        multiSceneLoader = GetComponent<MultiSceneSyncLoader>();

    }

    public override void HandleProtocols(WitProtocol proto)
    {
        if (proto.Type == (ushort)ProtocolId.FINISH_LOADING)
        {
            FinishLoading protocol = proto as FinishLoading;
            multiSceneLoader.OnPlayerFinishLoading(protocol.m_iPlayerViewId);
        }
    }
}
