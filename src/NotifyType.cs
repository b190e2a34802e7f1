/// <summary>
/// Three notification kinds: Task is 0, Achievement 1, other 2.
/// </summary>
public enum NotifyType
{
    Task,
    Achievement,
    other
}
