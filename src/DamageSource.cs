/// <summary>
/// Origin of damage the player takes; TaskModule.OnHurted records monster ids or a scene-object
/// flag from it.
/// </summary>
public enum DamageSource
{
    Monster=0,
    SceneObj=1
}
