/// <summary>
/// Enemy behaviour states numbered 0 to 5, from birth to dying, plus an underground state.
/// </summary>
public enum EnemyActiveState
{ 
    Birthing = 0,
    Wondering,
    Chasing,
    Attacking,
    Dying,
    UnderGround
}
