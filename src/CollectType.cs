/// <summary>
/// Collection categories gold, weapon and character, bracketed by Null at 0 and Max.
/// </summary>
public enum CollectType
{
    Null = 0,
    Gold,
    Weapon,
    Char,
    Max
}
