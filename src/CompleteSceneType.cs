/// <summary>
/// Level-clear statistic kinds, values 1 to 3: plain clear, health at finish, or time limit.
/// </summary>
public enum CompleteSceneType
{
    Null = 0,
    JustComplete, // 简单过关统计
    HpPercent, // 完成时生命值统计
    Time, // 时限统计
    Max
}
