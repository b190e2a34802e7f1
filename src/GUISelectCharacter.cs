/*
 * Runs the character-selection screen. Awake removes any object tagged Player, and Start builds
 * the scaled GUI styles, applies a scene default character and spawns that character's model. Each
 * OnGUI pass draws the story and skill panels, four character icons and the Start/Unlock/Shop
 * buttons. Clicking another icon hides the current model and shows the other one, creating it on
 * first use. Models sit in a four-slot array indexed by SelectedCharID - 1. Leaving the scene
 * renames the chosen model "Player" and keeps it across the load. Unlocking goes through a confirm
 * board whose Yes callback charges gold or diamonds and restores the model's colour.
 */
using UnityEngine;
using System.Collections.Generic;


public class GUISelectCharacter : MonoBehaviour {
  [HideInInspector]
  public GlobalPlayerInfo playerInfo;
  public Transform playerPosition;
  public Texture2D lowerFrameBg;
  /// <summary>
  /// Indexed by SelectedCharID - 1 for IDs 1 to 4, so OnGUI needs four entries.
  /// </summary>
  public Texture2D[] charIcons;
  public Texture2D storyPanelBg;
  public Texture2D skillPanelBg;
  public Texture2D selectFrame;
  public Texture2D skillFrame;
  public Texture2D texLock;
	public Texture2D texPayGold;
	public Texture2D texPayDiamond;
  public Texture2D tex3Star;
  public GUISkin mySkin;

  public AudioClip adiChangeCharacter;

  /// <summary>
  /// One slot per character, indexed by ID - 1. A slot stays null until GenerateCharacterModel
  /// fills it, either from Start or lazily through SetCharacterToShow.
  /// </summary>
  private GameObject[] characters;
  private TextScript scripts;
  private GUIStyle charNameStyle;
  private GUIStyle charDsrbStyle;
  private GUIStyle gameStyle;
  private GUIStyle infoMessageStyle;
  private GUIStyle unlockConditionStyle;

  /// <summary>
  /// Cache filled by GetSkillIcon, so each skill icon is loaded from Resources once per scene.
  /// </summary>
  private Dictionary<int, Texture2D> skillIcons = new Dictionary<int, Texture2D>();

  private float lastMouseY = 0;
  private float lastMouseX = 0;

  void Awake() {
    // Clears any Player-tagged object present when this scene wakes, so only the models spawned
    // here are on stage.
    GameObject[] prets = GameObject.FindGameObjectsWithTag("Player");
    foreach(GameObject pret in prets) {
      Destroy(pret);
    }

    infoMessageStyle = new GUIStyle();
    infoMessageStyle.font = mySkin.font;
    infoMessageStyle.fontSize = (int)CsGUI.CY(30);
    infoMessageStyle.normal.textColor = Color.white;
    infoMessageStyle.alignment = TextAnchor.MiddleCenter;
    infoMessageStyle.fontStyle = FontStyle.Bold;
    infoMessageStyle.richText = true;
    infoMessageStyle.wordWrap = true;
  }

  // Use this for initialization
  void Start () {
    System.GC.Collect();

    playerInfo = GameObject.Find("GlobalData").GetComponent<GlobalPlayerInfo>();
    // Starts the shared sound source only if it is not already playing, so audio still running
    // from an earlier scene is not restarted.
    if (!playerInfo.GetComponent<SoundFXController>().AdSource.isPlaying) {
      playerInfo.GetComponent<SoundFXController>().AdSource.Play();
    }

    CsGUI.Reset();
    gameStyle = new GUIStyle(mySkin.GetStyle("btnGame"));
    gameStyle.fontSize = (int)CsGUI.CY(gameStyle.fontSize);
    gameStyle.padding.top = (int)CsGUI.CY(gameStyle.padding.top);

    charNameStyle = new GUIStyle(mySkin.GetStyle("labCharName"));
    charNameStyle.fontSize = (int)CsGUI.CY(charNameStyle.fontSize);

    charDsrbStyle = new GUIStyle();
    charDsrbStyle.font = mySkin.font;
    charDsrbStyle.normal.textColor = Color.white;
    charDsrbStyle.fontSize = (int)CsGUI.CY(22);
    charDsrbStyle.fontStyle = FontStyle.Bold;
    charDsrbStyle.wordWrap = true;
    charDsrbStyle.richText = true;
    charDsrbStyle.alignment = TextAnchor.UpperCenter;

    unlockConditionStyle = new GUIStyle(mySkin.GetStyle("labUnlockCondition"));
    unlockConditionStyle.fontSize = (int)CsGUI.CY(unlockConditionStyle.fontSize);

    scripts = StaticGameScripts.GetSceneScript("SelectCharacter");

    // All four slots start empty, and only the current character's model is built at the end of
    // Start.
    characters = new GameObject[4];
    characters[0] = null;
    characters[1] = null;
    characters[2] = null;
    characters[3] = null;

    // A nonzero defaultCharID from the scene info overrides the stored selection; 0 keeps the
    // current one.
    if (playerInfo.selectCharSceneInfo.defaultCharID != 0) {
      playerInfo.SelectedCharID = playerInfo.selectCharSceneInfo.defaultCharID;
    }

    GenerateCharacterModel(playerInfo.SelectedCharID);
  }

