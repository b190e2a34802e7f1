/// <summary>
/// 文本资源中一段里的文字键名，用 ToString() 取文字
/// </summary>
public enum ScriptList
{
    Yes,
    Start,
    Buy,
    Setting,
    Loading,
    WaitOne,
    NotOpenPro,
    SingleStory,
    EndlessChallenge,
    /// <summary>
    /// ToString() of the member is the lookup key, so this spelling must match the text resource
    /// exactly.
    /// </summary>
    MulitGame,
    UnlockEndlessModeCondition,
    CheckNameWarn,
    CheckNameWarn01,
    TodayTask,
    Recommend,
    ChangeWeapon
}
