/// <summary>
/// Two-value multiplayer state; Waiting is 0 and so the default.
/// </summary>
public enum MultiPlayState
{
    Waiting,
    Playing,
}