  void OnGUI () {
    GUI.skin = mySkin;
    GUI.depth = 0;
    GUI.DrawTexture(CsGUI.CRect(59, 287, 293, 366, UIRelative.AllRelative), storyPanelBg);
    // charDsrbStyle is shared, so it is switched to UpperLeft for the story text and put back to
    // UpperCenter before DrawSkillBrief uses it.
    charDsrbStyle.alignment = TextAnchor.UpperLeft;
    GUI.Label(CsGUI.CRect(235, 300, 100, 20, UIRelative.AllRelative), scripts.GetScript("Story"), charDsrbStyle);
    // The story text is script entry 3 + ID and the name is entry ID - 1; character 2 uses entries
    // 5 and 1.
    GUI.Label(CsGUI.CRect(75, 340, 260, 250, UIRelative.AllRelative), scripts.GetScript(3 + playerInfo.SelectedCharID), charDsrbStyle);
    charDsrbStyle.alignment = TextAnchor.UpperCenter;
    GUI.Label(CsGUI.CRect(422, 646, 180, 40, UIRelative.AllRelative), scripts.GetScript(playerInfo.SelectedCharID - 1), charNameStyle);

    GUI.DrawTexture(CsGUI.CRect(670, 287, 293, 366, UIRelative.AllRelative), skillPanelBg);
    DrawSkillBrief();

    // Icons sit 170 units apart from x 190, so character 3 is at 530. The selected icon is drawn
    // with the selection frame and no button; the others are clickable.
    for (int i = 1; i <= 4; ++i) {
      if (playerInfo.SelectedCharID == i) {
        GUI.DrawTexture(CsGUI.CRect(190 + 170 * (i - 1), 80, 156, 155, UIRelative.AllRelative), charIcons[i - 1]);
        if (PlayerStoreData.Instance.charData[i - 1].isLocked) {
          GUI.DrawTexture(CsGUI.CRect(230 + 170 * (i - 1), 110, 80, 90, UIRelative.AllRelative), texLock);
        }
        GUI.DrawTexture(CsGUI.CRect(190 + 170 * (playerInfo.SelectedCharID - 1), 80, 156, 155, UIRelative.AllRelative), selectFrame);
      } else {
        // The invisible button is laid down before the icon texture, so the icon shows on top
        // while the button still takes the click.
        if (GUI.Button(CsGUI.CRect(190 + 170 * (i - 1), 80, 156, 155, UIRelative.AllRelative), string.Empty, "tggCharIcon") && (playerInfo.SelectedCharID != i)) {
          GetComponent<SoundFXController>().PlayOneShot(adiChangeCharacter, 0);
          ChangeSelectedCharacter(i);
        } 
	      GUI.DrawTexture(CsGUI.CRect(190 + 170 * (i - 1), 80, 156, 155, UIRelative.AllRelative), charIcons[i - 1]);
        if (PlayerStoreData.Instance.charData[i - 1].isLocked) {
          GUI.DrawTexture(CsGUI.CRect(230 + 170 * (i - 1), 110, 80, 90, UIRelative.AllRelative), texLock);
        }
      }
    }

    GUI.DrawTexture(CsGUI.CRect(0, 652, 1024, 116, UIRelative.AllRelative), lowerFrameBg);

    if (!PlayerStoreData.Instance.SelectedChar.isLocked) {
      // Start acts only when the selected model exists. Each mode names the model "Player" and
      // keeps it across the load. Story goes to level selection behind the loading mask, endless
      // mode sets its level and map and goes through LoadingPage, and both network modes go to
      // Lobby.
      if (GUI.Button(CsGUI.CRect(667, 680, 206, 89, UIRelative.AllRelative), scripts.GetScript("Start"), gameStyle) && characters[playerInfo.SelectedCharID - 1]) {
        if (playerInfo.currentGameMode == GameMode.Story) {
          characters[playerInfo.SelectedCharID - 1].name = "Player";
          DontDestroyOnLoad(characters[playerInfo.SelectedCharID - 1]);
          GetComponent<UISceneLoadingMask>().Show(null);

          playerInfo.lastLevelName = "SelectCharacter";
          Application.LoadLevelAsync("SelectLevel");
        } else if (playerInfo.currentGameMode == GameMode.EndlessChallenge) {
          characters[playerInfo.SelectedCharID - 1].name = "Player";
          DontDestroyOnLoad(characters[playerInfo.SelectedCharID - 1]);
          playerInfo.nextLevelName = CsConst.EndlessModeLevel;
          playerInfo.currentMapID = CsConst.EndlessModeMapiD;
          Application.LoadLevel("LoadingPage");
        } else if (playerInfo.currentGameMode == GameMode.LANGame || playerInfo.currentGameMode == GameMode.InterGame) {
          characters[playerInfo.SelectedCharID - 1].name = "Player";
          DontDestroyOnLoad(characters[playerInfo.SelectedCharID - 1]);
          Application.LoadLevel("Lobby");
        }
      }
    } else {
      if (GUI.Button(CsGUI.CRect(667, 680, 206, 89, UIRelative.AllRelative), scripts.GetScript("Unlock"), gameStyle) && characters[playerInfo.SelectedCharID - 1]) {
        // The board draws ShowUnlockInfo as its body, and Yes comes back through OnInfoBoardYes
        // with Board.UNLOCK_CHARACTER.
        GetComponent<CommonInfoBroad>().ShowInfoBroad(Board.UNLOCK_CHARACTER, ShowUnlockInfo, scripts.GetScript("Yes"), scripts.GetScript("Cancel"), 0f);
      }
    }

    // Greys out Shop while the selected character is locked. GUI.enabled is set back to true
    // afterwards so later controls stay active.
    GUI.enabled = !PlayerStoreData.Instance.SelectedChar.isLocked;
    if(GUI.Button(CsGUI.CRect(160, 680, 206, 89, UIRelative.AllRelative), scripts.GetScript("Shop"), gameStyle) && characters[playerInfo.SelectedCharID - 1]) {
      characters[playerInfo.SelectedCharID - 1].name = "Player";
      DontDestroyOnLoad(characters[playerInfo.SelectedCharID - 1]);
      playerInfo.lastLevelName = "SelectCharacter";
      GetComponent<UISceneLoadingMask>().Show(null);
      Application.LoadLevelAsync("Shop");
    }
    GUI.enabled = true;

    // Unlock hints exist only for characters 2 to 4. Character 1 gets only the lock icon, and the
    // star counts are fixed literals.
    if (PlayerStoreData.Instance.SelectedChar.isLocked) {
      GUI.DrawTexture(CsGUI.CRect(482, 450, 60, 70, UIRelative.AllRelative), texLock);
      if (playerInfo.SelectedCharID == 2) {
        GUI.Label(CsGUI.CRect(380, 290, 280, 40, UIRelative.AllRelative), scripts.GetScript("FinishScene3") + scripts.GetScript("ToUnlock"), unlockConditionStyle);
      } else if (playerInfo.SelectedCharID == 3) {
        GUI.Label(CsGUI.CRect(380, 290, 100, 40, UIRelative.AllRelative), scripts.GetScript("Gain"), unlockConditionStyle);
        GUI.DrawTexture(CsGUI.CRect(460, 275, 60, 65, UIRelative.AllRelative), tex3Star);
        GUI.Label(CsGUI.CRect(490, 290, 180, 40, UIRelative.AllRelative), "X " + 18 + " " + scripts.GetScript("ToUnlock"), unlockConditionStyle);
      } else if (playerInfo.SelectedCharID == 4) {
        GUI.Label(CsGUI.CRect(380, 290, 100, 40, UIRelative.AllRelative), scripts.GetScript("Gain"), unlockConditionStyle);
        GUI.DrawTexture(CsGUI.CRect(460, 275, 60, 65, UIRelative.AllRelative), tex3Star);
        GUI.Label(CsGUI.CRect(490, 290, 180, 40, UIRelative.AllRelative), "X " + 26 + " " + scripts.GetScript("ToUnlock"), unlockConditionStyle);
      }
    }
  }

