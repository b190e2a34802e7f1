/*
 * Shows a loading screen while the next scene loads, with a chosen picture, a title and
 * description, a "Loading" label and two spinning gears. Awake picks the loading info, unlocking
 * and saving a new one the first time its map is entered, and keeps this object alive across the
 * scene change. Start begins the load, either at once or through DownloadScene for external maps,
 * which then calls OnFinishDownloadAsset. OnGUI draws only once loadAsync exists, and when the
 * load is done Update hooks the new BattleSceneManager so that OnFinishInitScene destroys this
 * object.
 */
using UnityEngine;

public class LoadingGUI : MonoBehaviour {
	public Texture2D texLoadingBg;
	//加载界面动画
	public Texture2D texBigGear;
	public Texture2D texsmallGear;
	private Texture2D blackBg;
	
	public Font font;
	
	/// <summary>
	/// Seconds since Awake, accumulated in Update, that drive the gear angles.
	/// </summary>
	float time;
	
	private Texture2D texInfoLogo;	
	private GUIStyle nameStyle;
	private GUIStyle describeStyle;	
	private AsyncOperation loadAsync;
	/// <summary>
	/// Set once the load is done, so that the callback is hooked only on the first such frame.
	/// </summary>
	private bool enableScripts;
	private string title;
	private string describe;
	private string loading;
	private GUIStyle loadingFontStyle;

