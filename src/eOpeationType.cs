/*
 * How many consecutive protocol ids a network view listens to from its first one on: the item
 * view from DAMAGE_ITEM (damage, gold drop, item drop), the game control view from END_GAME
 * (start battle, finish, fail, player disconnected).
 */
public enum eOpeationType
{
	ITEM_TYPE_MAX = 3,
	GAME_CONTROL_TYPE_MAX = 4,
}