  void Update() {
    // Rotation input is ignored while any of these three panels is open.
    if (GetComponent<SettingPanel>().enabled || GetComponent<MoneyPurchasePanel>().enabled 
      || GetComponent<MenuLayoutPanel>().enabled) {
      return;
    }

    // A one-finger drag inside the centre rectangle turns the pivot by -deltaX × 0.02, so a
    // 50-unit swipe gives -1. The pivot's rotation is then copied onto the shown model.
    if (Input.touchCount == 1) {
      if (CsGUI.CRect(350, 250, 320, 420, UIRelative.AllRelative).Contains(CsGUI.MousePosition)) {
        playerPosition.RotateAroundLocal(Vector3.up, -Input.touches[0].deltaPosition.x * 0.02f);
        characters[playerInfo.SelectedCharID - 1].transform.rotation = playerPosition.rotation;
      }
    }
  }

  /// <summary>
  /// Lists only the skills whose SkillType is 1, stacked 100 units apart in the right panel. The
  /// count advances only for drawn skills, so skipped ones leave no gaps. CharSkillData is indexed
  /// by the ID itself, not ID - 1.
  /// </summary>
  private void DrawSkillBrief() {
    GUILayout.BeginArea(CsGUI.CRect(700, 310, 230, 310, UIRelative.AllRelative));
    int count = 0;

    foreach(SkillData skillData in StaticGameData.CharSkillData[playerInfo.SelectedCharID]) {
      if (skillData.SkillType == 1) {
        GUI.DrawTexture(CsGUI.CRect(0, 10 + 100 * count, 80, 80, UIRelative.AllRelative), GetSkillIcon(skillData.SkillID));
        // The frame is drawn after the icon so it overlays it.
        GUI.DrawTexture(CsGUI.CRect(0, 10 + 100 * count, 80, 80, UIRelative.AllRelative), skillFrame);

        charDsrbStyle.wordWrap = true;
        GUI.Label(CsGUI.CRect(90, 100 * count + 20, 130, 80, UIRelative.AllRelative), scripts.GetScript("SkillDesc" + skillData.SkillID), charDsrbStyle);
        ++count;
      }
    }

    GUILayout.EndArea();
  }

