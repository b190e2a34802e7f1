/// <summary>
/// Nine zombie states; Birthing is 0 and thus the default value.
/// </summary>
public enum ZombieState {
    Birthing,
    Idle,
    Wondering,
    Chasing,
    Attacking,
    HitBack,
    Dying,
    DieBlasting,
    UnderGround,
}
