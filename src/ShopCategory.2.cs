/// <summary>
/// Five shop categories, numbered Melee 0 through Innate 4.
/// </summary>
public enum ShopCategory {
    Melee,
    Weapon,
    Skill,
    Package,
    Innate,
}
