/*
 * Fills the room screen. InitialUI blanks every seat label, then writes each present player's name
 * by seat. Update rereads the shared LANGameSetting every frame to show the mode, map and level.
 * Update does nothing until InitialUI has supplied a setting.
 */
using UnityEngine;

/// <summary>
/// 房间界面：房间名、当前模式/地图/难度、各座位的玩家名与模型位置
/// </summary>
public class RoomUIManager : MonoBehaviour
{
    public UILabel roomNameLabel;
    public UILabel modeLabel;
    public UILabel mapLabel;
    public UILabel levelLabel;
    public UILabel[] playerNames;       // 按座位号
    public Transform[] playerPositions; // 按座位号，玩家模型挂在这里
    public GameObject[] hostButtons;    // 只有房主能用：切换模式/地图/难度、修改、开始

    private LANGameSetting setting;

    public bool ButtonEnabled
    {
        set
        {
            foreach (GameObject btn in hostButtons)
                btn.SetActive(value);
        }
    }

    public void InitialUI(string roomName, LANGameSetting gameSetting, PlayerManager players)
    {
        setting = gameSetting;
        roomNameLabel.text = roomName;

        for (uint i = 0; i < playerNames.Length; ++i)
            SetPlayerName(i, string.Empty);
        foreach (MultiPlayerData p in players.PlayerList)
            SetPlayerName(p.Slot, p.Name);
    }

    public void SetPlayerName(uint slot, string name)
    {
        // slot must be below playerNames.Length, or the index throws.
        playerNames[slot].text = name;
    }

    // 设置会被房主按钮或同步协议修改，每帧刷新
    void Update()
    {
        if (setting == null)
            return;

        MultiMapData data = setting.MapData;
        // The mode text is looked up in the Lobby section under the map type's name.
        modeLabel.text = StaticGameScripts.GetSceneScript("Lobby").GetScript(data.MapType.ToString());
        mapLabel.text = data.SceneID.ToString();
        levelLabel.text = data.Level.ToString();
    }
}
