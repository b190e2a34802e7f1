/// <summary>
/// Growth categories, namely player level, weapon stars, and innate and skill max levels, between
/// Null and Max.
/// </summary>
public enum GrowupType
{
    Null = 0,
    Level,
    WeaponStar,
    InnateMaxLvl,
    SkillMaxLvl,
    Max
}
