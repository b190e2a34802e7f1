// 0: holding, 1: attacking, 2: reloading, 3: resting, 4: dying 
public enum CharacterUpperAnimState
{
    Holding = 0,
    Attacking,
    Reloading,
    Resting,
    Dying
}
