/// <summary>
/// Board cases numbered from 0 in declared order, covering currency shortfalls, unlocks, character
/// switching, promotions and their failures, purchase packs, exiting, network and endless-mode
/// conditions, and download states.
/// </summary>
public enum Board
{
    NEED_GOLD,
    NEED_DIAMOND,
    NEED_DIAMOND_TO_BUY_GOLD,
    SWITCH_CHARACTER,
    UNLOCK_SCENE,
    UNLOCK_MAP,
    UNLOCK_CHARACTER,
    INNATE_REQDIAMOND,
    ITEM_RECOMMENDCHEESS,    // 推荐购买道具
    UNLOCK_ENDLESS_GAME_MODE,      // 开启无限模式
    SHOW_MISSION_TIP,
    WEAPON_PROMOTION,
    ITEM_PROMOTION,
    WEAPON_PROMOTION_FAIL,
    ITEM_PROMOTION_FAIL,
    EXIT_GAME,
    PURCHASE_PACK,
    //// 商店加载错误
    NET_INAVALIABLE,
    ENDLESS_GAME_MODE_CONDITION,
    DOWNLOAD_EXTERN_PACKAGE,
    DOWNLOAD_PROGRESS,
    DOWNLOAD_ERROR
}
