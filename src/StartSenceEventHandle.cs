/*
 * Runs the start menu: on start it fills the button labels and the endless-mode unlock warning
 * from the script tables, and on clicks it starts a single or endless game, or shows a popup. A
 * game start sets the mode on GlobalData, keeps that object across the level load, shows the
 * loading view and loads SelectHero asynchronously. Panels are found by their enum name, shown or
 * hidden by toggling their UIPanel and BoxCollider and moving them, and filled with words through
 * the SettingSenceWords component on the Panel object.
 */
using UnityEngine;
using System;

public class StartSenceEventHandle : MonoBehaviour {

    private GlobalPlayerInfo globalPlayer;
    public UILabel SingleGameWord;
    public UILabel MuitGameWord;
    public UILabel ChallengeWord;
    public UILabel settingStr;
    public StartSenceEventHandle()
	{
	}
	void Start () {
        Debug.Log("path=" + Application.persistentDataPath);
        GameObject.Find("Btn_SureM").GetComponentInChildren<UILabel>().text = StaticGameScripts.GetSceneScript(SceneList.SelectCharacter.ToString()).GetScript(ScriptList.Yes.ToString());

        UILabel WarnStrMode = GameObject.Find("lab_WarnStrMode").GetComponent<UILabel>();
        WarnStrMode.text = StaticGameScripts.GetSceneScript(SceneList.MainMenu.ToString()).GetScript(ScriptList.UnlockEndlessModeCondition.ToString());
        SingleGameWord.text = StaticGameScripts.GetSceneScript(SceneList.MainMenu.ToString()).GetScript(ScriptList.SingleStory.ToString());
        ChallengeWord.text = StaticGameScripts.GetSceneScript(SceneList.MainMenu.ToString()).GetScript(ScriptList.EndlessChallenge.ToString());

        // The multiplayer label gets its text only when its parent object is inactive.
        if (!MuitGameWord.transform.parent.gameObject.activeSelf)//拷贝多打的界面没写英语
        {
            MuitGameWord.text = StaticGameScripts.GetSceneScript(SceneList.MainMenu.ToString()).GetScript(ScriptList.MulitGame.ToString());
        }
        settingStr.text = StaticGameScripts.GetSceneScript(SceneList.MainMenu.ToString()).GetScript(ScriptList.Setting.ToString());
    }
    //事件函数
    public void ClickFunctionEvent(GameObject obj)
    {
        // Looked up on each click rather than cached in Start.
        globalPlayer = GameObject.Find("GlobalData").GetComponent<GlobalPlayerInfo>();
        if (obj.gameObject.name == "btnSingleGame")
        {
            globalPlayer.currentGameMode = GameMode.SingleMission;
            // GlobalData must outlive the scene change so the chosen game mode reaches SelectHero.
            GameObject.DontDestroyOnLoad(GameObject.Find("GlobalData") as GameObject); 
            ShowLoadingState();
            Application.LoadLevelAsync("SelectHero");
        }
        else if (obj.name == "btnMuitGame"){
            ClickMutiGame();
        }
        else if (obj.name == "btnChallenge")
        {
            // A locked endless mode opens the unlock pay panel instead of starting a game.
            if (PlayerStoreData.Instance.EndlessHasUnlock)
            {
                globalPlayer.currentGameMode = GameMode.EndlessChallenge;
                GameObject.DontDestroyOnLoad(GameObject.Find("GlobalData") as GameObject); 
                ShowLoadingState();
                Application.LoadLevelAsync("SelectHero");
            }
            else
            {
                GameObject.Find("GlobalData").GetComponent<EndlessUnlock>().ShowNeedPayPanel(UnlockType.Endless);
            }
        }
    }

    private void ClickMutiGame(){
        // Reuses the ChellgeMode popup, putting the NotOpenPro text into its second child label
        // and moving the popup into view.
        GameObject temp = GameObject.Find("ChellgeMode");
        temp.transform.GetChild(1).GetComponent<UILabel>().text = StaticGameScripts.GetSceneScript(SceneList.Global.ToString()).GetScript(ScriptList.NotOpenPro.ToString());
        temp.transform.GetChild(1).transform.localPosition = new Vector3(-150, 60, -25);
        temp.transform.localPosition = new Vector3(0f, 0f, -15f);
        temp.GetComponent<UIPanel>().enabled = true;
        temp.GetComponent<BoxCollider>().enabled = true;
    }

    //显示隐藏面板
    public void ShowAllPanelByName(PanelName Panelname, bool isActive = true)
    {
        // The GameObject must be named exactly like the enum value, for example a panel named
        // CheckLinePanel.
        string temp = Convert.ToString(Panelname);
        ActivePanel(GameObject.Find(temp), isActive);
        if (isActive){ 
            PreparePanelWords(Panelname);
        }
    }

    /// <summary>
    /// Panels stay active and are only moved to y 300 with their components off, so GameObject.Find
    /// can still locate them when they are shown again.
    /// </summary>
    private void ActivePanel(GameObject panel, bool isActive)
    {
        panel.GetComponent<UIPanel>().enabled = isActive;
        panel.GetComponent<BoxCollider>().enabled = isActive;
        if (isActive)
        {
            panel.transform.localPosition = new Vector3(0f, 0f, -15f);
        }
        else
        {
            panel.transform.localPosition = new Vector3(0f, 300f, -15f);
        }
    }

    //为带文字的面板准备文字
    private void PreparePanelWords(PanelName panelname)
    {
        GameObject.Find("Panel").GetComponent<SettingSenceWords>().PrepareForShow(panelname);
    }
    //默认显示loading界面
    public void ShowLoadingState()
    {
        // Enabling LoadingAnimation starts its per-frame spinning of the two images.
        GameObject obj = GameObject.Find("Loading");
        obj.GetComponent<UIPanel>().enabled = true;
        obj.GetComponent<LoadingAnimation>().enabled = true;
    }

    private void CloseWuJinMoshi(GameObject obj){
        // Moves the popup back up and disables the UIPanel and collider of the clicked object's
        // parent.
        GameObject.Find("ChellgeMode").transform.localPosition = new Vector3(0f, 300f, -15f);
        obj.transform.parent.gameObject.GetComponent<UIPanel>().enabled = false;
        obj.transform.parent.gameObject.GetComponent<BoxCollider>().enabled = false;
    }

    private void ShowTishi(){
        GameObject temp = GameObject.Find("ChellgeMode");
        
        // Same popup as ClickMutiGame but with the unlock condition text and the label shifted
        // further left, to x -250.
        temp.transform.GetChild(1).GetComponent<UILabel>().text = StaticGameScripts.GetSceneScript(SceneList.MainMenu.ToString()).GetScript(ScriptList.UnlockEndlessModeCondition.ToString());
        temp.transform.GetChild(1).transform.localPosition =new Vector3(-250,60,-25);
        temp.transform.localPosition = new Vector3(0f, 0f, -15f);
        temp.GetComponent<UIPanel>().enabled = true;
        temp.GetComponent<BoxCollider>().enabled = true;
    }

    private void SettingButtonClick(){
        // Loads the settings prefab from Resources and places a copy under Anchor at z -400.
        GameObject Panel = Resources.Load("FunctionPanel/SettingPanel") as GameObject;
        GameObject PanelObj = UnityEngine.Object.Instantiate(Panel) as GameObject;
        PanelObj.transform.parent = GameObject.Find("Anchor").transform;
        PanelObj.transform.localPosition = new Vector3(0f, 0f, -400f);
    }
}
