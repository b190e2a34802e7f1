/*
 * Runs the survival countdown inside OnGUI. Each GUI pass reads the played seconds, shows the
 * remaining time, makes zombies mad once at madTimeInSec, and at timeInSec stops the spawner and
 * starts the finish sequence. On the map CsConst.ProperMapId, once 10 seconds have passed, it
 * grants the experience weapon if missing and drops a single weapon box, which it destroys at 100
 * seconds.
 */
using System.Collections;
using UnityEngine;

public class SurvivalModeController : MonoBehaviour
{
    public int timeInSec;
    public int madTimeInSec;
    /// <summary>
    /// Passed to MadAllZombies and also stored on the spawn manager as madZombieExtraSpeedPer.
    /// </summary>
    public float madExtraSpeedPer = 0.5f;

    [HideInInspector]
    public bool AllZombie = true;
    bool destroyBox = true;
    private ZombieContinuousSpawn spawner;
    private ZombieSpawnManager spawnManager;
    private BattleSceneManager sceneManager;
    public Font font;
    TextScript script;
    GUIStyle infoMsgStyle;
    GUIStyle madInfoStyle;
    Texture2D texMaskBg;
    bool showMadInfo;
    private Texture clicktex;

    void Start()
    {
        AllZombie = true;
        destroyBox = true;
        script = StaticGameScripts.GetSceneScript("BattleScene");
        infoMsgStyle = new GUIStyle();
        infoMsgStyle.font = font;
        infoMsgStyle.fontStyle = FontStyle.Bold;
        infoMsgStyle.fontSize = (int)(CsGUI.CY(30));
        infoMsgStyle.alignment = TextAnchor.MiddleCenter;
        infoMsgStyle.normal.textColor = Color.white;

        madInfoStyle = new GUIStyle(infoMsgStyle);
        madInfoStyle.normal.textColor = Color.red;
        madInfoStyle.fontSize = (int)(CsGUI.CY(50));

        sceneManager = GetComponent<BattleSceneManager>();
        GameObject s = GameObject.FindGameObjectWithTag("ZombieSpawner");
        spawner = s.GetComponent<ZombieContinuousSpawn>();
        spawnManager = s.GetComponent<ZombieSpawnManager>();

        // A 1×1 black texture at 30% alpha, stretched as the dim band behind the mad-zombie
        // message.
        texMaskBg = new Texture2D(1, 1);
        texMaskBg.SetPixel(0, 0, new Color(0, 0, 0, 0.3f));
        texMaskBg.Apply();

        clicktex = GameObject.Find("BattleSceneManager").GetComponent<BattleSceneManager>().clicktextrue;
    }

