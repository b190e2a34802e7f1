/*
 * Keeps the daily mission list for each map and scores one level's events against it. Init must
 * run first: it binds m_TaskData to the player store's task data and, when missions are active,
 * rolls missions for any map that has none once the network time, shifted back three hours, lands
 * on a new day of year. A level runs OnEnterScene, then OnKillMonster, OnGetItem, OnDestroyObj and
 * OnHurted as events happen, then OnCompleteScene for end-of-level checks and OnExitScene to close
 * it. Every task that reaches its goal goes through OnTaskFinish, which marks it Finished, pays
 * gold and experience once and notifies the notify object. The remaining public methods read the
 * same task list for the UI.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Linq;
using NetTime;

public class TaskModule
{
    /// <summary>
    /// Init runs the daily check only while this is false.
    /// </summary>
    private bool m_DailyChecked = false;

    /// <summary>
    /// Ids of monsters that damaged the player this level; a set, so repeated hits by one monster
    /// count once. OnCompleteScene reads it for the HurtByMonster and NoHurt checks.
    /// </summary>
    private HashSet<int> m_HurtedMonsterId = new HashSet<int>();
    /// <summary>
    /// Map id of the level in progress; 0 means none, which the event hooks reject and ClearCount
    /// treats as every map.
    /// </summary>
    private int m_iCurScene = 0;

    /// <summary>
    /// Assigned in Init from PlayerStoreData; every task method reads m_TaskData.taskData, so
    /// calling them before Init dereferences null.
    /// </summary>
    private TaskStoreData m_TaskData;
    

    #region 玩家杀敌数据
    /// <summary>
    /// Raised by one on every OnKillMonster call inside a level, whether or not a task matches;
    /// KillLess and KillMore compare it at level end.
    /// </summary>
    private int m_iCurSceneKills = 0;
    /// <summary>
    /// 玩家击杀数
    /// </summary>
    public int SceneKills { get { return m_iCurSceneKills; } }

    /// <summary>
    /// Sum of the iPoints passed to OnKillMonster; the Point condition compares it at level end.
    /// </summary>
    private int m_iCurScenePoints = 0;
    /// <summary>
    /// 玩家单局击杀的怪物的总积分
    /// </summary>
    public int ScenePoints { get { return m_iCurScenePoints; } }


    /// <summary>
    /// Only OnCollectGold adds to it, and no mission check reads it.
    /// </summary>
    private int m_iCurSceneGolds = 0;
    /// <summary>
    /// 玩家单局收集的的金额总数
    /// </summary>
    public int SceneGolds { get { return m_iCurSceneGolds; } }

    /// <summary>
    /// Sum of every damageAmount given to OnHurted, from any source.
    /// </summary>
    private float m_fCurSceneTotalHurtDmg = 0;
    /// <summary>
    /// 玩家单局收到任何伤害的总值
    /// </summary>
    public float SceneHurtDmg { get { return m_fCurSceneTotalHurtDmg; } }

    #endregion


    /// <summary>
    /// Set by any scene-object hit in OnHurted and cleared only by Clear.
    /// </summary>
    private bool m_bHurtedByObj = false;
    static TaskModule m_TaskModule = null;
    /// <summary>
    /// Created on the first read of Instance; every later read returns the same object.
    /// </summary>
    public static TaskModule Instance
    {
        get
        {
            if (m_TaskModule == null)
            {
                m_TaskModule = new TaskModule();
            }
            return m_TaskModule;
        }
    }

    /// <summary>
    /// Read from the player store on each access, not from m_TaskData.
    /// </summary>
    public bool IsActive
    {
        get
        {
            return PlayerStoreData.Instance.taskData.actived;
        }
    }

    /// <summary>
    /// Resets only per-level state, including m_iCurScene back to 0; task states and Arg progress
    /// are untouched, since ClearCount handles those.
    /// </summary>
    public void Clear()
    {
        m_iCurScene = 0;
        m_iCurSceneKills = 0;
        m_iCurScenePoints = 0;
        m_iCurSceneGolds = 0;
        m_fCurSceneTotalHurtDmg = 0;
        m_HurtedMonsterId.Clear();
        m_bHurtedByObj = false;
    }


    /// <summary>
    /// 验证任务开启权限
    /// </summary>
    /// <returns>如果可以开启则返回tue</returns>
    public bool OpenTaskModule()
    {
        return false;
    }


    public bool Init()
    {
        m_TaskData = PlayerStoreData.Instance.taskData;

        if (!m_DailyChecked)
        {
            if (IsActive)
            {
                string fTime = m_TaskData.flushTime;

                // Shifting back three hours puts the day boundary at 03:00 of the returned clock:
                // a time of 02:30 on day 100 counts as day 99.
                DateTime thatDay = NTPTimeClient.GetInternetTime().AddHours(-3);
                // With no stored time yet, missions are rolled now and the day is recorded.
                if (fTime == null || fTime == string.Empty)
                {
                    Debug.Log("Check Task");
                    // CheckTask adds missions only to maps that have none, so a map still holding
                    // old tasks, finished or not, gets nothing new.
                    CheckTask();
                    // The shifted time is stored, so the next Init compares like with like.
                    m_TaskData.flushTime = thatDay.ToString();
                }
                else
                {
                    // Parsed in the current culture, the same format ToString wrote; text that
                    // cannot be parsed throws FormatException.
                    DateTime dtFlushTime = DateTime.Parse(fTime);
                    // Only the day of year is compared, so the year plays no part: day 45 of one
                    // year matches day 45 of the next.
                    if (thatDay.DayOfYear != dtFlushTime.DayOfYear)
                    {
                        Debug.Log("Check Task");
                        bool endless = HasTask(CsConst.ENDLESS_MAPID);
                        m_TaskData.taskData.Clear();
                        CheckTask();
                        if (endless)
                            RandomTaskByMapId(CsConst.ENDLESS_MAPID);
                        m_TaskData.flushTime = thatDay.ToString();
                    }
                }
            }
        }
        return true;
    }

    /// <summary>
    /// check if TaskData has task belong to the mapId
    /// </summary>
    /// <param name="mapId"></param>
    /// <returns></returns>
    private bool HasTask(int mapId)
    {
        // Returns true at the first task for the map, in any state.
        for (int i = 0; i < m_TaskData.taskData.Count; i++)
        {
            if (m_TaskData.taskData[i].MapId == mapId)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 检查每张owning 的地图是否有相应的任务在数据中
    /// </summary>
    private void CheckTask()
    {
        // Only maps in the player's map list get missions here.
        List<MapStoreData> allMaps = PlayerStoreData.Instance.mapData;
        foreach(MapStoreData map in allMaps)
        {
            if (!HasTask(map.mapID))
            {
                RandomTaskByMapId(map.mapID);
            }
        }
    }

    /// <summary>
    /// 刷新任务
    /// </summary>
    /// <param name="iCount">刷新地图的数量, 每次刷iCount + 1个地图的任务, 包含无限关</param>
    private void RefreshTask(int iCount = 10)
    {
        // Drops every task, including finished ones and all progress, before rolling again.
        m_TaskData.taskData.Clear();
        List<MapStoreData> m_Map = PlayerStoreData.Instance.mapData;
        // The cap keeps the loop from indexing past the map list.
        if (m_Map.Count < iCount)
        {
            iCount = m_Map.Count;
        }

        int iIndex = 0;
        
        // Maps are taken from the end of the list backward: with 12 maps and iCount 10, indices 11
        // down to 2.
        for (int i = 0; i < iCount; i++)
        {
            iIndex = m_Map.Count - 1 - i;
            RandomTaskByMapId(m_Map[iIndex].mapID);   
        }

        if (PlayerStoreData.Instance.endlessModeUnlocked)
        {
            RandomTaskByMapId(CsConst.ENDLESS_MAPID);
        }

        Debug.Log("Random Task Success!");
    }

    public void RandomTaskByMapId(int iMapId)
    {
        // Static mission settings for the map; null means no mission table, and nothing is rolled.
        MapTaskData missionSettings = StaticGameData.GetMapTask(iMapId);
        TaskData tempTask = null;
        if (missionSettings != null)
        {
            // At most RollNum missions, capped by the pool size so distinct picks stay possible;
            // an empty pool rolls none.
            int iCount = missionSettings.RollNum;
            if (missionSettings.m_MissionList.Count < iCount)
            {
                iCount = missionSettings.m_MissionList.Count;
            }
            // Ids already picked for this map, so one roll never repeats a mission.
            HashSet<int> records = new HashSet<int>();
            int iMissionId = 0;
            for (int i = 0; i < iCount; i++)
            {
                // Draws again until an unpicked id comes up; this ends only if the pool holds at
                // least iCount distinct ids.
                do 
                {
                    // Random.Range with int bounds excludes the max, so the index runs from 0 to
                    // Count - 1.
                    iMissionId = missionSettings.m_MissionList[UnityEngine.Random.Range(0, missionSettings.m_MissionList.Count)];
                } while (records.Contains(iMissionId));

                // An id with no mission settings stops the roll; tasks already added for this map
                // stay, so the map can end up with fewer than RollNum.
                if (StaticGameData.GetMission(iMissionId) == null)
                {
                    Debug.LogError("MapTask has a TaskId that not in MissionList");
                    return;
                }
                records.Add(iMissionId);
                tempTask = new TaskData();
                tempTask.MapId = iMapId;
                tempTask.State = TaskState.Active;
                tempTask.TaskId = iMissionId;
                m_TaskData.taskData.Add(tempTask);
            }
        }
        else
        {
            Debug.LogError("Map:" + iMapId + " don't have corresponding TaskMapData!");
        }
    }

    public bool OnEnterScene(int iScene)
    {
        // A nonzero scene means the last level never reached OnExitScene; the error is logged and
        // entry goes on, dropping that level's counters.
        if (m_iCurScene != 0)
        {
            Debug.LogError("You mush call OnCompleteScene when you finishe a scene!");
        }
        Clear();
        // This must be nonzero, because 0 leaves every event hook treating the module as outside a
        // level.
        m_iCurScene = iScene;
        return true;
    }

    public bool OnCompleteScene(float fTime, int iChar, float fHp)
    {
        // Without a level there is nothing to score, so the counters are cleared and false is
        // returned.
        if (m_iCurScene == 0)
        {
            Debug.LogError("You mush call OnEnterScene when you enter a scene!");
            Clear();
            return false;
        }

        int iScene = m_iCurScene;

        List<TaskData> tasks = m_TaskData.taskData;
        for (int i = 0; i < tasks.Count; i++)
        {
            // Only this map's active tasks are scored.
            if (tasks[i].State == TaskState.Active &&
                tasks[i].MapId == iScene)
            {
                MissionData setting = StaticGameData.GetMission(tasks[i].TaskId);
                if (setting == null)
                {
                    Debug.LogError("Mission: " + tasks[i].TaskId + " doesn't not exist!");
                    continue;
                }
                // ObjMainType 1 marks conditions judged only at level end; other types progress
                // through the event hooks.
                if (setting.ObjMainType != 1)
                {
                    continue;
                }
                // A met condition sets Arg to 1 and finishes the task; an unmet one leaves it
                // Active for a later attempt. ObjType values with no case here, such as Null, do
                // nothing.
                switch ((CompleteType)setting.ObjType)
                {
                    case CompleteType.Time:
                        // The finish time must be at or under the target: with target 120, an
                        // fTime of 119.5 or 120 passes.
                        if (fTime <= setting.ObjTarget[0])
                        {
                            tasks[i].Arg = 1;
                            OnTaskFinish(tasks[i]);
                        }
                        break;
                    case CompleteType.Char:
                        if (iChar == setting.ObjTarget[0]) // target char
                        {
                            tasks[i].Arg = 1;
                            OnTaskFinish(tasks[i]);
                        }
                        break;

                    case CompleteType.HpPercent:
                        // The target is a percent divided by 100, so fHp is compared as a
                        // fraction: target 80 needs an fHp of at least 0.8.
                        if (fHp >= setting.ObjTarget[0] / 100f)
                        {
                            tasks[i].Arg = 1;
                            OnTaskFinish(tasks[i]);
                        }
                        break;
                    case CompleteType.HurtByMonster:
                        // Target 0 means no monster may have hurt the player; any other target
                        // forbids only hits from that monster id.
                        if (setting.ObjTarget[0] == 0)
                        {
                            if (m_HurtedMonsterId.Count == 0)
                            {
                                tasks[i].Arg = 1;
                                OnTaskFinish(tasks[i]);
                            }
                        }
                        else
                        {
                            if (!m_HurtedMonsterId.Contains(setting.ObjTarget[0]))
                            {
                                tasks[i].Arg = 1;
                                OnTaskFinish(tasks[i]);
                            }
                        }
                        

                        break;
                    case CompleteType.HurtBySceneObj:
                        if (!m_bHurtedByObj)
                        {
                            tasks[i].Arg = 1;
                            OnTaskFinish(tasks[i]);
                        }
                        break;
                    case CompleteType.NoHurt:
                        if (!m_bHurtedByObj && m_HurtedMonsterId.Count == 0)
                        {
                            tasks[i].Arg = 1;
                            OnTaskFinish(tasks[i]);
                        }
                        break;
                    case CompleteType.Weapon:
                        // Checks the gun equipped on the selected character when the level ends,
                        // not the guns used during it; any id in ObjTarget passes.
                        if (setting.ObjTarget.Contains(PlayerStoreData.Instance.SelectedChar.outfit.currentGunID))
                        {
                            tasks[i].Arg = 1;
                            OnTaskFinish(tasks[i]);
                        }
                        break;
                    case CompleteType.KillLess:
                        // Kills must be strictly fewer than the target: target 50 passes with 49,
                        // while KillMore passes at 50 or more.
                        if (m_iCurSceneKills < setting.ObjTarget[0])
                        {
                            tasks[i].Arg = 1;
                            OnTaskFinish(tasks[i]);
                        }
                        break;
                    case CompleteType.KillMore:
                        if (m_iCurSceneKills >= setting.ObjTarget[0])
                        {
                            tasks[i].Arg = 1;
                            OnTaskFinish(tasks[i]);
                        }
                        break;
                    case CompleteType.Point:
                        if (m_iCurScenePoints >= setting.ObjTarget[0])
                        {
                            tasks[i].Arg = 1;
                            OnTaskFinish(tasks[i]);
                        }
                        break;
                }
            }
        }
        // Resets per-entry progress on this map's still-active tasks. m_iCurScene stays set, so
        // OnExitScene must follow, or the next OnEnterScene logs an error.
        ClearCount(m_iCurScene);
        // Returns false on every path.
        return false;
    }

    public bool OnExitScene(float fTime)
    {
        // Returns false when no level is in progress, so a second call after the first has cleared
        // the level does nothing.
        if (m_iCurScene == 0)
        {
            return false;
        }
        // Per-entry progress is reset whether the level was completed or abandoned.
        ClearCount(m_iCurScene);
        Clear();
        return true;
    }

    /// <summary>
    /// 清除在进入场景和退出场景时需要清除进度的任务的进度
    /// </summary>
    private bool ClearCount(int iScene = 0)
    {
        List<TaskData> tasks = m_TaskData.taskData;
        for (int i = 0; i < tasks.Count; i++)
        {
            if (tasks[i].State == TaskState.Active)
            {
                // iScene 0, the default, resets matching tasks on every map.
                if (iScene == 0 || tasks[i].MapId == iScene)
                {
                    MissionData setting = StaticGameData.GetMission(tasks[i].TaskId);
                    if (setting == null)
                    {
                        Debug.LogError("Mission: " + tasks[i].TaskId + " doesn't not exist!");
                        continue;
                    }
                    // Only missions flagged ClearWhenEnter lose progress; others keep Arg across
                    // levels, so a goal of 10 can be reached over runs of 4, 4 and 2.
                    if (setting.ClearFlag == (int)ClearType.ClearWhenEnter)
                    {
                        tasks[i].Arg = 0;
                    }
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Hits are counted even with no level in progress and stay until the next Clear.
    /// </summary>
    public bool OnHurted(DamageSource eDmgSrc, int iArg = 0, float damageAmount = 0)
    {       
        switch(eDmgSrc)
        {
            case DamageSource.Monster:
                // iArg carries the monster id for monster hits and is ignored for scene objects;
                // an omitted id records monster 0.
                m_HurtedMonsterId.Add(iArg);
                break;
            case DamageSource.SceneObj:
                m_bHurtedByObj = true;
                break;
        }
        m_fCurSceneTotalHurtDmg += damageAmount;
        return true;
    }

    public bool OnGetItem(int iItemId)
    {
        // Outside a level, item pickups are ignored and false is returned.
        if (m_iCurScene == 0)
        {
            Debug.LogError("You mush call OnEnterScene when you enter a scene!");
            return false;
        }
        List<TaskData> tasks = m_TaskData.taskData;
        for (int i = 0; i < tasks.Count; i++)
        {
            if (tasks[i].State == TaskState.Active &&
                tasks[i].MapId == m_iCurScene)
            {
                MissionData setting = StaticGameData.GetMission(tasks[i].TaskId);
                if (setting == null)
                {
                    Debug.LogError("Mission: " + tasks[i].TaskId + " doesn't not exist!");
                    continue;
                }
                // ObjMainType 2 counts pickups of the item id in ObjTarget[0], adding one per
                // call.
                if (setting.ObjMainType == 2 &&
                    setting.ObjTarget[0] == iItemId)
                {
                    tasks[i].Arg++;
                    // Reaching ObjValue2 finishes the task; otherwise progress is shown. With
                    // ObjValue2 3, the first two pickups notify 1/3 and 2/3, and the third pays
                    // out.
                    if (tasks[i].Arg >= setting.ObjValue2)
                    {
                        OnTaskFinish(tasks[i]);
                    }
                    else
                    {
                        OnTaskNotify(setting , tasks[i]);
                    }
                }
            }
        }

        return false;
    }

    public bool OnDestroyObj(int iObjId)
    {
        if (m_iCurScene == 0)
        {
            Debug.LogError("You mush call OnEnterScene when you enter a scene!");
            return false;
        }
        List<TaskData> tasks = m_TaskData.taskData;
        for (int i = 0; i < tasks.Count; i++)
        {
            if (tasks[i].State == TaskState.Active &&
                tasks[i].MapId == m_iCurScene)
            {
                MissionData setting = StaticGameData.GetMission(tasks[i].TaskId);
                if (setting == null)
                {
                    Debug.LogError("Mission: " + tasks[i].TaskId + " doesn't not exist!");
                    continue;
                }
                // BattleType.DestoryObj is 3; an ObjTarget[0] of 0 counts any object.
                if (setting.ObjMainType == (int)BattleType.DestoryObj)
                {
                    if (setting.ObjTarget[0] == iObjId 
                        || setting.ObjTarget[0] == 0)
                    {
                        tasks[i].Arg++;
                        if (tasks[i].Arg >= setting.ObjValue2)
                        {
                            OnTaskFinish(tasks[i]);
                        }
                        else
                        {
                            OnTaskNotify(setting, tasks[i]);
                        }
                    }
                }
            }
        }
        return false;
    }

    public bool OnKillMonster(int iMonsterId, DamageType eDmgType, int iPoints = 0)
    {
        if (m_iCurScene == 0)
        {
            Debug.LogError("You mush call OnEnterScene when you enter a scene!");
            return false;
        }
        
        // Kill and point totals rise before any task is checked, for every kill in a level.
        m_iCurSceneKills ++;
        m_iCurScenePoints += iPoints;

        bool bNotify = false;
        List<TaskData> tasks = m_TaskData.taskData;

        for (int i = 0; i < tasks.Count; i++)
        {
            // Reset for each task, so one task's progress popup does not carry over to the next.
            bNotify = false;
            if (tasks[i].State == TaskState.Active &&
                tasks[i].MapId == m_iCurScene)
            {
                MissionData setting = StaticGameData.GetMission(tasks[i].TaskId);
                if (setting == null)
                {
                    Debug.LogError("Mission: " + tasks[i].TaskId + " doesn't not exist!");
                    continue;
                }
                // ObjMainType 4 holds kill missions; an ObjTarget[0] of 0 accepts any monster id.
                if (setting.ObjMainType == 4)
                {
                    if (setting.ObjTarget[0] == iMonsterId 
                        || setting.ObjTarget[0] == 0)
                    {
                        // JustKill counts every kill but never sets bNotify, so those missions
                        // show only the finish popup. The other kinds count only kills whose
                        // DamageType matches, so Weapon and Other kills never advance them.
                        switch ((KillType)setting.ObjType)
                        {
                            case KillType.JustKill: // 普通击杀
                                tasks[i].Arg++;
                                break;
                            case KillType.Skill: // 技能击杀
                                if (eDmgType == DamageType.Skill)
                                {
                                    tasks[i].Arg += 1;
                                    bNotify = true;
                                }
                               
                                break;
                            case KillType.SceneObj: // 场景物体击杀
                                if (eDmgType == DamageType.SceneObj)
                                {
                                    tasks[i].Arg += 1;
                                    bNotify = true;
                                }
                                break;
                            case KillType.Item: // 道具击杀
                                if (eDmgType == DamageType.Item)
                                {
                                    tasks[i].Arg += 1;
                                    bNotify = true;
                                }
                                break;
                        }
                        // With ObjValue2 5 on a Skill mission, the fifth skill kill finishes it;
                        // weapon kills in between change nothing and show nothing.
                        if (tasks[i].Arg >= setting.ObjValue2)
                        {
                            OnTaskFinish(tasks[i]);
                        }
                        else if (bNotify)
                        {
                            OnTaskNotify(setting , tasks[i]);
                        }
                    }
                }
            }
        }
        return true;
    }
    
    // OBSOLETE METHOD
    [Obsolete("Method out of time, Use PlayerStatistics.OnCollectGold Instead")]
    public bool OnCollectGold(int goldNum)
    {
        // Only adds to SceneGolds; no mission is checked.
        m_iCurSceneGolds += goldNum;
        return true;
    }

    /// <summary>
    /// 通告窗口显示完成任务的进度
    /// </summary>
    private void OnTaskNotify(MissionData mission, TaskData task)
    {
        // Progress popup data: the current Arg against the ObjValue2 goal, plus the reward and
        // icon.
        NotifyData data = new NotifyData();
        data.Type = NotifyType.Task;
        data.TaskName = mission.Des;
        data.CurCount = task.Arg;
        data.ObjectCount = mission.ObjValue2;
        data.Gold = mission.GainGold;
        data.TaskIcon = mission.Image;
        // GameObject.Find searches by name on each call and finds only active objects; with no
        // match, progress is not shown, but tracking continues.
        GameObject notifier = GameObject.Find(CsConst.NOTIFY_OBJNAME);
        if (notifier != null)
        {
            // SendMessage calls TaskProcessNotify on every component of that object and, by
            // default, logs an error when none has it.
            notifier.SendMessage("TaskProcessNotify", data);
        }
    }

    /// <summary>
    /// 通告窗口显示完成任务的进度
    /// </summary>
    private void OnTaskFinish(TaskData task)
    {
        // Tasks that are already finished return here, and the state changes before any payment,
        // so rewards are paid at most once per task.
        if (task.State == TaskState.Finished)
        {
            return;
        }
        task.State = TaskState.Finished;
        MissionData taskInfo = StaticGameData.GetMission(task.TaskId);

        // With no mission settings, the task still ends Finished but pays nothing.
        if (taskInfo != null)
        {
            PlayerStoreData.Instance.Gold += taskInfo.GainGold;
            // GainExp is cast to int, which drops any fractional part.
            PlayerStoreData.Instance.AddExp((int)(taskInfo.GainExp));
        }

        GameObject notifier = GameObject.Find(CsConst.NOTIFY_OBJNAME);
        if (notifier != null)
        {
            NotifyData data = new NotifyData();
            data.Type = NotifyType.Task;
            data.TaskName = taskInfo.Des;
            data.CurCount = task.Arg;
            data.ObjectCount = taskInfo.ObjValue2;
            data.Gold = taskInfo.GainGold;
            data.TaskIcon = taskInfo.Image;
            notifier.SendMessage("TaskFinishNotify", data);
        }

        // Runs once per newly finished task, after payment and notice.
        Counter.OnFinishTask();
    }

    /// <summary>
    /// 检查当前任务的完成情况
    /// </summary>
    /// <param name="iSceneId"></param>
    /// <param name="iTaskId"></param>
    /// <returns></returns>
    public bool CheckFinished(int iSceneId ,int iTaskId)
    {
        // Only the first task matching both map and mission id counts; no match returns false.
        IEnumerable<TaskData> result = from m in m_TaskData.taskData
                                       where m.MapId == iSceneId && 
                                       m.TaskId == iTaskId
                                       select m;
        if (result.Count() > 0)
        {
            return result.First().State == TaskState.Finished;
        }

        return false;
    }



    /// <summary>
    /// DATA For UI
    /// </summary>
    /// <param name="iScene"></param>
    /// <param name="maptask"></param>
    /// <param name="task"></param>
    /// <param name="mission"></param>
    /// <returns></returns>
    public bool GetDataByScene(int iScene, out MapTaskData maptask, out List<TaskData> task, out List<MissionData> mission)
    {
        Debug.Log("task iScene=" + iScene);

        // Static settings for the map; without them, false is returned with both lists empty.
        maptask = StaticGameData.GetMapTask(iScene);
        task = new List<TaskData>();
        mission = new List<MissionData>();
        if (maptask == null)
        {
            Debug.LogError("Scene: " + iScene + " doesn't have MapTaskData!");
            return false;
        }
        for (int i = 0; i < m_TaskData.taskData.Count; i++)
        {
            if (m_TaskData.taskData[i].MapId == iScene)
            {
                task.Add(m_TaskData.taskData[i]);
                // Each task's settings come from its TaskId, so the two lists start in step.
                mission.Add(StaticGameData.GetMission(m_TaskData.taskData[i].TaskId));
            }
        }
        // The lists are then sorted by different keys, TaskId and Index, so task[i] and mission[i]
        // stay paired only when Index rises with TaskId.
        var buffer = from m in task orderby m.TaskId select m;
        task = buffer.ToList();
        var buffer1 = from m in mission orderby m.Index select m;
        mission = buffer1.ToList();
        return true;
    }

    private bool CheckHasTask(int iScene)
    {
        // Same scan as HasTask: true for any task on the map, in any state.
        for (int i = 0; i < m_TaskData.taskData.Count; i++)
        {
            if (m_TaskData.taskData[i].MapId == iScene)
            {
                return true;
            }
        }
        return false;
    }

    public int GetFinishedTaskNum(int sceneID)
    {
        int count = 0;
        for (int i = 0; i < m_TaskData.taskData.Count; i++)
        {
            if (m_TaskData.taskData[i].MapId == sceneID && 
                m_TaskData.taskData[i].State == TaskState.Finished)
            {
                count++;
            }
        }

        return count;
    }

    public int GetSceneTaskNum(int sceneID)
    {
        int count = 0;
        for (int i = 0; i < m_TaskData.taskData.Count; i++)
        {
            if (m_TaskData.taskData[i].MapId == sceneID)
            {
                count++;
            }
        }

        return count;
    }

    public bool IsAllTaskFinished(int mapId)
    {
        // A map with no tasks counts as all finished; only Active tasks make this false, so it
        // always returns the opposite of HasUnFinishedTask.
        for (int i = 0; i < m_TaskData.taskData.Count; i++)
        {
            if (m_TaskData.taskData[i].MapId == mapId && 
                m_TaskData.taskData[i].State == TaskState.Active)
            {
                return false;
            }
        }

        return true;
    }

    public bool HasUnFinishedTask(int mapId)
    {
        for (int i = 0; i < m_TaskData.taskData.Count; i++)
        {
            if (m_TaskData.taskData[i].MapId == mapId &&
                m_TaskData.taskData[i].State == TaskState.Active)
            {
                return true;
            }
        }
        return false;
    }
}
