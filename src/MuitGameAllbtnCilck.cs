/*
 * Handles button clicks on the multiplayer start panels, picking the action by the clicked
 * object's name. Start caches the StartSenceEventHandle on btnMuitGame and the GlobalPlayerInfo,
 * and the handlers use them to set the game mode and show or hide panels by name. The name panel
 * checks the typed player name, stores it and starts loading the hero selection level.
 */
using UnityEngine;
using System.Text.RegularExpressions;

public class MuitGameAllbtnCilck : MonoBehaviour {

    private StartSenceEventHandle senceEvent;
    private GlobalPlayerInfo playerInfo;
    public MuitGameAllbtnCilck()
	{
        
	}
	// Use this for initialization
	void Start () {
        // The handler is only taken when btnMuitGame is in the scene; the panel methods below call
        // through it.
        if (GameObject.Find("btnMuitGame") != null)
        {
            senceEvent = GameObject.Find("btnMuitGame").GetComponent<StartSenceEventHandle>();
        }
        playerInfo = GameObject.Find("GlobalData").GetComponent<GlobalPlayerInfo>();
	}

    private void CheckLinePanelClickEvent(GameObject obj)
    {
        // Either line type sets the mode and opens the name panel, and the line panel is hidden
        // afterwards in every case.
        switch (obj.name)
        {
            case "InternetBtn":
                playerInfo.currentGameMode = GameMode.InterGame;
                GameObject.Find("GlobalData").GetComponent<GlobalPlayerInfo>().currentGameMode = GameMode.InterGame;
                senceEvent.ShowAllPanelByName(PanelName.MuitGameName);
                break;
            case "WlanBtn":
                playerInfo.currentGameMode = GameMode.LANGame;
                GameObject.Find("GlobalData").GetComponent<GlobalPlayerInfo>().currentGameMode = GameMode.LANGame;
                senceEvent.ShowAllPanelByName(PanelName.MuitGameName);
                break;
        }
        senceEvent.ShowAllPanelByName(PanelName.CheckLinePanel,false);
    }

    private void NoWebPanelClickEvent(GameObject obj)
    {
        // Calls the StartSenceEventHandle on the clicked object itself rather than the cached one.
        obj.GetComponent<StartSenceEventHandle>().ShowAllPanelByName(PanelName.CheckNetPanelNoWeb,false);
    }

    private void HasWebPanelClickEvent(GameObject obj)
    {
        switch (obj.name)
        {
            case "btnNetPanelClose":
                break;
            case "btnNetPanelSure":
                break;
        }
    }

    private void InputName(GameObject obj)
    {
        switch (obj.name)
        {
            case "btnCanelNamePanel":
                // Only when the name check passes: shows the loading view, hides the name panel
                // and starts loading SelectHero without waiting.
                if(CheckNameLenth()){
                    GameObject.Find("btnSingleGame").GetComponent<StartSenceEventHandle>().ShowLoadingState();
                    GameObject.Find("btnSingleGame").GetComponent<StartSenceEventHandle>().ShowAllPanelByName(PanelName.MuitGameName, false);
                    Application.LoadLevelAsync("SelectHero");
                }
                break;
            case "btnClickSureBtn":
                // Sets single mission mode and hides the name panel without checking the name or
                // loading a level.
                playerInfo.currentGameMode = GameMode.SingleMission;
                GameObject.Find("btnSingleGame").GetComponent<StartSenceEventHandle>().ShowAllPanelByName(PanelName.MuitGameName, false);
                break;
        }
    }

    private void InputPassWord(GameObject obj)
    {
        switch (obj.name)
        {
            case "btnPassPanelSure":
                break;
            case "btnPassPanelClose":
                break;
        }
    }
    private void CloseButtonClick(GameObject obj)
    {
        if (obj.name == "BtnClose")
        {
            senceEvent.ShowAllPanelByName(PanelName.CheckLinePanel, false);
        }
    }

    /// <summary>
    /// Checks the label text under InputName, writes a warning into WarnName_head_01 on failure and
    /// stores the name on success.
    /// </summary>
    private bool CheckNameLenth()
    {
        string inputStr = GameObject.Find("InputName").GetComponentInChildren<UILabel>().text;
        Debug.Log(inputStr);
        // The pattern requires every character to be outside the set % & ' , ; = ? $ ". For
        // example "a;b" or any 11-character name gets the CheckNameWarn text, while "Bob" passes.
        if (inputStr.Length > 0 && (!System.Text.RegularExpressions.Regex.IsMatch(inputStr, "^[^%&',;=?$\"]+$") || inputStr.Length >10))
        {
            Debug.Log("zhengze tongguo ");
            GameObject.Find("WarnName_head_01").GetComponent<UILabel>().text = StaticGameScripts.GetSceneScript(SceneList.MainMenu.ToString()).GetScript(ScriptList.CheckNameWarn.ToString());
        }else if(inputStr.Length == 0){
            GameObject.Find("WarnName_head_01").GetComponent<UILabel>().text = StaticGameScripts.GetSceneScript(SceneList.MainMenu.ToString()).GetScript(ScriptList.CheckNameWarn01.ToString());
        }else{
            PlayerStoreData.Instance.playerName = inputStr;
            return true;
        }
        return false;
    }
}
