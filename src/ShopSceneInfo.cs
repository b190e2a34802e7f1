/*
 * Serializable shop settings: a default item ID and a starting category, Weapon.
 */
using System;

[Serializable]
public class ShopSceneInfo
{
	public int defaultItemID;

	public ShopCategory defaultCategory = ShopCategory.Weapon;
}
