/// <summary>
/// Null is 0, and Max equals 2, the count of members before it.
/// </summary>
public enum Other
{
    Null,
    TotalTime,
    Max,
}
