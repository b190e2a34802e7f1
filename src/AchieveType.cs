/// <summary>
/// Byte-sized achievement categories; Null and Max bracket the real kinds, Battle through Other.
/// </summary>
public enum AchieveType : byte
{
    Null = 0,
    Battle, // 战斗类（单天赋内容等）
    CompleteScene, //过关类
    Collect, // 收集类
    Growup, // 成长类
    Task, // 任务类
    Other,
    Max
}