  /// <summary>
  /// Loads "Skill/bg_&lt;id&gt;_128" on first request. A load that returns null is cached as null
  /// too, so it is not retried.
  /// </summary>
  private Texture2D GetSkillIcon(int skillID) {
    if (!skillIcons.ContainsKey(skillID)) {
      skillIcons.Add(skillID, Resources.Load("Skill/bg_" + skillID + "_128", typeof(Texture2D)) as Texture2D);
    }
    return skillIcons[skillID];
  }

  /// <summary>
  /// charIndex is 1-based. The model is named from the character and weapon type, placed on the
  /// pivot and stored in slot charIndex - 1. Locked characters are darkened to 0.1 grey;
  /// UnlockCharacter later resets them to white.
  /// </summary>
  private void GenerateCharacterModel(int charIndex) {

    CharacterStoreData charData = PlayerStoreData.Instance.charData[charIndex - 1];
    WeaponData weaponData = StaticGameData.GetWeaponData(charData.outfit.currentGunID);
    if (weaponData == null) {
      Debug.LogError("No Weapon of Index of " + charData.outfit.currentGunID + " for Character " + charData.charID);
    }

    string characterName = charData.charName + "-" + weaponData.weaponType;
    GameObject newCharacter = CharacterModelManager.CreateNewCharacter(characterName, weaponData);
    newCharacter.transform.position = playerPosition.position;
    newCharacter.transform.rotation = playerPosition.rotation;
    characters[charIndex - 1] = newCharacter;
    if (charData.isLocked) {
      foreach (Renderer r in newCharacter.GetComponentsInChildren<Renderer>()) {
        r.material.color = new Color(0.1f, 0.1f, 0.1f);
      }
    }
  }

