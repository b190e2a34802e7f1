/// <summary>
/// The Float modes are numbered 0 to 2 and the Tiled modes 3 to 5.
/// </summary>
public enum UVAnimType
{
    FloatX,
    FloatY,
    FloatXY,
    TiledX,
    TiledY,
    TiledXY,
}
