/*
 * Lazily created singleton that routes network packets. Scene views register themselves by ViewID,
 * and they register per protocol id as handlers. On a client, OnClientProtocol delivers a packet
 * to the registered handler whose ViewID matches the packet's ViewId, and otherwise to
 * onSystemProtocol. On a server, every packet is forwarded to clients chosen by its TargetId, and
 * a session close becomes a PlayerDisconnected packet sent the same way. Clear empties both tables
 * and drops the event subscribers, but leaves the view id counter, hostSid and allClientSidList as
 * they are.
 */
using System.Collections.Generic;
using UnityEngine;
using Melvolin;

/// <summary>
/// 该模块负责网络封包解析与分派
/// </summary>
public class MultiPlayerGameModule : INetworkModule
{
    static MultiPlayerGameModule m_pNetManager;

    private MultiPlayerGameModule() {
        registeredView = new Dictionary<uint,WNetworkViewBase>();
        dispatchMap = new Dictionary<ProtocolId,List<WNetworkViewBase>>();
    }

    public event HandleTcpProtocol onSystemProtocol;

    /// <summary>
    /// 注册的场景对象ID
    /// </summary>
    /// <value>The registered view.</value>
    Dictionary<uint, WNetworkViewBase> registeredView;
    /// <summary>
    /// 协议-场景对象的映射
    /// </summary>
    /// <value>The dispatch map.</value>
    Dictionary<ProtocolId, List<WNetworkViewBase>> dispatchMap;

    /// <summary>
    /// Next view id to hand out, shared by all callers; it starts at
    /// WNetworkViewBase.reservedMaxViewID and only grows.
    /// </summary>
    private static uint uid = WNetworkViewBase.reservedMaxViewID;

    // 服务器端需要：
    public List<uint> allClientSidList;

    /// <summary>
    /// 主机用户的sid
    /// </summary>
    public uint hostSid;


    public static MultiPlayerGameModule Instance
    {
        get
        {
            if (m_pNetManager == null)
            {
                m_pNetManager = new MultiPlayerGameModule();
            }
            return m_pNetManager;
        }
    }

    public void Init()
    {
    }

    public void Clear() 
    {
        registeredView.Clear();
        dispatchMap.Clear();
        onSystemProtocol = null;
    }

