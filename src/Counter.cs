/*
 * Static entry point that forwards gameplay events to TaskModule and AchieveModule. iSceneId
 * records the current scene, with 0 meaning none: OnEnterScene must come first, and
 * OnCompleteScene and OnExitScene return false and do nothing until it has. The other events are
 * forwarded whether or not a scene is active. NotifyData is the payload handed to the notification
 * GUI.
 */
using UnityEngine;

public class Counter {
    /// <summary>
    /// A scene id of 0 cannot be tracked, since 0 stands for no active scene.
    /// </summary>
    private static int iSceneId = 0;

    public static bool OnEnterScene(int iScene) {
        // A second enter is refused until OnExitScene clears the id.
        if (iSceneId != 0) {
            return false;
        }

        iSceneId = iScene;
        TaskModule.Instance.OnEnterScene(iScene);

        return true;
    }

    public static bool OnCompleteScene(float fTime, int iChar, float fHp) {
        // Completing does not clear the scene; only OnExitScene does.
        if (iSceneId == 0) {
            return false;
        }

        TaskModule.Instance.OnCompleteScene(fTime, iChar, fHp);
        // Battle time is also added on exit, so a scene that is completed and then exited adds
        // time from both calls.
        AchieveModule.Instance.OnAddBattleTime(fTime);
        AchieveModule.Instance.OnCompleteScene(iSceneId, fHp, fTime);
        return true;
    }

    public static bool OnExitScene(float fTime) {
        if (iSceneId == 0) {
            return false;
        }

        iSceneId = 0;

        TaskModule.Instance.OnExitScene(fTime);
        // The id is cleared before forwarding, so a second exit returns false.
        AchieveModule.Instance.OnAddBattleTime(fTime);

        return true;
    }

    public static bool OnHurted(DamageSource eDmgSrc, int iArg = 0, float damageAmount = 0) {
        TaskModule.Instance.OnHurted(eDmgSrc, iArg, damageAmount);

        return true;
    }

    public static bool OnGetItem(int itemId) {
        TaskModule.Instance.OnGetItem(itemId);

        return true;
    }
    #region 关键回调函数
    public static bool OnKillMonster(int monsterId, DamageType dmgType, int iArg = 0) {
        TaskModule.Instance.OnKillMonster(monsterId, dmgType, iArg);
        AchieveModule.Instance.OnKillMonster(dmgType);

        return true;
    }

    public static bool OnDestoryObj(int objId) {
        TaskModule.Instance.OnDestroyObj(objId);
        AchieveModule.Instance.OnDestoryObj();

        return true;
    }
    public static bool OnUseItem(int objId) {
        AchieveModule.Instance.OnUseItem();

        return true;
    }
    public static bool OnUseSkill(int skillId) {
        AchieveModule.Instance.OnUseSkill();

        return true;
    }
    public static bool OnGetGold(int gold) {
        AchieveModule.Instance.OnGetGold(gold);

        return true;
    }
    public static bool OnGetWeapon() {
        AchieveModule.Instance.OnGetWeapon();

        return true;
    }
    public static bool OnUnlockChar(int charId) {
        AchieveModule.Instance.OnUnlockChar(charId);

        return true;
    }
    public static bool OnCharLvlup(int level) {
        AchieveModule.Instance.OnCharLvlup(level);

        return true;
    }
    public static bool OnWeaponLvlup() {
        AchieveModule.Instance.OnWeaponLvlup();

        return true;
    }
    public static bool OnInnateMaxlvl() {
        AchieveModule.Instance.OnInnateMaxlvl();

        return true;
    }
    public static bool OnSkillMaxlvl() {
        AchieveModule.Instance.OnSkillMaxlvl();

        return true;
    }
    public static bool OnFinishTask() {
        AchieveModule.Instance.OnFinishTask();

        return true;
    }
    #endregion
}

/// <summary>
/// TaskIcon and Gold keep their default values (1 and 999999) unless the sender sets them;
/// OnAchieve sets both.
/// </summary>
public class NotifyData {
    public NotifyType Type;
    public string TaskName;
    public int CurCount;
    public int ObjectCount;
    public int TaskIcon = 1;
    public int Gold = 999999;
}
