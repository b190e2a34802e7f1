/// <summary>
/// Byte-sized send target: All is 0, Others 1, Host 2.
/// </summary>
public enum SendTarget : byte
{
    All,
    Others,
    Host,
}
