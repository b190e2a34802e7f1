/// <summary>
/// A plain pair of an UnlockType and its PayCount.
/// </summary>
public class UnlockClass
{
    public UnlockType UnlockType;
    public int PayCount;
}
