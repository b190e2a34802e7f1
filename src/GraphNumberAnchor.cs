/// <summary>
/// Top-edge anchor for drawn graphic numbers: left, middle or right.
/// </summary>
public enum GraphNumberAnchor
{
    LeftTop,
    MiddleTop,
    RightTop,
};
