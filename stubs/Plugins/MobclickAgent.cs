// Stands in for the Umeng analytics bridge (MobclickAgent): the game reports events to it; nothing is recorded or sent.
public static class MobclickAgent
{
	public static void OnBeginMission(int mapID) {}
	public static void OnEndMission() {}
	public static void OnMissionFullStarComplete(int mapID) {}
	public static void OnPayDiamond(int diamond) {}
	public static void OnBuyWeapon(int weaponID, string weaponName, string weaponType) {}
	public static void OnBuyItemInShop(int itemID, string itemName) {}
	public static void OnBuyResurrection(int deathCount) {}
	public static void OnUnlockChar(string charName, int playerLevel, bool byMoney) {}
	public static void OnUpgradeInnate(string innateName, int level) {}
	public static void OnUseItem(string itemName) {}
	public static void OnUseSkill(string skillName, string charName) {}
	public static void OnPlayerUpgrade(int level) {}
}