    /// <summary>
    /// Updated only while a spawner exists; otherwise it keeps its last value, starting at 0.
    /// </summary>
    private int playSec;
    private int playSecs;
    void OnGUI()
    {
        if (spawner)
        {
            playSec = sceneManager.PlayedTimeInSec;

            if (playSec < timeInSec)
            {
                GUI.DrawTexture(CsGUI.CRect(430, 67, clicktex.width, clicktex.height, UIRelative.AllRelative), clicktex, ScaleMode.ScaleToFit);//倒计时时钟
               
                // Shows the seconds left; with timeInSec 300 and playSec 120 it formats 180
                // seconds.
                GUI.Label(CsGUI.CRect(455, 78, 165, 30, UIRelative.AllRelative), "   " + CsUtil.GetFullStrBySeconds(timeInSec - playSec), infoMsgStyle);//倒计时时间
                   
                 // The mad check sits inside the countdown branch, so it only fires before
                 // timeInSec. Setting spawnMadZombie right after makes it fire only once even
                 // though OnGUI runs several times per frame.
                 if (!spawnManager.spawnMadZombie && playSec >= madTimeInSec)
                {
                    StartCoroutine(ShowTemporaryMadInfo());
                    spawnManager.MadAllZombies(madExtraSpeedPer);
                    spawnManager.spawnMadZombie = true;
                    spawnManager.madZombieExtraSpeedPer = madExtraSpeedPer;
                }
            }
            else if (spawner.startSpawn)
            {
                spawner.StopSpawner();
                StartCoroutine(WaitForFinishScene());
            }
        }

        if (showMadInfo)
        {
            GUI.DrawTexture(CsGUI.CRect(0, 275, 1024, 260,UIRelative.AllRelative), texMaskBg);
            GUI.Label(CsGUI.CRect(0, 330, 1024, 140,UIRelative.AllRelative), script.GetScript("MadZombie"), madInfoStyle);
        }

        // All four conditions are needed. Clearing both CanCreateBoxWeapon and AllZombie makes
        // this block run only once per scene.
        if (PlayerStoreData.Instance.CanCreateBoxWeapon && GlobalPlayerInfo.Instance.currentMapID == CsConst.ProperMapId && playSec >= 10&&AllZombie)
        {
            Debug.Log("create boxweapon");
            CheckBoxWeaponWhetherHas();
            PlayerStoreData.Instance.CanCreateBoxWeapon = false;
            CreateDropBoxWeapon();
            AllZombie = false;   
        }

        // The box named WeaponInBox is removed once, when 100 played seconds are reached.
        if (playSec >= 100 && destroyBox)
        {
            Destroy(GameObject.Find("WeaponInBox"));
            destroyBox = false;
        }
    }

    /// <summary>
    /// Finish sequence: it kills all zombies after 0.1 s, then after another 0.1 s shows the
    /// Complete text and collects gold. Two seconds later it hides the text and finishes the battle
    /// scene.
    /// </summary>
    IEnumerator WaitForFinishScene()
    {
        BattleSceneNGUI nguiScript = Camera.mainCamera.GetComponent<BattleSceneNGUI>();

        yield return new WaitForSeconds(0.1f);
        spawnManager.KillAllZombies();

        yield return new WaitForSeconds(0.1f);
        nguiScript.ShowSceneInfo(StaticGameScripts.GetSceneScript("Balance").GetScript("Complete"), Color.yellow, false);
        sceneManager.CollectAllGold();

        yield return new WaitForSeconds(2);
        nguiScript.DisableSceneInfo();
        sceneManager.OnFinishBattleScene();
    }
    IEnumerator ShowTemporaryMadInfo()
    {
        // The mad message shows for 1.5 s.
        showMadInfo = true;
        yield return new WaitForSeconds(1.5f);
        showMadInfo = false;
    }
    void CreateDropBoxWeapon()
    {
       
        PlayerStoreData.Instance.CanCreateBoxWeapon = false;
        Debug.Log("创建箱子");
        // Only one box named WeaponInBox exists at a time; if one is already present, nothing is
        // created.
        if (GameObject.Find("WeaponInBox")&&!PlayerStoreData.Instance.CanCreateBoxWeapon)
        return;
        GameObject boxWeapon = (GameObject)Instantiate(Resources.Load("Item/BoxWeapon"));
        boxWeapon.name = "WeaponInBox";
        // The box is placed at a fixed position and scaled up four times.
        boxWeapon.transform.localPosition = new Vector3(10, 0, -10);
        boxWeapon.transform.localScale = new Vector3(4, 4, 4);
        boxWeapon.GetComponentInChildren<ParticleSystem>().Play();
    }
    void CheckBoxWeaponWhetherHas()
    {
        // The experience weapon is granted only if the player does not own it, and
        // RemoveExperienceWeapon marks it for later removal.
        if (!PlayerStoreData.Instance.HasGun(CsConst.ExperienceWeaponId))
        {
            GlobalPlayerInfo.Instance.RemoveExperienceWeapon = true;
            PlayerStoreData.Instance.BuyGun(CsConst.ExperienceWeaponId);
        }
    }
}
