/// <summary>
/// 文本资源（ChineseText/EnglishText）中的场景段名，用 ToString() 取段
/// </summary>
public enum SceneList
{
    Global,
    MainMenu,
    SelectCharacter,
    Task
}
