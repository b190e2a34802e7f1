/*
 * Base class for components that receive routed network protocols. Assigning ViewID registers the
 * view and every ID in listenProtocols with MultiPlayerGameModule, and OnDestroy undoes both
 * registrations. Subclasses fill listenProtocols before ViewID is set and override
 * HandleProtocols, which does nothing by default.
 */
using UnityEngine;
using Melvolin;

public class WNetworkViewBase : MonoBehaviour
{
    /// <summary>
    /// Fixed view IDs; the scene-manager and scene-loader views assign 11 and 12 to themselves in
    /// Awake.
    /// </summary>
    public static readonly uint reservedPlayerMaxViewID = 9;
    public static readonly uint spawnerViewID = 10;
    public static readonly uint sceneManagerViewID = 11;
    public static readonly uint sceneLoaderViewID = 12;
    public static readonly uint teddyBearBeginViewID = 20;
    public static readonly uint reservedMaxViewID = 1000;
    public enum Axis { all, xz_rotationY }

    [HideInInspector]
    protected ProtocolId[] listenProtocols;

    uint viewID;
    public uint ViewID
    {
        get { return viewID; }
        set
        {
            viewID = value;
            MultiPlayerGameModule.Instance.RegisterNetworkView(this);
            RegisterAllProtocol();
        }
    }

    protected virtual void OnDestroy()
    {
        Debug.Log("[" + GetType() + "] On Destroy");
        MultiPlayerGameModule.Instance.UnRegisterNetworkView(this);
        UnRegisterAllProtocol();
    }

    public virtual void HandleProtocols(WitProtocol proto)
    {
    }

    void RegisterAllProtocol()
    {
        // A view whose list is still null registers no protocols, and filling the list later does
        // not register them.
        if (listenProtocols == null)
            return;

        foreach (var type in listenProtocols)
        {
            MultiPlayerGameModule.Instance.RegisterProtocolHandler(type, this);
        }
    }

    void UnRegisterAllProtocol()
    {
        if (listenProtocols == null)
            return;

        foreach (var type in listenProtocols)
        {
            MultiPlayerGameModule.Instance.UnRegisterProtocolHandler(type, this);
        }
    }
}
