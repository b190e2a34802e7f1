/// <summary>
/// State keys for IStateMachine lookups, Alive explicitly 0 through Rebirth 5.
/// </summary>
public enum StateName
{
    Alive = 0,
    Shoot,
    Move,
    Idle,
    Die,
    Rebirth
}
