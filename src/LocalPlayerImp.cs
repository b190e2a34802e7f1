/*
 * Handles the locally controlled player's battle events. InitPlayer wires the HUD, joysticks and
 * skills, and ResetPlayer undoes that wiring and removes the battle components. The event handlers
 * pass gold, buffs, heals, damage, kills and level-ups through CharacterStatus before updating
 * stored progress, counters, analytics, the guide and floating tips. Input and skill use are
 * switched off in OnProcessDying and switched back on in OnFinishResurrection. Localized tip
 * labels are read once in Awake.
 */
using System;
using UnityEngine;

public class LocalPlayerImp : PlayerControllerImp
{
    private SpecialSkillGUI skillGUI;
    private BattleSceneNGUI nguiScript;

    /// <summary>
    /// Tip labels taken from the BattleScene script table and used as prefixes or suffixes in
    /// floating tips, for example goldText + " + 15".
    /// </summary>
    private string goldText;
    private string expText;
    private string hpText;
    private string levelUpText;
    /**************************************************************************/

    protected override void Awake()
    {
        // Base setup runs before the HUD and label references are cached.
        base.Awake();

        skillGUI = GetComponent<SpecialSkillGUI>();
        nguiScript = Camera.mainCamera.GetComponent<BattleSceneNGUI>();

        goldText = (string) StaticGameScripts.GetSceneScript("BattleScene").GetScript("Gold");
        expText = (string) StaticGameScripts.GetSceneScript("BattleScene").GetScript("Exp");
        hpText = (string) StaticGameScripts.GetSceneScript("BattleScene").GetScript("Hp");
        levelUpText = (string) StaticGameScripts.GetSceneScript("BattleScene").GetScript("LvlUp");
    }
    
    void OnDestroy()
    {
        Debug.Log("[LocalPlayerImp] OnDestroy");
    }
    
    public override void InitPlayer(GamingCharData charData)
    {
        BattleSceneNGUI script = Camera.mainCamera.GetComponent<BattleSceneNGUI>();
        CharacterStatus charStatus = GetComponent<CharacterStatus>();
        Camera.mainCamera.GetComponent<OverlayPanelGUI>().characterController = GetComponent<PlayerController>();

        script.weaponScript = this.GetComponent<Weapon>();

        // Subscribed before ReloadData, so any HP events it raises already reach the HUD.
        // ResetPlayer removes these handlers.
        charStatus.onHpChanged += script.HpSync;
        charStatus.onMaxHpChanged += script.MaxHpSync;

        charStatus.ReloadData(charData);

        PadInput padInput = GetComponent<PadInput>();
        Debug.Log("init  PadInput.....");
        padInput.leftJoystick = script.leftJoystick;
        padInput.rightJoystick = script.rightJoystick;
        // FindChild returns null when no child has that exact name, and reading .gameObject would
        // then throw.
        padInput.leftJoystickBg = script.mainPanel.transform.FindChild("texLeftControllerBg").gameObject;
        padInput.rightJoystickBg = script.mainPanel.transform.FindChild("texRightControllerBg").gameObject;

        GetComponent<SpecialSkillGUI>().LoadSkills();

        // Input and skill use are enabled only after the joysticks and skills are in place.
        GetComponent<PadInput>().enabled = true;
        GetComponent<SpecialSkillGUI>().canUseSkill = true;
        
        InitPlayerComponentsSetting();
    }

    public override void ResetPlayer()
    {
        // Turns the player back into a static display model. It removes skills and buffs, stops
        // physics, animation and input, hides the light and shadows, plays idle and moves the
        // player to (0, 0, -6).
        GetComponent<SpecialSkillsController>().RemoveSkills();
        GetComponent<Rigidbody>().isKinematic = true;
        GetComponent<PlayerAnimation>().enabled = false;
        GetComponent<PlayerMovementMoter>().enabled = false;
        GetComponent<PlayerBuffManager>().RemoveAllBuff();
        GetComponent<PlayerBuffManager>().enabled = false;
        GetComponent<PadInput>().enabled = false;
        GetComponent<SpecialSkillsController>().enabled = false;

        transform.FindChild("light").gameObject.SetActive(false);
        transform.FindChild("shadows").gameObject.SetActive(false);
        
        animation.Play(GetComponent<PlayerAnimation>().idle.name);
        transform.position = new Vector3(0, 0, -6);

        BattleSceneNGUI script = Camera.mainCamera.GetComponent<BattleSceneNGUI>();
        CharacterStatus charStatus = GetComponent<CharacterStatus>();
        // Unity objects compare as false when they are missing or destroyed, so the handlers are
        // detached only when both objects exist.
        if (script && charStatus)
        {
            charStatus.onHpChanged -= script.HpSync;
            charStatus.onMaxHpChanged -= script.MaxHpSync;
        }

        UnityEngine.Object.Destroy(GetComponent<PlayerController>());
        UnityEngine.Object.Destroy(GetComponent<PlayerBattleStatistics>());
        // Destroy is deferred to the end of the frame, so destroying this component last still
        // lets the whole method run.
        Destroy(this);
    }
    
