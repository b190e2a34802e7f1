/// <summary>
/// Item and item share value 0; the other members run 1 to 4.
/// </summary>
public enum ShouChongItemType {
    item,
    gold,
    diamond,
    Weapon,
    unLockChar,
    Item = item,
}
