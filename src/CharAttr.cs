/// <summary>
/// Character attribute ids: NULL is 0, HP to CRITODDS run from 1 to 6, and MAX shares CRITODDS's
/// value.
/// </summary>
public enum CharAttr
{
    NULL = 0 ,
	HP = 1 ,
    ATT ,
    DEFENSE ,
    LOAD ,
    MSPEED ,
    CRITODDS ,
    MAX = CRITODDS
}
