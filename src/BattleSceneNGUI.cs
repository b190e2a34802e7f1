/*
 * Drives the battle HUD built on NGUI. It mirrors gold, diamonds, level and experience from the
 * PlayerStoreData singleton through delegates created in Awake, added in Start and removed in
 * OnDestroy, and it polls the weapon for ammo every 0.1 seconds. Health comes in through the
 * lazily created HpSync and MaxHpSync delegates, which this class does not subscribe itself.
 * Target markers are kept in a dictionary keyed by the tracked Transform and ticked every 0.04
 * seconds. Timed tip and wave boards are spawned as sprites under mainPanel, and coroutines
 * destroy them after their delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class BattleSceneNGUI : MonoBehaviour {

	public LayerMask UILayer;

	public Font font;
	public UIAtlas atlas;
	public Camera nguiCamera;

	
	public UIPanel mainPanel;
	public TextMesh labMaxAmm;
	public TextMesh labCurrentAmm;
	public TextMesh labCurrentHp;
	public TextMesh labCurrentGrade;
	public TextMesh labCurrentLv;
	public TextMesh labGold;
	public TextMesh labDiamond;
	public TextMesh labSceneInfo;
	public UITexture uiGunIcon;
	public UISprite	uiCharIcon;
	public UISprite uiExpBar;
	public UISprite uiHpBar;
	public UISprite leftJoystick;
	public UISprite rightJoystick;
	public UISprite texGameInfoBg;
	public TextMesh labGameInfo;
	public ItemButton constHealthBagButton;
	/// <summary>
	/// Colliders whose GameObjects ShowButton activates or deactivates as a group.
	/// </summary>
	public Collider[] UIInteractive;
	
	public GameObject instructionPrefab;
	public GameObject instructionHealthPrefab;
	
	public TextMesh ExperWeaponTime;
	public UITexture ExperWeaponIcon;
	
	/// <summary>
	/// Looked up in Awake from the GameObject named GlobalData, which must exist when this HUD
	/// wakes.
	/// </summary>
	GlobalPlayerInfo playerInfo;

	private string timpText = null;
	
	[HideInInspector]
	public Weapon weaponScript;

	private OverlayPanelGUI panelGUI;

	private GUIStyle infoMessageStyle;
	
	/// <summary>
	/// Markers keyed by the Transform they follow. Normal and health markers share this map, so
	/// each Transform gets at most one marker of either kind.
	/// </summary>
	private Dictionary<Transform,InstructedObject> instructors;
	
	/// <summary>
	/// Starts at 1 so that the Hp bar has a nonzero divisor until OnMaxHpChange supplies the real
	/// maximum.
	/// </summary>
	private int maxHp = 1;
	private int currentLv;

	private bool showTip;
	
	/// <summary>
	/// True while a wave board is on screen. The wave board hides labSceneInfo's parent at its end
	/// only when showTip is false.
	/// </summary>
	private bool showInfo;
	
	
	/// <summary>
	/// Effect prefab loaded in Awake. AddInstructor clones it under markers in objective-based map
	/// modes.
	/// </summary>
	private GameObject childPre ;
	
	/// <summary>
	/// Switches every collider under the NGUI camera, so all HUD input is affected, not only the
	/// main panel.
	/// </summary>
	public bool EnableEvent {
		set {
			Collider[] colliders = nguiCamera.GetComponentsInChildren<Collider>();
			foreach(Collider col in colliders){
				col.enabled = value;
			}
		}
	}

	/// <summary>
	/// Switches only the main panel's colliders. This is how overlays block HUD input while they
	/// are open.
	/// </summary>
	public bool EnableMainPanelEvent {
		set {
			
			Collider[] colliders = mainPanel.GetComponentsInChildren<Collider>();
			foreach(Collider col in colliders){
				col.enabled = value;
			}
		}
	}

	/// <summary>
	/// Deactivates whole GameObjects, which hides the buttons as well as stopping their input.
	/// </summary>
	public bool ShowButton {
		set {
			foreach(Collider each in UIInteractive){
				each.gameObject.SetActive(value);
			}
		}
	}
	
	private int Level {
		set {
			currentLv = value;
			labCurrentLv.text = "LV " + currentLv ;
			
		}
	}
	/// <summary>
	/// Ignores the value passed in and reads the percentage from PlayerStoreData instead. The bar
	/// width runs from 23 at 0% to 131 at 100%; for example, 50% gives 23+54=77.
	/// </summary>
	private int Exp {
		set {
			float expPercentage = PlayerStoreData.Instance.ExpPercentage;
			labCurrentGrade.text = Mathf.RoundToInt(expPercentage*100)+"%" ;
			uiExpBar.transform.localScale = new Vector3(23+Mathf.RoundToInt(108 *expPercentage),17,1) ;
		}
	}
	
	private int Gold {
		set {
			labGold.text = value.ToString("N0");
		}
	}
	
	private int Diamond {
		set {
			labDiamond.text = value.ToString("N0");
		}
	}
	
	/// <summary>
	/// The width is 6 plus 139 scaled by hp/maxHp in integer math, with the multiply done first so
	/// the fraction is not truncated to zero. For example, hp 50 of 200 gives 6950/200=34, so the
	/// width is 40.
	/// </summary>
	private int Hp {
		set {
			labCurrentHp.text = value.ToString();
			uiHpBar.transform.localScale = new Vector3(6+(139 * value / maxHp),26,1) ;
		}
	}
	
	private int MaxAmm {
		set {
			labMaxAmm.text = "/ "+value;
		}
	}
	
	private int CurrentAmm {
		set {
			labCurrentAmm.text = value.ToString();
		}
	}

	
	/// <summary>
	/// Created on first access and cached, so every get returns the same delegate instance and
	/// removing it from an event matches the one that was added.
	/// </summary>
	public OnPlayerValueChanged HpSync {
		get { 
			if(hpSync == null){
				hpSync = new OnPlayerValueChanged(OnHpChange);	
			}	
			return hpSync; 
		}		
	}
	
	public OnPlayerValueChanged MaxHpSync {
		get { 
			if(maxHpSync == null){
				maxHpSync = new OnPlayerValueChanged(OnMaxHpChange);	
			}	
			return maxHpSync; 
		}	
	}


	/// <summary>
	/// The store delegates are built once here so that the same instances are added in Start and
	/// removed in OnDestroy.
	/// </summary>
	void Awake () {
		instructors = new Dictionary<Transform, InstructedObject>();

		panelGUI = GetComponent<OverlayPanelGUI>();
		
		playerInfo = GameObject.Find("GlobalData").GetComponent<GlobalPlayerInfo>();

		diamondSync = new OnPlayerValueChanged(OnDiamondChanged);
		goldSync = new OnPlayerValueChanged(OnGoldChanged);
		expSync = new OnPlayerValueChanged(OnExpChanged);
		levelSync = new OnPlayerValueChanged(OnLevelChanged);
		childPre = Resources.Load("Battle/fx_leida") as GameObject;
	}

	public GameObject warnfab;
	void Start () {
		// IDs outside 1 to 4 leave the sprite as it was set in the scene.
		switch (playerInfo.SelectedCharID) {
		case 1:
			uiCharIcon.spriteName = "bg_Cohen";
			break;
		case 2:
			uiCharIcon.spriteName = "bg_Roy";
			break;
		case 3:
			uiCharIcon.spriteName = "bg_Bernard";
			break;
		case 4:
			uiCharIcon.spriteName = "bg_Ruby";
			break;
		}

		

		PlayerStoreData.Instance.onDiamondChanged += diamondSync;
		PlayerStoreData.Instance.onGoldChanged += goldSync;
		PlayerStoreData.Instance.onExpChanged += expSync;
		PlayerStoreData.Instance.onLevelChanged += levelSync;
		
		Gold = PlayerStoreData.Instance.Gold;
		Diamond =  PlayerStoreData.Instance.Diamond;
		Level = PlayerStoreData.Instance.Level;
		Exp = PlayerStoreData.Instance.Exp;

		// weaponScript must be assigned before Start runs, because it is read here and by
		// UpdateAmmCount on every tick.
		MaxAmm = weaponScript.LoaderSize;

		uiGunIcon.mainTexture = Resources.Load("Shop/bg_" + StaticGameData.GetWeaponData(PlayerStoreData.Instance.SelectedChar.outfit.currentGunID).modelName) as Texture2D;
		
		// The ammo poll starts at once every 0.1 seconds; the marker update starts after one
		// second and repeats every 0.04 seconds.
		InvokeRepeating("UpdateAmmCount",0.0f,0.1f);
		InvokeRepeating("UpdateInstructors",1.0f,0.04f);
		
		// Detaches the first child, so it is no longer moved, deactivated or destroyed together
		// with this HUD.
		transform.GetChild(0).parent = null;
	}

	private OnPlayerValueChanged goldSync;
	private OnPlayerValueChanged diamondSync;
	private OnPlayerValueChanged levelSync;
	private OnPlayerValueChanged expSync;
	private OnPlayerValueChanged hpSync;
	private OnPlayerValueChanged maxHpSync;

	void OnEnable() {
		nguiCamera.enabled = true;
	}
	void OnDisable() {
		// The check covers a camera that has already been destroyed when teardown disables this
		// component.
		if(nguiCamera){
			nguiCamera.enabled = false;
		}
	}

	void OnDestroy() {
		Debug.Log("[BattleSceneNGUI] On Destroy");
		// Removes the exact delegates added in Start so that the store singleton stops calling
		// into a destroyed HUD.
		PlayerStoreData.Instance.onDiamondChanged -= diamondSync;
		PlayerStoreData.Instance.onGoldChanged -= goldSync;
		PlayerStoreData.Instance.onExpChanged -= expSync;
		PlayerStoreData.Instance.onLevelChanged -= levelSync;

		CancelInvoke("UpdateAmmCount");
		CancelInvoke("UpdateInstructors");
	}
	
	void OnGoldChanged(int gold) {
		this.Gold = gold;;
	}
	
	void OnDiamondChanged(int diamond) {
		this.Diamond = diamond;
	}

	void OnLevelChanged(int lv) {
		this.Level = lv;
	}

	void OnExpChanged(int exp) {
		this.Exp = exp;
	}

	void OnHpChange(int hp) {
		this.Hp = hp;
	}

	/// <summary>
	/// Only stores the maximum. The bar is not redrawn until the next Hp change.
	/// </summary>
	void OnMaxHpChange(int maxHp) {
		this.maxHp = maxHp;
	}
	
	void UpdateAmmCount () {
		CurrentAmm = weaponScript.CurrentLoaderSize;
		// The magazine size is reread too, so a changed LoaderSize appears within 0.1 seconds.
		MaxAmm  = weaponScript.LoaderSize;
	}


	
	public void ShowMissionTip() {
		// The tip text is looked up by "Tips" plus the current map ID and is shown for 3 seconds.
		StartCoroutine(ShowTemporaryTipBoard(StaticGameScripts.GetSceneScript("Task").GetScript("Tips" + playerInfo.currentMapID),3));
	}
	
	public void ShowMissionInfo(string info, float timeLen = 3) {
		StartCoroutine(ShowTemporaryTipBoard(info, timeLen));
	}
	
	public void ShowWaveInfo(int waveIndex,int totalWaveNum) {
		StartCoroutine(ShowTemporaryWaveBoard(waveIndex,totalWaveNum));
	}
	
	public void ShowCharacterTempTip(string tip, Color color, float fontSize=20) {
		// Each call spawns a separate tip object under mainPanel.
		GameObject tipObj = NGUITools.AddChild(mainPanel.gameObject,Resources.Load("Buff/PlayerTip") as GameObject);
		PlayerTip playerTip = tipObj.GetComponent<PlayerTip>();
		playerTip.texColor = color;
		playerTip.tip = tip;
		playerTip.fontSize = fontSize;
	}

	public void ShowSceneInfo (string info, Color color, bool firstWarn = false) {
		texGameInfoBg.gameObject.SetActive(true);
		if (firstWarn) {
			// A first warning uses the smaller font, 60 instead of 70.
			labGameInfo.fontSize = 60;
		} else {
			labGameInfo.fontSize = 70;
		}
		labGameInfo.text = info;
		labGameInfo.renderer.material.color = color;
	}

	/// <summary>
	/// Hides the info background and also removes any tip board and text left by
	/// ShowTemporaryTipBoard, which are found by name.
	/// </summary>
	public void DisableSceneInfo() {
		texGameInfoBg.gameObject.SetActive(false);

		if (GameObject.Find("boardSprite") != null) {
			Destroy(GameObject.Find("boardSprite"));
		}

		if (GameObject.Find("warnInfoClone") != null) {
			Destroy(GameObject.Find("warnInfoClone"));
		}

	}
	
	/// <summary>
	/// Returns null when the transform is null or is already tracked, so a target never gets a
	/// second marker. In the DestroyObj, Collect, Escort and Escape modes, the marker also gets a
	/// clone of childPre as a child plus the two timing components.
	/// </summary>
	public InstructedObject AddInstructor (Transform transform, string spriteName) {
		InstructedObject iObj = null;
		if(transform && !instructors.ContainsKey(transform)){
			iObj = CreateInstructor(transform, spriteName);
			iObj.instructUI.name= "instructor";
			GlobalPlayerInfo tInfo = GameObject.Find("GlobalData").GetComponent<GlobalPlayerInfo>();
			GamePlayMode mapMode = StaticGameData.GetMapData(tInfo.currentMapID).MapType;
			if (mapMode == GamePlayMode.DestroyObj || mapMode == GamePlayMode.Collect || mapMode == GamePlayMode.Escort || mapMode == GamePlayMode.Escape) {
				Debug.Log("addinstructor");
				GameObject pre = Instantiate(childPre) as GameObject;
				pre.name = "PlayTeXiao";
				pre.tag = "GameController";
				iObj.instructUI.AddComponent<TimeControlToInstructor>();
				pre.transform.parent = iObj.instructUI.transform;
				
				pre.transform.localPosition = new Vector3(0,0,0);
				pre.transform.localRotation = Quaternion.identity;
				pre.AddComponent<TimeIntervalForInstructor>();
			}
			
			instructors.Add(transform, iObj);
		}

		return iObj;
	}

	
	/// <summary>
	/// Follows the same null and duplicate rules as AddInstructor, on the shared dictionary.
	/// </summary>
	public InstructedHealthObject AddHealthInstructor (Transform transform, string spriteName) {

		if(transform && !instructors.ContainsKey(transform)){
			InstructedHealthObject iObj = CreateHealthInstructor(transform, spriteName);
			instructors.Add(transform, iObj);
			return iObj;
		}
		return null;
	}

	/// <summary>
	/// Lets the marker remove itself before its entry is dropped. Unknown transforms are ignored.
	/// </summary>
	public void RemoveInstructor(Transform transform) {
		if (instructors.ContainsKey(transform)) {
			instructors[transform].RemoveInstructor();
			instructors.Remove(transform);
		}
	}

	private bool isShowing = false;
	private float fristTime;
	private float CurrorTime;
	IEnumerator ShowTemporaryTipBoard(string text, float timeLen) {
		isShowing = true;

		// At most one tip board is kept: any board or text still present under these names is
		// destroyed before the new ones are made.
		if (GameObject.Find("warnInfoClone") != null || GameObject.Find("boardSprite") != null) {
			isShowing = false;
			CheckWarnAndDesTroy();

		}

		UISprite boardSprite = NGUITools.AddSprite(mainPanel.gameObject, atlas, "bg_show");
		// The fixed names let DisableSceneInfo and later calls find this board.
		boardSprite.name = "boardSprite";
		boardSprite.pivot = UIWidget.Pivot.Center;
		boardSprite.transform.localPosition = new Vector3(512,-540,0);
		boardSprite.transform.localScale = new Vector3(428,162,1);

		GameObject warnInfo = Instantiate(warnfab) as GameObject;
		warnInfo.name = "warnInfoClone";
		// The text is parented to a GameObject named Panel, which must exist.
		warnInfo.transform.parent = GameObject.Find("Panel").transform;
		warnInfo.GetComponentInChildren<TextMesh>().fontSize = 30;
		warnInfo.GetComponentInChildren<TextMesh>().text = text;
		warnInfo.transform.localPosition = new Vector3(512,-550,-1);
		warnInfo.transform.localRotation = Quaternion.identity;
		warnInfo.transform.localScale = new Vector3(27,26,1);
		if (isShowing) {
			fristTime = Time.time;		
		}
		CurrorTime = Time.time;
		if (fristTime + 3 < CurrorTime && (CurrorTime - fristTime) < 3) {
			timeLen = 3+(CurrorTime - fristTime);
		} else {
			isShowing = false;

		}

		if (!showInfo) {
			showTip = false;
		}

		yield return new WaitForSeconds(timeLen);

		// Either object may already have been removed by DisableSceneInfo or a newer tip;
		// destroyed Unity objects compare equal to null.
		if (boardSprite != null) {
			Destroy(boardSprite.gameObject);
		}
		if (warnInfo != null) {
			Destroy(warnInfo);
		}
	}

	void CheckWarnAndDesTroy() {
		if (GameObject.Find("warnInfoClone") != null) {
			Destroy(GameObject.Find("warnInfoClone").gameObject);
		}
		if (GameObject.Find("boardSprite") != null) {
			Destroy(GameObject.Find("boardSprite").gameObject);
		}
	}

	IEnumerator ShowTemporaryWaveBoard(int currentWaveIndex,int maxWaveNum) {
		
		showInfo = true;
		
		UISprite boardSprite = NGUITools.AddSprite(mainPanel.gameObject, atlas, "bg_show");
		boardSprite.pivot = UIWidget.Pivot.Center;
		boardSprite.transform.localPosition = new Vector3(512,-390,0);
		boardSprite.transform.localScale = new Vector3(428,162,1);
		
		labSceneInfo.text =  StaticGameScripts.GetSceneScript("BattleScene").GetScript("NewWave");

		labSceneInfo.fontSize = 40;

		labSceneInfo.transform.parent.localPosition = new Vector3(512,-400,-1);
		
		labSceneInfo.transform.parent.gameObject.SetActive(true);
		
		// One skull per wave, 70 units apart and centred on x 512. For example, 5 waves give
		// length 280 and startX 372, which puts the skulls from 372 to 652.
		int length = 70*(maxWaveNum-1);
		
		float startX = 512-length*0.5f;
		
		UISprite[] skulls = new UISprite[maxWaveNum];
		
		for (int i=0; i<maxWaveNum; i++) {

			// Skulls up to and including currentWaveIndex use bg_show_1, and later ones use
			// bg_show_2.
			skulls[i] = NGUITools.AddSprite(mainPanel.gameObject, atlas, i>currentWaveIndex?"bg_show_2":"bg_show_1");
			skulls[i].pivot = UIWidget.Pivot.Center;
			skulls[i].transform.localPosition = new Vector3(startX+i*70,-470,0);
			skulls[i].transform.localScale = new Vector3(35,39,1);
		}
		
		yield return new WaitForSeconds(2);
		
		Destroy(boardSprite.gameObject);

		foreach (UISprite skull in skulls) {
			Destroy(skull.gameObject);
		}

		showInfo = false;

		if (!showTip) {
			labSceneInfo.transform.parent.gameObject.SetActive(false);

		}
	}


	/// <summary>
	/// Markers are plain objects built with new, so they are ticked from this InvokeRepeating loop.
	/// </summary>
	private void UpdateInstructors(){
		if(instructors.Count == 0)
			return;
		
		foreach(InstructedObject iObj in instructors.Values)
			iObj.Update();

	}

	/// <summary>
	/// Clones the prefab under mainPanel and resets the local scale and rotation left by
	/// reparenting. The child named Icon gets the given sprite.
	/// </summary>
	private InstructedObject CreateInstructor (Transform trans, string spriteName) {
		GameObject instructor = Instantiate(instructionPrefab) as GameObject;
		instructor.transform.parent = mainPanel.transform;
		instructor.transform.localScale = new Vector3(1,1,1);
		instructor.transform.localRotation = Quaternion.identity;
		instructor.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = spriteName;

		return new InstructedObject(trans, instructor);
	}
	
	
	private InstructedHealthObject CreateHealthInstructor (Transform trans, string spriteName) {
		Debug.Log("CreateHealthInstructor");
		GameObject instructor = Instantiate(instructionHealthPrefab) as GameObject;
		instructor.transform.parent = mainPanel.transform;
		instructor.transform.localScale = new Vector3(1,1,1);
		instructor.transform.localRotation = Quaternion.identity;
		instructor.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = spriteName;
		
		return new InstructedHealthObject(trans, instructor);
	}

	void OnOverlayPanelGUIClose () {
		EnableMainPanelEvent = true;
	}

	void OnPurchasePanelClose () {
		// Input is restored only if the overlay panel is not still open.
		if (!panelGUI.enabled) {
			EnableMainPanelEvent = true;
		}
	}
	
	public void WeaponActive(){
		ExperWeaponTime.gameObject.SetActive(true);
		ExperWeaponIcon.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Shows the remaining seconds with an S suffix. At 0 both the timer and the icon hide, undoing
	/// WeaponActive.
	/// </summary>
	public void WeaponSetTime(int times)
	{
		ExperWeaponTime.text = times.ToString() + "S";
		
		if(times == 0){
			ExperWeaponTime.gameObject.SetActive(false);
			ExperWeaponIcon.gameObject.SetActive(false);
		}
	}
	
}