    public override void OnUseItem(int itemID)
    {
        // The item skill is activated first. The use is then recorded in store data, the counter,
        // analytics and the guide before the item button and count are refreshed.
        skillController.UseItem(itemID);
        PlayerStoreData.Instance.UseItem(itemID);
        Counter.OnUseItem(itemID);
        MobclickAgent.OnUseItem(StaticGameData.GetItem(itemID).ItemName);
        GuideManager.Instance.OnUseItem(itemID);
        skillGUI.StartCoroutine(skillGUI.UpdateItemButton(skillController.GetItemSkill(itemID)));
        skillGUI.ResetItemNum(itemID);
    }
    public override void OnUseSkill(int skillID,int level)
    {
        skillController.UseSkill(skillID,level);
        Counter.OnUseSkill(skillID);
        MobclickAgent.OnUseSkill(StaticGameData.GetSkillData(skillID).SkillName, PlayerStoreData.Instance.SelectedChar.charName);
        
        skillGUI.StartCoroutine(skillGUI.UpdateSkillButton(skillController.GetSkill(skillID) as SkillBase));
    }
    public override void OnUnlockSkill()
    {
        skillGUI.lockSkill = false;
    }
    public override void OnGetGold(int gold)
    {
        // ActualCollectGold can change the raw amount. The store and the tip use trueGold, while
        // TaskModule and statistics receive the raw gold.
        int trueGold = charState.ActualCollectGold(gold);
        PlayerStoreData.Instance.Gold += trueGold;
        TaskModule.Instance.OnCollectGold(gold);
        playerStatistics.OnCollectGold(gold);
        nguiScript.ShowCharacterTempTip(goldText+" + " + trueGold, new Color(1,0.85f,0f,1), 20); 
    }
    public override void OnGetBuff(PlayerBuff buffID,float duration, float buffValue)
    {
        // The buff is built from its enum id, and duration and value are set before the buff
        // manager receives it.
        BuffBase buff = BuffBase.GetBuffInstance(buffID,charState);
        buff.duration = duration;
        buff.buffValue = buffValue;
        buffManager.AddBuff( buff );
        nguiScript.ShowCharacterTempTip(buff.BuffInfo, Color.red, 20);
    }
    public override void OnGetHeal(int healHp)
    {
        int trueHeal = charState.OnHpRecovery(healHp);
        nguiScript.ShowCharacterTempTip(hpText+" + " + trueHeal, Color.green, 20);
    }
    public override void OnGetHurt(float damage,int effect,GameObject applier)
    {
        // Effects, shake and the hurt counter run only when the processed damage is positive. In
        // that case applier is expected to carry EnemyStatus. AcceptDamage is called even when the
        // damage is zero.
        float trueDamage = charState.ProcessDamageInfo(damage,effect,applier);
        if(trueDamage > 0)
        {
            // The camera shakes only for the HIT damage type.
            if(effect==(int)DamageType.HIT)
                Camera.mainCamera.GetComponent<CameraShake>().ShakeForSeconds(0.5f);
            Counter.OnHurted(DamageSource.Monster,applier.GetComponent<EnemyStatus>().data.MonsterID,trueDamage);
            Camera.mainCamera.GetComponent<InjuredScreenOverlay>().InjuredForSeconds(0.5f);
        }
        charState.AcceptDamage(trueDamage,effect);
    }
    public override void OnProcessDying()
    {
        // Freezes the dying player: physics, collider, movement, shooting, skills, panel events
        // and pad input are all stopped.
        playerStatistics.OnDeath();
        GetComponent<PlayerAnimation>().OnStartDying();
        rigidbody.isKinematic = true;
        collider.enabled = false;
        GetComponent<PlayerMovementMoter>().IsActive = false;
        GetComponent<Weapon>().OnStopShooting();
        GetComponent<SpecialSkillsController>().enabled=false;
        nguiScript.EnableMainPanelEvent = false;
        GetComponent<SpecialSkillGUI>().canUseSkill = false;
        GetComponent<PadInput>().enabled = false;
    }

    public override void OnDeath()
    {
        GameObject.Find("BattleSceneManager").SendMessage("OnPlayerDead");
        // The guide is notified only when currentGameMode casts to 0.
        if ((int)GlobalPlayerInfo.Instance.currentGameMode == 0)
        {
            GuideManager.Instance.OnPlayerDeath();
        }
    }

    public override void OnResurrection()
    {
        // Panel events stay off until OnFinishResurrection turns them back on together with input
        // and skill use.
        nguiScript.EnableMainPanelEvent = false;
        MobclickAgent.OnBuyResurrection(playerStatistics.DeathCount);
        charState.CharacterResurrect();

        GuideManager.Instance.OnResurrection();
    }
    //when change gun ,the player need resurrect too.
    public void OnResurrectionWhenChangeGun()
    {
        nguiScript.EnableMainPanelEvent = false;
        charState.CharacterResurrectWhenChangeGun();
        GuideManager.Instance.OnResurrection();
    }
    public override void OnFinishResurrection()
    {
        GetComponent<SpecialSkillGUI>().canUseSkill = true;
        GetComponent<PadInput>().enabled = true;
        nguiScript.EnableMainPanelEvent = true;
    }
    public override void OnKillZombie(int exp)
    {
        playerStatistics.OnKilledZombie();
        //update exp
        int ActualExp = charState.ActualAddExp(exp);
        nguiScript.ShowCharacterTempTip("+" + ActualExp + " "+expText, Color.white, 20);
        //if upgrade player gmaedata
        if (PlayerStoreData.Instance.AddExp(ActualExp))
        {
            nguiScript.ShowCharacterTempTip(levelUpText, Color.green, 50);
            MobclickAgent.OnPlayerUpgrade(PlayerStoreData.Instance.Level);
            GetComponent<PlayerController>().OnLevelUp(PlayerStoreData.Instance.Level);
        }
    }

    public override void OnPlayerLevelUp(int level)
    {
        charState.OnLevelUp(level);
    }

    public override void DebugActualDamage(float dmg)
    {
        // "N2" gives two decimals with group separators, for example 1234.5 becomes "1,234.50" in
        // an English culture.
        nguiScript.ShowCharacterTempTip(dmg.ToString("N2"), Color.red, 20);
    }
}
