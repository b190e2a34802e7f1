/// <summary>
/// Four zombie status kinds, numbered Stun 0 through Mad 3.
/// </summary>
public enum ZombieBuff
{
    Stun,
    Slowdown,
    Burning,
    Mad,
}
