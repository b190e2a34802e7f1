/*
 * Sets the start menu texts and logo, and fills popup panels with texts keyed by panel.
 * PrepareForShow picks a key array for the panel, SettingPanelWords pairs object names with script
 * keys, and GetMenuItemWords reads the main menu script, wrapping the HasNet text.
 */
using UnityEngine;

public class SettingSenceWords : MonoBehaviour
{
    public UILabel SingleGameWord;
    public UILabel MuitGameWord;
    public UILabel ChallengeWord;
	public UITexture LogoPic;
	public Texture LogoCH,LogoEN;
	
	GameObject checkLine, noWeb, hasWeb, InputName, InputPass;
    public SettingSenceWords()
	{
	}
	
	void Start(){
		// A language other than Chinese or English leaves the logo texture unchanged.
		if(GlobalPlayerInfo.Instance.Language==ScriptLanguage.Chinese){
			LogoPic.mainTexture = LogoCH;
		}else if(GlobalPlayerInfo.Instance.Language==ScriptLanguage.English){
			LogoPic.mainTexture = LogoEN;
		}
        SingleGameWord.text = StaticGameScripts.GetSceneScript(SceneList.MainMenu.ToString()).GetScript(ScriptList.SingleStory.ToString());
        ChallengeWord.text = StaticGameScripts.GetSceneScript(SceneList.MainMenu.ToString()).GetScript(ScriptList.EndlessChallenge.ToString());
       

        MuitGameWord.text = StaticGameScripts.GetSceneScript(SceneList.MainMenu.ToString()).GetScript(ScriptList.MulitGame.ToString());
    }
	
    public void StartLoadShouldWord(PanelName PanelName)
    {
        string[] temp = null;
        switch (PanelName)
        {
            case PanelName.CheckLinePanel:
                // Each array lists object names first, then the "0" stop marker, then script keys
                // in reverse order, so the first name pairs with the last key.
                temp = new string[]{"InternetBtn", "WlanBtn","0", "WLAN", "Internet"};
		        break;
            case PanelName.CheckNetPanelNoWeb:
                temp = new string[]{"btnDone", "NoWebWarn","0", "NoNet", "Sure"};
                       break;
            case PanelName.CheckNetPanelWeb:
                temp = new string[]{"btnNetPanelSure", "btnNetPanelClose", "WebWarn","0","HasNet", "Cancel", "Sure"};
                        break;
            case PanelName.MuitGameName:
                temp = new string[] { "btnCanelNamePanel", "btnClickSureBtn", "WarnName_head_00", "WarnName_head_01", "0","InputNameWarmTips", "InputNameWord", "Cancel", "Sure" };
                        break;
            case PanelName.MuitGamePass:
                temp = new string[] { "btnPassPanelSure", "btnPassPanelClose","Warn_head_00", "0","InputPassWord", "Cancel", "Sure" };
                        break;
        }
        SettingPanelWords(temp);
    }

    public  void SettingPanelWords(string[] keys)
    {
        // Pairs keys[i] with keys[Length-1-i] and stops at "0". For CheckLinePanel: InternetBtn
        // gets Internet, WlanBtn gets WLAN, then index 2 is "0".
        for (int i = 0; i < keys.Length;i++ )
        {
            if (keys[i] != "0")
            {
                GameObject.Find(keys[i]).GetComponentInChildren<UILabel>().text = GetMenuItemWords(keys[keys.Length - i-1]);
            }
            else
            {
                return;
            }
        }
    }

    private string GetMenuItemWords(string key)
    {
        if(key =="HasNet"){
            // The HasNet text gets a line break inserted after every 15 characters.
            return InsertFormat(StaticGameScripts.GetSceneScript(SceneList.MainMenu.ToString()).GetScript(key), 15, "\r\n");
        }
        return StaticGameScripts.GetSceneScript(SceneList.MainMenu.ToString()).GetScript(key);
    }

    public static string InsertFormat(string input, int interval, string value = "\r")
    {
        // After each insert the index jumps past the chunk and the inserted value. With length 20,
        // interval 15 and "\r\n": insert at 15, length becomes 22, next i is 32, so it stops.
        // Input no longer than interval comes back unchanged.
        for (int i = interval; i < input.Length; input = input.Insert(i, value), i += (interval + value.Length));
        return input;
    }

    public void PrepareForShow(PanelName PanelName)
    {
        StartLoadShouldWord(PanelName);
    }
}
