/// <summary>
/// Five panel kinds, numbered 0 for Dead through 4 for Shop.
/// </summary>
public enum PanelType 
{
    Dead,
    Pause,
    Setting,
    Balance,
    Shop, 
}
