/// <summary>
/// Thirteen player buff kinds, from DmgRebound 0 through CarryBatery 12.
/// </summary>
public enum PlayerBuff
{
    DmgRebound,
    SpeedFast,
    DmgAbsorb,
    ShootFast,
    ExtraHp,
    ExtraAttack,
    ExtraExp,
    Frozen,
    Invincible,
    CarryBurden,
    SpeedUp,
    ExtraGold,
    CarryBatery,
}