	// Use this for initialization
	void Awake () {
		
		if (GlobalPlayerInfo.Instance.payChannel == IAPPlugin.NbPay)
		{
			GameObject.Find("I91MobileAgent").GetComponent<NbSdkPayAgent>().HideNbToolBar();
			GameObject.Find("I91MobileAgent").GetComponent<NbSdkPayAgent>().StartBattleGame = true;
		}
		Resources.UnloadUnusedAssets();
		
		// A 1x1 black texture stretched over the whole screen as the backdrop.
		blackBg = new Texture2D(1, 1);
		blackBg.SetPixel(0, 0, Color.black);
		blackBg.Apply();
		
		var _allLoadingList = StaticGameData.LoadingInfoList;
		var _havPicList = new System.Collections.Generic.List<LoadingInfo>();
		LoadingInfo _info = null;
		foreach (LoadingInfo _i in _allLoadingList)
		{
			// Entries with beginSceneID 0 or already unlocked are candidates; the first locked
			// entry whose beginSceneID matches the current map is unlocked, saved and shown at
			// once, ending the scan.
			if (_i.beginSceneID == 0)
			{
				_havPicList.Add(_i);
			}
			else if (PlayerStoreData.Instance.HasLoadingInfo(_i.id))
			{
				_havPicList.Add(_i);
			}
			else if (_i.beginSceneID == GameObject.Find("GlobalData").GetComponent<GlobalPlayerInfo>().currentMapID)
			{
				PlayerStoreData.Instance.avaliableLoadingInfoIDs.Add(_i.id);
				PlayerStoreData.Instance.SaveData();
				_info = _i;
				break;
			}
		}
		if (_info == null)
		{
			// With no new entry, one candidate is picked at random.
			_info = _havPicList[Random.Range(0, _havPicList.Count)];
		}
		
		if (_info.texPath.Contains("logo") && GlobalPlayerInfo.Instance.Language != ScriptLanguage.Chinese)	// 不是中文，使用英文版logo
		{
			texInfoLogo = Resources.Load(_info.texPath.Replace("chn", "eng")) as Texture2D;
		} else {			
			texInfoLogo = Resources.Load(_info.texPath) as Texture2D;
		}
		// Keeps the screen drawing through the scene switch until OnFinishInitScene destroys it.
		DontDestroyOnLoad(gameObject);
		
		TextScript _script = StaticGameScripts.GetSceneScript("LoadingDescribe");
		
		// Text keys are built from type and describeIndex, so type 2 with index 5 reads "name_2_5"
		// and "describe_2_5".
		title = _script.GetScript("name_" + _info.type + "_" + _info.describeIndex);		
		describe = _script.GetScript("describe_" + _info.type + "_" + _info.describeIndex);
		
		loading = StaticGameScripts.GetSceneScript("MainMenu").GetScript("Loading");
		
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
	
	void Start()
	{
		System.GC.Collect();
		GameObject.Find("GlobalData").audio.Stop();
		string sceneName = GameObject.Find("GlobalData").GetComponent<GlobalPlayerInfo>().nextLevelName;
		// Maps above MIN_EXTERN_SCENE_ID * 100, other than the endless map, are fetched by
		// DownloadScene, and loadAsync stays null until OnFinishDownloadAsset runs.
		if (GlobalPlayerInfo.Instance.currentMapID > CsConst.MIN_EXTERN_SCENE_ID * 100 && GlobalPlayerInfo.Instance.currentMapID != CsConst.ENDLESS_MAPID)
		{
			GetComponent<DownloadScene>().LoadSceneAsset(sceneName, false);
		} else {
			loadAsync = Application.LoadLevelAsync(sceneName);
		}
	}

	// Update is called once per frame
	void Update () {
		if (!enableScripts && loadAsync != null && loadAsync.isDone)
		{
			enableScripts = true;
			GameObject _inited = GameObject.Find("BattleSceneManager");
			if (_inited)
				_inited.GetComponent<BattleSceneManager>().OnInitializeFinished = OnFinishInitScene;
		}
		time += Time.deltaTime;
	}
	
	public void OnFinishInitScene()
	{
		Destroy(gameObject);
	}
	
	void OnGUI()
	{
		if (loadAsync != null)
		{
			GUI.depth = -210;
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), blackBg);
			
			GUI.DrawTexture(CsGUI.CRect(0, 0, 804, 768, UIRelative.AllRelative), texLoadingBg);
			
			// The logo is centred on point (300, 400) at its own pixel size.
			GUI.DrawTexture(CsGUI.CRect(300 - texInfoLogo.width * 0.5f, 400 - texInfoLogo.height * 0.5f, texInfoLogo.width, texInfoLogo.height, UIRelative.AllRelative), texInfoLogo);
			
			GUI.Label(CsGUI.CRect(600, 165, 420, 70, UIRelative.AllRelative), title, nameStyle);
			GUI.Label(CsGUI.CRect(600, 320, 420, 200, UIRelative.AllRelative), describe, describeStyle);
			GUI.Label(CsGUI.CRect(700, 650, 150, 90, UIRelative.AllRelative),loading, loadingFontStyle);
			
			Matrix4x4 matrix = new Matrix4x4();
			// The matrix is saved and restored after each gear so the rotations do not add up.
			matrix = GUI.matrix;
			// The big gear turns 60 degrees per second around the centre of its 90x90 box: left
			// edge CX(855) plus CY(45), and top 610 plus 45 = 655.
			GUIUtility.RotateAroundPivot((time*60), new Vector2(CsGUI.CX(855) + CsGUI.CY(45), CsGUI.CY(655)));
			GUI.DrawTexture(CsGUI.CRect(855, 610, CsGUI.CY(90), CsGUI.CY(90),UIRelative.PositionRelative),texBigGear,ScaleMode.StretchToFill);
			GUI.matrix = matrix;
			
			// The small gear turns twice as fast the other way; its pivot is the centre of its
			// 43x46 box, 80 + about 22 = 102 across and 600 + 23 = 623 down.
			GUIUtility.RotateAroundPivot(-(time*120), new Vector2(CsGUI.CX(855) + CsGUI.CY(45 + 30 + 27), CsGUI.CY(600 + 28 - 5)));  //计算得出整个图标中心位置的坐标
			GUI.DrawTexture(new Rect(CsGUI.CX(855) + CsGUI.CY(80), CsGUI.CY(600), CsGUI.CY(43), CsGUI.CY(46)),texsmallGear,ScaleMode.StretchToFill);
			GUI.matrix = matrix;
		}
	}

	//Async 完成
	public void OnFinishDownloadAsset()
	{
		// Called once the external scene asset is ready; setting loadAsync here is what lets OnGUI
		// start drawing.
		loadAsync = Application.LoadLevelAsync(GameObject.Find("GlobalData").GetComponent<GlobalPlayerInfo>().nextLevelName);
	}
}
