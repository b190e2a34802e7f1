/// <summary>
/// Session events numbered 0 to 3 in declaration order, SESSION_START first.
/// </summary>
public enum SessionEvent
{
    SESSION_START,
    SESSION_CLOSE,
    SESSION_CONNECT,
    SESSION_PROTOCOL,
}
