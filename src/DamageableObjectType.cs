/// <summary>
/// Kinds of damageable objects, numbered 0 to 2: player, zombie or building.
/// </summary>
public enum DamageableObjectType
{
    Player,
    Zombie,
    Building
}
