/*
 * Fills a multiplayer pause panel. For LAN or inter games only, waking loads localized column
 * headings and a title keyed by the current map's type. Callers then show one row per player and
 * write each player's name, kills, deaths and gold into that row.
 */
using UnityEngine;

public class MultiScenePauseNGUI : MonoBehaviour
{

    public UIPanel pausePanel;

    public TextMesh titleText;

    public TextMesh categoryTextDeath;

    public TextMesh categoryTextGold;

    public TextMesh categoryTextKilled;

    public TextMesh categoryTextName;

    public UISprite[] rows;


    void Awake()
    {
        GameMode mode = GlobalPlayerInfo.Instance.currentGameMode;
        if (mode == GameMode.LANGame || mode == GameMode.InterGame)
            InitWords();
    }

    /// <summary>
    /// Finds the row's child named "textPlayer" plus the category, so the category must match a
    /// child name such as "Gold".
    /// </summary>
    public TextMesh GetTextItem(int playerIndex, string category)
    {
        return rows[playerIndex].transform.FindChild("textPlayer" + category).GetComponent<TextMesh>();
    }

    /// <summary>
    /// 設定多人暫停Panel 數值
    /// </summary>
    /// <param name="index">玩家Index</param>
    /// <param name="name">玩家名稱</param>
    /// <param name="kills">玩家擊倒敵方數</param>
    /// <param name="death">玩家死亡次數</param>
    /// <param name="gold">玩家收集金幣數</param>
    public void SetPlayerStatistics(int index,string name,int kills,int death,int gold)
    {
        GetTextItem(index, "Name").text = name;
        GetTextItem(index, "Killed").text = kills.ToString();
        GetTextItem(index, "Death").text = death.ToString();
        GetTextItem(index, "Gold").text = gold.ToString();
    }

    /// <summary>
    /// 設定玩家數量
    /// </summary>
    /// <param name="playerAmount">玩家數量</param>
    public void ShowPlayersInNumber(int playerAmount)
    {
        // Always walks rows 0 to 3, so rows needs four entries; playerAmount 2 shows rows 0 and 1
        // and hides 2 and 3.
        for (int i = 0; i < 4; i++)
            rows[i].gameObject.SetActive(i < playerAmount);
    }

    private void InitWords()
    {
        TextScript tx = StaticGameScripts.GetSceneScript("Balance");
        categoryTextDeath.text = tx.GetScript("DeathCount");
        categoryTextGold.text = tx.GetScript("CollectGold");
        categoryTextKilled.text = tx.GetScript("Kills");
        categoryTextName.text = tx.GetScript("Player");
        // The title key is the map type name of the current map's multiplayer data, read from the
        // "Lobby" texts.
        titleText.text = StaticGameScripts.GetSceneScript("Lobby").GetScript(StaticGameData.GetMultiDataByMapId(GameObject.Find("GlobalData").GetComponent<GlobalPlayerInfo>().currentMapID).MapType.ToString());
    }
}
