/// <summary>
/// Prize currency kind; Gold is 0 and therefore the default.
/// </summary>
public enum Prizetype
{
    Gold,
    Diamond
}
