/// <summary>
/// Room error codes stored as ushort; CREATER_EXIT is explicitly 201.
/// </summary>
public enum RoomErr : ushort
{
    CREATER_EXIT = 201,
}