  /// <summary>
  /// index is 0-based, and the model is built if its slot is empty. Showing enables every renderer
  /// except MuzzleFlash and snaps the model to the pivot; hiding disables all renderers.
  /// </summary>
  private void SetCharacterToShow(bool isShow, int index) {
    if (!characters[index]) {
      GenerateCharacterModel(index + 1);
    }
    if (isShow) {
      foreach (Renderer r in characters[index].GetComponentsInChildren<Renderer>()) {
        if (r.name != "MuzzleFlash") {
          r.enabled = true;
        }
      }
      characters[index].transform.position = playerPosition.position;
      characters[index].transform.rotation = playerPosition.rotation;
    } else {
      foreach (Renderer r in characters[index].GetComponentsInChildren<Renderer>()) {
        r.enabled = false;
      }
    }
  }

	private void ChangeSelectedCharacter(int charIndex) {
    // The old model is hidden before SelectedCharID changes, because that call reads the current
    // ID. The new model then cross-fades to its rest animation.
    SetCharacterToShow(false, playerInfo.SelectedCharID - 1);
    SetCharacterToShow(true, charIndex - 1);
    playerInfo.SelectedCharID = charIndex;
    characters[charIndex - 1].animation.CrossFade(characters[charIndex - 1].GetComponent<PlayerAnimation>().rest.name);
    playerInfo.playedSceneCountSinceLastAlert = 3;
	}

	/// <summary>
	/// Clears the lock on SelectedChar, so charIndex must be the selected ID, as OnInfoBoardYes
	/// passes it. Renderers other than "shadows" get their colour back, and character 4 also
	/// receives gun 51 if it is not already owned.
	/// </summary>
	private void UnlockCharacter(int charIndex) {
    MobclickAgent.OnUnlockChar(PlayerStoreData.Instance.SelectedChar.charName, PlayerStoreData.Instance.Level, true);
    PlayerStoreData.Instance.SelectedChar.isLocked = false;
    Counter.OnUnlockChar(charIndex);
    foreach (Renderer r in characters[charIndex - 1].GetComponentsInChildren<Renderer>()) {
      if (r.name != "shadows") {
        r.material.color = Color.white;
      }
    }

    if (charIndex == 4 && !PlayerStoreData.Instance.HasGun(51)) {
      PlayerStoreData.Instance.BuyGun(51);
    }
	}

  private void OnBuyGold() {

    GetComponent<MoneyPurchasePanel>().ShowBuyGold();
  }

  private void OnBuyDiamond() {
    GetComponent<MoneyPurchasePanel>().ShowBuyDiamond();
  }


  /// <summary>
  /// Sends SaveData to GlobalData, destroys the first Player-tagged object and returns to MainMenu.
  /// </summary>
  private void Back() {
    Debug.Log("back zhong");
    GameObject.Find("GlobalData").SendMessage("SaveData");
    Destroy(GameObject.FindGameObjectWithTag("Player"));
    Application.LoadLevelAsync("MainMenu");
  }
  
  /// <summary>
  /// Hides the purchase panel while this board is up; either answer to NEED_DIAMOND_TO_BUY_GOLD
  /// turns the panel back on.
  /// </summary>
  private void OnNotEnoughDiamond() {
    GetComponent<CommonInfoBroad>().ShowInfoBroad(Board.NEED_DIAMOND_TO_BUY_GOLD, ShowNeedDiamond, StaticGameScripts.GetSceneScript("Shop").GetScript("Buy"), StaticGameScripts.GetSceneScript("Shop").GetScript("Back"), 0f);
    GetComponent<MoneyPurchasePanel>().SetActive(false);
  }

  private void OnPurchasePanelClose() {

  }

