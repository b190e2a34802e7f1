/*
 * Wraps a player's network info, builds the battle character data from it, and makes the model on
 * demand.
 */
using UnityEngine;

/// <summary>
/// 房间/多人战斗中的一名玩家：座位、名字、角色数据与模型
/// </summary>
public class MultiPlayerData
{
    private PlayerInfo info;

    public GameObject charModel;
    public GamingCharData charData;

    public MultiPlayerData(PlayerInfo playerInfo)
    {
        info = playerInfo;
        charData = new GamingCharData(info.m_sName, info.m_iCharID, info.m_iLevel, info.m_iGunID, info.m_iGunGrade, info.m_vInnate.ToArray());
    }

    public uint Slot
    {
        get { return (uint)info.m_iSlot; }
    }

    public string Name
    {
        get { return info.m_sName; }
    }

    // 互联网为服务器分配的用户ID，局域网为主机分配的会话ID
    public uint internetUID
    {
        get { return info.m_iId; }
    }

    // 按角色与枪械生成模型；自己沿用选人时留下的公用角色（退出房间时只移开不销毁）；其他玩家的模型放在otherPlayer层
    public GameObject GenerateModel(bool isMyPlayer)
    {
        // For one's own player, an existing object tagged Player is reused as is; if none is
        // found, or for other players, a new model is built.
        charModel = isMyPlayer ? GameObject.FindGameObjectWithTag("Player") : null;
        if (charModel != null)
            return charModel;
        WeaponData weaponData = StaticGameData.GetWeaponData(charData.gunID);
        // charID counts from 1, so it is lowered by one to index the stored character list.
        string charName = PlayerStoreData.Instance.charData[charData.charID - 1].charName;
        charModel = CharacterModelManager.CreateNewCharacter(charName + "-" + weaponData.weaponType, weaponData);
        if (!isMyPlayer)
        {
            charModel.layer = LayerMask.NameToLayer("otherPlayer");
        }
        return charModel;
    }
}
