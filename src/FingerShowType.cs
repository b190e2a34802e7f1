/// <summary>
/// Finger hint gestures numbered from 0: click, move, three pointing directions and two rotations.
/// </summary>
public enum FingerShowType
{ 
    Click = 0,
    Move,
    PointRight,
    PointDown,
    PointLeft,
    LeftRotate,
    RightRotate,
}
