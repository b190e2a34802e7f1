/*
 * Shows a loading screen while the battle level loads additively, then hands the lobby's player
 * manager to MultiSceneManager and calls InitScene. On the host it also holds the list of players
 * still loading: OnPlayerFinishLoading removes entries and the scene manager polls what remains.
 * OnGUI draws a random unlocked loading tip, the status text and two spinning gears until
 * StartGame destroys the LoadingCamera object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MultiSceneSyncLoader : MonoBehaviour
{
    public Texture2D texLoadingBg;
    public Texture2D texBigGear;
    public Texture2D texsmallGear;
    public Font font;

    private Texture2D texInfoLogo;
    private GUIStyle nameStyle;
    private GUIStyle describeStyle;
    private bool enableScripts = false;
    private float time;
    private string title;
    private string describe;
    private string loading;
    private string waiting;
    private GUIStyle loadingFontStyle;

    private AsyncOperation loadAsync;

    /// <summary>
    /// Assigned only on the host in Start; on clients it is never set.
    /// </summary>
    [HideInInspector]
    public List<uint> waitingPlayers;



    void Awake()
    {
        // Tips with beginSceneID 0 are always offered; any other tip is offered only if the
        // player's store data has unlocked it.
        List<LoadingInfo> fullInfoList = StaticGameData.LoadingInfoList;
        List<LoadingInfo> canUseInfo = new List<LoadingInfo>();
        foreach(LoadingInfo info in fullInfoList)
        {
            if (info.beginSceneID == 0)
            {
                canUseInfo.Add(info);
                continue;
            }

            if (PlayerStoreData.Instance.HasLoadingInfo(info.id))
                canUseInfo.Add(info);
        }

        // Random.Range with int bounds excludes the upper bound, so any index of canUseInfo can be
        // picked.
        LoadingInfo randomInfo = canUseInfo[Random.Range(0, canUseInfo.Count)];
        texInfoLogo = Resources.Load(randomInfo.texPath) as Texture2D;

        // Keeps the loading screen alive across level loads until StartGame destroys it.
        DontDestroyOnLoad(gameObject);
        TextScript describes = StaticGameScripts.GetSceneScript("LoadingDescribe");
        // Text keys are built from the tip's type and describe index; for example, type 2 and
        // index 1 give "name_2_1" and "describe_2_1".
        title = describes.GetScript("name_" + randomInfo.type + "_" + randomInfo.describeIndex);
        describe = describes.GetScript("describe_" + randomInfo.type + "_" + randomInfo.describeIndex);

        loading = StaticGameScripts.GetSceneScript("MainMenu").GetScript("Loading");
        waiting = StaticGameScripts.GetSceneScript("MainMenu").GetScript("Waiting");


        nameStyle = new GUIStyle();
        nameStyle.font = font;
        nameStyle.fontSize = (int)CsGUI.CY(60);
        nameStyle.fontStyle = FontStyle.Bold;
        nameStyle.normal.textColor = Color.white;

        describeStyle = new GUIStyle();
        describeStyle.font = font;
        describeStyle.fontSize = (int)CsGUI.CY(35);
        describeStyle.fontStyle = FontStyle.Bold;
        describeStyle.normal.textColor = Color.white;
        describeStyle.richText = true;
        describeStyle.wordWrap = true;

        loadingFontStyle = new GUIStyle();
        loadingFontStyle.fontSize = 30;
        loadingFontStyle.fontStyle = FontStyle.Bold;
        loadingFontStyle.alignment = TextAnchor.UpperRight;
        loadingFontStyle.normal.textColor = Color.green;
    }

	/// <summary>
	/// Runs as a coroutine so it can wait for the async load. Once loading finishes, it wires up
	/// the scene manager.
	/// </summary>
	private IEnumerator Start()
    {
        RoomDataController data = GameObject.Find("LobbySceneController").GetComponent<RoomDataController>();
        if (NetworkManager.Instance.IsHost)
        {
            gameObject.AddComponent<LoaderNetworkView>();
            waitingPlayers = data.RoomPlayerManager.PlayerIDList;
            foreach (int playerid in waitingPlayers)
            {
                Debug.Log("Wait Player : " + playerid);
            }
        }

        // The battle level is loaded additively on top of the current scene, and the global music
        // is stopped.
        loadAsync = Application.LoadLevelAdditiveAsync(GameObject.Find("GlobalData").GetComponent<GlobalPlayerInfo>().nextLevelName);
        GameObject.Find("GlobalData").audio.Stop();

        float startTime = Time.time;
        while (!loadAsync.isDone)
        {
            yield return new WaitForEndOfFrame();
            // Elapsed time since the load began; this also drives the gear rotation.
            time = Time.time - startTime;
        }

        // BattleSceneManager comes from the newly loaded level. The lobby controller is destroyed
        // only after its player manager has been handed over.
        MultiSceneManager sceneManager = GameObject.Find("BattleSceneManager").GetComponent<MultiSceneManager>();
        sceneManager.playerManager = data.RoomPlayerManager;
        Destroy(data.gameObject);

        sceneManager.InitScene();
    }

    public void OnPlayerFinishLoading(uint playerID)
    {
        // A missing ID is ignored by List.Remove, so repeated reports from the same player do no
        // harm.
        waitingPlayers.Remove(playerID);
        Debug.Log("Player " + playerID + " finish loading, remain " + waitingPlayers.Count + " players");
    }

    void Update()
    {
        time += Time.deltaTime;
    }

    void OnGUI()
    {
        // Nothing is drawn until Start has begun the level load.
        if (loadAsync == null)
            return;

        // The negative depth draws this screen over GUI elements that have a higher depth.
        GUI.depth = -210;
        GUI.DrawTexture(CsGUI.CRect(0, 0, 804, 768,UIRelative.AllRelative), texLoadingBg);
        GUI.DrawTexture(CsGUI.CRect(300 - texInfoLogo.width * 0.5f, 400 - texInfoLogo.height * 0.5f,
            (float)texInfoLogo.width,
            (float)texInfoLogo.height, UIRelative.AllRelative), texInfoLogo);
        GUI.Label(CsGUI.CRect(600, 165,420, 70, UIRelative.AllRelative), title, nameStyle);
        GUI.Label(CsGUI.CRect(600, 320,420,200,UIRelative.AllRelative), describe, describeStyle);

        // Shows the loading text while the level loads, then the waiting text until StartGame
        // removes the screen.
        GUI.Label(CsGUI.CRect(700, 650,150, 90,UIRelative.AllRelative), loadAsync.isDone ? waiting : loading, loadingFontStyle);

        // The matrix is saved and restored around each rotation so the two gear rotations do not
        // stack. The big gear turns at 60°/s and the small one at 120°/s in the opposite
        // direction.
        Matrix4x4 guiMatrix = GUI.matrix;
        GUIUtility.RotateAroundPivot(time * 60, new Vector2(CsGUI.CX(855) + CsGUI.CY(45), CsGUI.CY(655)));
        GUI.DrawTexture(CsGUI.CRect(855,610,CsGUI.CY(90),CsGUI.CY(90),UIRelative.PositionRelative), texBigGear);
        GUI.matrix = guiMatrix;
        GUIUtility.RotateAroundPivot(-time * 120, new Vector2(CsGUI.CX(855) + CsGUI.CY(102), CsGUI.CY(623)));
        GUI.DrawTexture(new Rect(CsGUI.CX(855) + CsGUI.CY(80), CsGUI.CY(600), CsGUI.CY(43), CsGUI.CY(46)), texsmallGear);
        GUI.matrix = guiMatrix;
    }
}