  /// <summary>
  /// The unlock branch runs only if the selected character is still locked. It charges diamonds or
  /// gold according to useDiamond and requires balance &gt;= cost. For example, 500 gold against a
  /// cost of 300 leaves 200 and unlocks; 200 gold opens the not-enough-gold board instead.
  /// </summary>
  private void OnInfoBoardYes(Board boardID) {

    if (boardID == Board.NEED_GOLD) {
      GetComponent<MoneyPurchasePanel>().ShowBuyGold();
    } else if (boardID == Board.NEED_DIAMOND) {
      GetComponent<MoneyPurchasePanel>().ShowBuyDiamond();
    } else if (boardID == Board.NEED_DIAMOND_TO_BUY_GOLD) {
      GetComponent<MoneyPurchasePanel>().ShowBuyDiamond();
      GetComponent<MoneyPurchasePanel>().SetActive(true);
    } else if (boardID == Board.UNLOCK_CHARACTER && PlayerStoreData.Instance.SelectedChar.isLocked) {
      if (PlayerStoreData.Instance.SelectedChar.useDiamond) {
        if (PlayerStoreData.Instance.Diamond >= PlayerStoreData.Instance.SelectedChar.unlockMoney) {
          PlayerStoreData.Instance.Diamond -= PlayerStoreData.Instance.SelectedChar.unlockMoney;
          UnlockCharacter(playerInfo.SelectedCharID);
        } else {
          ShowNotEnoughMoneyBroad(false);
        }
      } else {
        if(PlayerStoreData.Instance.Gold >= PlayerStoreData.Instance.SelectedChar.unlockMoney) {
          PlayerStoreData.Instance.Gold -= PlayerStoreData.Instance.SelectedChar.unlockMoney;
          UnlockCharacter(playerInfo.SelectedCharID);
        } else {
          ShowNotEnoughMoneyBroad(true);
        }
      }
    }
  }

  private void OnInfoBoardBack(Board id) {
    if (id == Board.NEED_DIAMOND_TO_BUY_GOLD) {
      GetComponent<MoneyPurchasePanel>().SetActive(true);
    }
  }

  /// <summary>
  /// isGold picks both the board ID and the body callback, so the message matches the currency that
  /// fell short.
  /// </summary>
  public void ShowNotEnoughMoneyBroad(bool isGold) {
    if (isGold) {
      GetComponent<CommonInfoBroad>().ShowInfoBroad(Board.NEED_GOLD, ShowNeedGold, StaticGameScripts.GetSceneScript("NoMoneyBroad").GetScript("Buy"), StaticGameScripts.GetSceneScript("NoMoneyBroad").GetScript("Back"), 0f);
    } else {
      GetComponent<CommonInfoBroad>().ShowInfoBroad(Board.NEED_DIAMOND, ShowNeedDiamond, StaticGameScripts.GetSceneScript("NoMoneyBroad").GetScript("Buy"), StaticGameScripts.GetSceneScript("NoMoneyBroad").GetScript("Back"), 0f);
    }
  }

  private void ShowNeedDiamond() {
    GUI.Label(CsGUI.CRect(245, 250, 525, 175, UIRelative.AllRelative), StaticGameScripts.GetSceneScript("NoMoneyBroad").GetScript("NoDiamond"), infoMessageStyle);
  }

  private void ShowNeedGold() {
    GUI.Label(CsGUI.CRect(245, 250, 525, 175, UIRelative.AllRelative), StaticGameScripts.GetSceneScript("NoMoneyBroad").GetScript("NoGold"), infoMessageStyle);
  }

  private void ShowUnlockInfo() {

    GUI.Label(CsGUI.CRect(245, 250, 350, 125, UIRelative.AllRelative), 
      scripts.GetScript("Unlock") + scripts.GetScript("Character") + scripts.GetScript(playerInfo.SelectedCharID - 1), infoMessageStyle);
    if (PlayerStoreData.Instance.SelectedChar.useDiamond) {
      GUI.DrawTexture(CsGUI.CRect(520, 360, 88, 88, UIRelative.AllRelative), texPayDiamond);
    } else {
      GUI.DrawTexture(CsGUI.CRect(520, 360, 88, 88, UIRelative.AllRelative), texPayGold);
    }

    // infoMessageStyle is shared with the other board bodies. The price is drawn left-aligned at
    // 1.5 times the size (30 becomes 45), and then both the size and the alignment are restored.
    int fontSize = infoMessageStyle.fontSize;
    infoMessageStyle.alignment = TextAnchor.MiddleLeft;
    infoMessageStyle.fontSize = (int)(fontSize * 1.5f);
    GUI.Label(CsGUI.CRect(620, 390, 200, 40, UIRelative.AllRelative), "X " + PlayerStoreData.Instance.SelectedChar.unlockMoney, infoMessageStyle);
    infoMessageStyle.fontSize = fontSize;
    infoMessageStyle.alignment = TextAnchor.MiddleCenter;
  }
}
