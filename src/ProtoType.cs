/// <summary>
/// Each request's respond code is the request value plus one; RemoveHost is 4.
/// </summary>
internal enum ProtoType
{
    LocalIPRequest,
    LocalIPRequestRespond,
    HostInfoRequest,
    HostInfoRequestRespond,
    RemoveHost,
}
