/// <summary>
/// MissionData.ClearFlag 的取值：任务进度何时清零
/// </summary>
public enum ClearType
{
    ClearWhenEnter = 1  //一次性任务：每次进入关卡进度清零（0 为可跨关累计）
}
