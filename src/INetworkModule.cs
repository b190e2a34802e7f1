/*
 * Network module contract: an Init call plus separate client and server handlers that each take an
 * EventUnit and return a bool.
 */
using UnityEngine;
using Melvolin;
public interface INetworkModule
{
    void Init();
    bool ClientProcessEvent(EventUnit unit);
    bool ServerProcessEvent(EventUnit unit);
}