    /// <summary>
    /// 客户器端事件处理
    /// </summary>
    public bool ClientProcessEvent(EventUnit eventUnit)
    {
        // On disconnect, a FailedGame packet goes straight to the scene manager view, which must
        // be registered or the dictionary lookup throws.
        if (eventUnit.Type == SessionEvent.SESSION_CLOSE)
        {
            // 连接断开，Game场景退回主菜单，Lobby场景则断开房间逻辑
            registeredView[WNetworkViewBase.sceneManagerViewID]
                .HandleProtocols(new FailedGame(0, 0));

            return true;
        }
        else if (eventUnit.Type == SessionEvent.SESSION_PROTOCOL)
        {
            return OnClientProtocol(eventUnit.Sid, eventUnit.Protocol);
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// 服务器端事件处理
    /// </summary>
    public bool ServerProcessEvent(EventUnit eventUnit)
    {
        // A closed session is turned into a PlayerDisconnected packet for the scene manager view
        // and forwarded with sender sid 0. The sid is cast to byte, so only its low 8 bits
        // survive, e.g. 257 becomes 1.
        if (eventUnit.Type == SessionEvent.SESSION_CLOSE)
        {
            // 通知某玩家退出
            OnServerProtocol(0, new PlayerDisconnected(WNetworkViewBase.sceneManagerViewID,0, (byte)eventUnit.Sid));

            return true;
        }
        else if (eventUnit.Type == SessionEvent.SESSION_PROTOCOL)
        {
            return OnServerProtocol(eventUnit.Sid, eventUnit.Protocol);
        }
        else
        {
            return false;
        }
    }

    #region  分派客户端协议

    /// <summary>
    /// 分派封包到游戏场景对象
    /// </summary>
    /// <param name="iSid"></param>
    /// <param name="pProto"></param>
    /// <returns></returns>
    private bool OnClientProtocol(uint iSid,WitProtocol pProto)
    {
        // The first handler for this protocol whose ViewID equals the packet's ViewId wins; if
        // none matches, the packet falls through to the system handler.
        ProtocolId pid = (ProtocolId)pProto.Type;
        // 先检查是否是游戏场景对象的网络协议
        if (dispatchMap.ContainsKey(pid))
        {
            // 列表中
            foreach (var view in dispatchMap[pid])
            {
                // 由ViewID进行区分到指定对象
                if (view.ViewID == pProto.ViewId)
                {
                    view.HandleProtocols(pProto);
                    return true;
                }
            }
        }

        // 其他系统协议
        if (onSystemProtocol != null)
        {
            onSystemProtocol(iSid, pProto);
            return true;
        }

        // False only when no view matched and nothing subscribes to onSystemProtocol.
        return false;
    }

    /// <summary>
    /// 服务器端分派封包
    /// </summary>
    /// <param name="iSid"></param>
    /// <param name="pProto"></param>
    /// <returns></returns>
    private bool OnServerProtocol(uint iSid,WitProtocol pProto)
    {
        // 转发到指定目的地
        ForwardProtocol(pProto, iSid, (SendTarget)pProto.TargetId);

        // The server reports every packet as handled, whatever its target.
        return true;
    }

    #endregion

    #region  场景对象向模块的注册 由WNetworkViewBase调用

    /// <summary>
    /// 场景对象注册协议
    /// </summary>
    /// <param name="pid"></param>
    /// <param name="view"></param>
    public void RegisterProtocolHandler(ProtocolId pid,WNetworkViewBase view)
    {
        if (!dispatchMap.ContainsKey(pid))
        {
            dispatchMap.Add(pid, new List<WNetworkViewBase>());
        }

        // There is no duplicate check, so registering the same view twice for a protocol adds it
        // twice.
        dispatchMap[pid].Add(view);
    }

    public void UnRegisterProtocolHandler(ProtocolId pid, WNetworkViewBase view)
    {
        if (!dispatchMap.ContainsKey(pid))
        {
            return;
        }

        for (int i = 0; i < dispatchMap[pid].Count; ++i )
        {
            if (dispatchMap[pid][i] == view)
            {
                dispatchMap[pid].RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// 注册场景对象
    /// </summary>
    /// <param name="view"></param>
    public void RegisterNetworkView(WNetworkViewBase view)
    {
        // Dictionary.Add throws if another view already holds this ViewID.
        registeredView.Add(view.ViewID, view);
    }

    public void UnRegisterNetworkView(WNetworkViewBase view)
    {
        if (registeredView.ContainsKey(view.ViewID))
        {
            registeredView.Remove(view.ViewID);
        }
    }

    #endregion

    /// <summary>
    /// 在模块上查询场景对象实例
    /// </summary>
    /// <param name="viewID"></param>
    /// <returns></returns>
    public WNetworkViewBase FindViewInstance(uint viewID)
    {
        if (registeredView.ContainsKey(viewID))
        {
            return registeredView[viewID];
        }

        return null;
    }

    /// <summary>
    /// 查找网络场景对象的GmaeObject
    /// </summary>
    /// <param name="viewID"></param>
    /// <returns></returns>
    public GameObject FindNetViewObject(uint viewID)
    {
        if (registeredView.ContainsKey(viewID))
        {
            return registeredView[viewID].gameObject;
        }

        return null;
    }

    /// <summary>
    /// 获取可用的ViewID
    /// </summary>
    /// <returns></returns>
    public static uint GetNewViewID()
    {
        // Returns the current value, then increments it: the first call gives reservedMaxViewID
        // and each later call gives one more.
        return uid++;
    }

    private void ForwardProtocol(WitProtocol proto, uint senderSid, SendTarget target)
    {
        switch (target)
        {
            case SendTarget.All:
                // allClientSidList must be assigned before All or Others forwarding; for Others,
                // the original sender is skipped.
                foreach (uint sid in allClientSidList)
                {
                    ServerSendProtocol(proto, sid);
                }
                break;
            case SendTarget.Others:
                foreach (uint sid in allClientSidList)
                {
                    if (sid != senderSid)
                    {
                        ServerSendProtocol(proto, sid);
                    }
                }
                break;
            case SendTarget.Host:
                ServerSendProtocol(proto, NetworkManager.Instance.HostToSelfSid);
                break;
            default:
                break;
        }
    }

    private void ServerSendProtocol(WitProtocol pProto, uint sid)
    {  
        // The server's own Sid is swapped for HostToSelfSid, so a packet addressed to the server
        // itself is sent on HostToSelfSid instead.
        if (sid==NetworkManager.Instance.Sid)
        { // 自己是服务器并发给自己
            sid = NetworkManager.Instance.HostToSelfSid;
        }
        NetworkManager.Instance.SendProtocol(pProto, sid);
    }
}
