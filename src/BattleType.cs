/// <summary>
/// Battle mission kinds 1 to 5, between Null and Max; TaskModule matches DestoryObj, value 3,
/// against ObjMainType.
/// </summary>
public enum BattleType : int
{
    Null = 0,
    JustKill,
    KillByObj,
    DestoryObj,
    UseItem,
    UseSkill,
    Max
}
