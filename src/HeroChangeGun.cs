/*
 * When an object tagged Player enters this trigger, the hero is swapped for a model carrying the
 * experience weapon for a countdown, then rebuilt with the character's equipped gun.
 * OnTriggerEnter fills a BoxWeaponBuff from CsConst and passes it to GetBoxWeaponInfo, which hides
 * the pause button, grants the gun if needed and calls GetGunToChangeHero. That shows the cover
 * and runs CreateModelAndInit, whose TimeCounting coroutine ends in RebackHero. boxWeaponInfo
 * stays set afterwards, so one instance swaps only once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plain holder for one temporary weapon grant: character name, weapon id, name, type and duration.
/// </summary>
public class BoxWeaponBuff
{
    private int weaponId;
    private string ModelName;
    private string weaponName;
    private string weaponType;
    private int durationTime;

    public string PlayerName { get; set; }
    public int WeaponId
    {
        get { return weaponId; }
        set { weaponId = value; }
    }
    public string WeaponName
    {
        get { return weaponName; }
        set { weaponName = value; }
    }
    public int DurationTime
    {
        get { return durationTime; }
        set { durationTime = value; }
    }
    public string WeaponType
    {
        get { return weaponType; }
        set { weaponType = value; }
    }
}

public class HeroChangeGun : MonoBehaviour
{
    private string PlayerName = string.Empty;
    private string CurrWeaponName;
    private Transform CurrPlayerTransform;
    private int timeOfSceond;
    private BoxWeaponBuff boxWeaponInfo;
    private GameObject MyPlayer;
    /// <summary>
    /// Found by name in GetBoxWeaponInfo, hidden for the whole grant and shown again at the end of
    /// RebackHero.
    /// </summary>
    private GameObject btnPause;

    //英雄碰到箱子：换上体验武器
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag != "Player" || boxWeaponInfo != null)
            return;
        BoxWeaponBuff boxWeaponBuff = new BoxWeaponBuff();
        boxWeaponBuff.PlayerName = PlayerStoreData.Instance.SelectedChar.charName;
        boxWeaponBuff.WeaponId = CsConst.ExperienceWeaponId;
        boxWeaponBuff.WeaponName = CsConst.ExperienceWeaponName;
        boxWeaponBuff.WeaponType = CsConst.ExperienceWeaponType;
        boxWeaponBuff.DurationTime = CsConst.DurationTime;
        GetBoxWeaponInfo(boxWeaponBuff);
    }

    /// <summary>
    /// CheckBoxWeaponWhetherHas runs before GetGunToChangeHero so the RemoveExperienceWeapon flag
    /// it may set is already in place when CreateModelAndInit checks it.
    /// </summary>
    public void GetBoxWeaponInfo(BoxWeaponBuff boxWeaponBuff)
    {
        MyPlayer = GameObject.FindGameObjectWithTag("Player");
        PlayerName = boxWeaponBuff.PlayerName;
        boxWeaponInfo = boxWeaponBuff;
        btnPause = GameObject.Find("btnPause");
        btnPause.SetActive(false);
        CheckBoxWeaponWhetherHas();
        GetGunToChangeHero();
    }

    public void GetGunToChangeHero()
    {
        CreateTempCover();
        Debug.Log("创建 tempcover");
        // Captured before the hero is destroyed so the new model can take its position.
        CurrPlayerTransform = GameObject.FindGameObjectWithTag("Player").transform;
        CreateModelAndInit();
    }

    /// <summary>
    /// 创建新的model
    /// </summary>
    private void CreateModelAndInit()
    {
        // Nearly stops game time during the swap; TimeCounting, started at the end of this method,
        // sets it back to 1 before its first yield, so the slowdown ends within this call.
        Time.timeScale = 0.00001f;
        // Unity defers Destroy to the end of the frame, so CurrPlayerTransform can still be read
        // below.
        DestoryHeroAnyThing();
        // For example, character name 'hero' and type 'shotgun' give the model name
        // 'hero-shotgun'.
        string playerName = PlayerName + "-" + boxWeaponInfo.WeaponType;
        WeaponData weaponData = StaticGameData.GetWeaponData(boxWeaponInfo.WeaponId);
        GameObject heroModel = CharacterModelManager.CreateNewCharacter(playerName, weaponData);
        heroModel.transform.localPosition = CurrPlayerTransform.localPosition;
        CharacterModelManager.ChangeSameTypeGun(heroModel, weaponData);
        SinglePlayerController singlePlayerController = heroModel.AddComponent<SinglePlayerController>();
        LocalPlayerImp localPlayerImp = heroModel.AddComponent<LocalPlayerImp>();
        localPlayerImp.InitPlayer(PlayerStoreData.Instance.GetGamingCharData(boxWeaponInfo.WeaponId));
        singlePlayerController.SetUse(localPlayerImp);
        Camera.mainCamera.GetComponent<CameraFollow>().player = heroModel.transform;
        heroModel.GetComponent<LocalPlayerImp>().OnResurrectionWhenChangeGun();

        //新增删除武器
        if (GlobalPlayerInfo.Instance.RemoveExperienceWeapon)
        {
            // A gun bought only for this grant is removed from the saved store once the model is
            // built, so the player does not keep it.
            Debug.Log("删除武器保存数据");
            GlobalPlayerInfo.Instance.RemoveExperienceWeapon = false;
            PlayerStoreData.Instance.RemoveGun(CsConst.ExperienceWeaponId);
            PlayerStoreData.Instance.SaveData();
        }

        StartCoroutine(TimeCounting());
    }




    /// <summary>
    /// Waits 2 s of scaled time, shows the weapon timer, then ticks once per second from
    /// CsConst.DurationTime, the constant OnTriggerEnter also puts in the buff, before swapping
    /// back. With a duration of 3 the UI shows 3, 2, 1, 0, and RebackHero runs after the fourth
    /// one-second wait.
    /// </summary>
    private IEnumerator TimeCounting()
    {
        Time.timeScale = 1f;
        yield return new WaitForSeconds(2.0f);
        Camera.main.GetComponent<BattleSceneNGUI>().WeaponActive();
        int leftSecond = CsConst.DurationTime;
        while (leftSecond >= 0)
        {
            Camera.main.GetComponent<BattleSceneNGUI>().WeaponSetTime(leftSecond);
            yield return new WaitForSeconds(1.0f);
            leftSecond--;
            Debug.Log("leftSecond = " + leftSecond);
            if (leftSecond < 0)
            {
                RebackHero();
            }
        }
    }

    /// <summary>
    /// Mirrors CreateModelAndInit for the equipped gun: restores the gun icon, replaces the Player
    /// model with one named from PlayerName and the gun's type, rewires controller, data and
    /// camera, then resumes time and the pause button.
    /// </summary>
    private void RebackHero()
    {
        Time.timeScale = 0.0001f;
        Camera.mainCamera.GetComponent<BattleSceneNGUI>().uiGunIcon.mainTexture = Resources.Load("Shop/bg_" + StaticGameData.GetWeaponData(PlayerStoreData.Instance.SelectedChar.outfit.currentGunID).modelName) as Texture2D;

        CurrPlayerTransform = GameObject.FindGameObjectWithTag("Player").transform;
        DestoryHeroAnyThing();
        string playerName = PlayerName;
        Debug.Log("modelName=" + PlayerName);
        int gunId = PlayerStoreData.Instance.SelectedChar.outfit.currentGunID;
        WeaponData weaponData = StaticGameData.GetWeaponData(gunId);
        GameObject heroModel = CharacterModelManager.CreateNewCharacter(playerName + "-" + weaponData.weaponType, weaponData);
        GameObject newHero = CharacterModelManager.ChangeSameTypeGun(heroModel, weaponData);
        newHero.transform.localPosition = this.CurrPlayerTransform.transform.localPosition;
        SinglePlayerController singlePlayerController = newHero.AddComponent<SinglePlayerController>();
        LocalPlayerImp localPlayerImp = newHero.AddComponent<LocalPlayerImp>();
        localPlayerImp.InitPlayer(PlayerStoreData.Instance.GetGamingCharData());
        singlePlayerController.SetUse(localPlayerImp);
        Camera.mainCamera.GetComponent<CameraFollow>().player = newHero.transform;
        newHero.GetComponent<LocalPlayerImp>().OnResurrectionWhenChangeGun();
        Debug.Log("开始删除 武器");
        Time.timeScale = 1f;
        btnPause.SetActive(true);
        // The restored hero persists across scene loads.
        DontDestroyOnLoad(newHero);
    }


    /// <summary>
    /// Adds a gun behaviour by weapon type: pistol and lance get SingleHandGun, shotgun gets
    /// ShotGun, and every other listed or unknown type adds nothing.
    /// </summary>
    private void BuildScript(GameObject TempPlayer)
    {
        switch (this.boxWeaponInfo.WeaponType)
        {
            case "pistol":
                TempPlayer.AddComponent<SingleHandGun>();
                break;
            case "shotgun":
                TempPlayer.AddComponent<ShotGun>();
                break;
            case "lance":
                TempPlayer.AddComponent<SingleHandGun>();
                break;
            case "gatlin":
                break;
            case "rocket":
                break;
            case "sniperGun":
                break;
            case "submachineGun":
                break;
        }
    }

    /// <summary>
    /// 销毁原有英雄所有物品
    /// </summary>
    private void DestoryHeroAnyThing()
    {
        Destroy(GameObject.FindGameObjectWithTag("Player"));
    }

    /// <summary>
    /// Spawns the weapon-change animation under the battle UI panel, named TempCover so
    /// DestroyTempCover can find it, and writes the experience weapon's name into its label; its
    /// ShowChangeGun component removes it after 80 frames.
    /// </summary>
    private void CreateTempCover()
    {
        GameObject cover = Resources.Load("FunctionPanel/GetWeapoonAni") as GameObject;
        Debug.Log("cover=" + cover);
        GameObject go = Instantiate(cover) as GameObject;
        go.name = "TempCover";
        go.transform.parent = GameObject.Find("BattleScene UI Root (2D)/Camera/Anchor/Panel").transform;
        go.transform.localPosition = new Vector3(505.0f,-320.0f, -5.0f);
        go.transform.localScale = new Vector3(0.3f, 0.3f, 1.0f);
        go.transform.localRotation = Quaternion.identity;
        go.GetComponent<ShowChangeGun>().weaponInfo.GetComponentInChildren<UILabel>().text = StaticGameData.GetWeaponData(CsConst.ExperienceWeaponId).WeaponName;
    }

    private void DestroyTempCover()
    {
        Destroy(GameObject.Find("TempCover"));
    }

    /// <summary>
    /// Grants the experience gun only if it is not already owned and flags it so CreateModelAndInit
    /// removes it again; a gun already owned is kept.
    /// </summary>
    private void CheckBoxWeaponWhetherHas()
    {
        if (!PlayerStoreData.Instance.HasGun(CsConst.ExperienceWeaponId))
        {
            GlobalPlayerInfo.Instance.RemoveExperienceWeapon = true;
            PlayerStoreData.Instance.BuyGun(CsConst.ExperienceWeaponId);
        }
    }
}
