/// <summary>
/// Shop item categories; None is the zero value an unset field holds.
/// </summary>
public enum ShopCategory
{
	None,
	Weapon,
	Char,
	Power
}
