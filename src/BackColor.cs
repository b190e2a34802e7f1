/// <summary>
/// Background picture choices numbered 0 to 3: green, red, gray and orange.
/// </summary>
public enum BackColor
{
    greenPic = 0,
    redPic,
    grayPic,
    orangePic
};
