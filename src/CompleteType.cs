/// <summary>
/// End-of-level mission conditions read by TaskModule.OnCompleteScene; values run from 0 to 9, then
/// Point is set to 11, so 10 has no name.
/// </summary>
public enum CompleteType
{
    Null = 0,
    Time, //时限
    Char, //限定人物
    HpPercent, //生命值统计
    HurtByMonster, //受到怪物攻击值
    HurtBySceneObj , //受到场景物件攻击值
    NoHurt, // 未受攻击
    Weapon, // 限制武器
    KillLess, // 限制小于某击杀数
    KillMore , // 限制大于击杀数
    Point = 11, // 得分
}
