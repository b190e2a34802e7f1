/// <summary>
/// Callback delegate types: one takes a Wit.WitProtocol, one also takes a uint sid, and one takes
/// nothing.
/// </summary>
public delegate void HandleProtocolDelgt(Melvolin.WitProtocol proto);
public delegate void HandleTcpProtocol(uint sid , Melvolin.WitProtocol pProto );


/// <summary>
/// Connect process request
/// </summary>
public delegate void ClientHandleConnection();
