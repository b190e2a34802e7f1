/*
 * Builds the achievement panel by merging the static achievement table with the player's saved
 * records. InitAchieveItem picks, per ShowID, the last finished level and the next level to aim
 * for, fills the achievements field and returns the matching player records. IntiAchieveItem then
 * spawns a row for each started or finished record and removes its table entry, so the entries
 * left over are spawned as untouched rows. Start must call them in that order.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

public class AchievePanelCenter : MonoBehaviour {

    public UILabel AchieveStr_title;

    public GameObject AchieveItemPre;

    /// <summary>
    /// Table entries chosen for display. InitAchieveItem fills it, and IntiAchieveItem shrinks it
    /// to those with no started or finished record.
    /// </summary>
    private  List<Achievement> achievements;
    private Dictionary<int, Texture> achieveIconMap = new Dictionary<int, Texture>();
    

	// Use this for initialization
	void Start () {
        achievements = new List<Achievement>();
        AchieveStr_title.text = StaticGameScripts.GetSceneScript("AchievePanel").GetScript("Title");
        IntiAchieveItem(InitAchieveItem());
       
	}

    #region 初始化操作
    void IntiAchieveItem(List<AchieveData> datas)
    {
        Debug.Log("staticDataCount" + achievements.Count);
        int i = -1;
        List<int> ids = new List<int>();
        foreach (AchieveData data in datas)
        {
            // Null entries come from table rows with no player record. Their table entry stays in
            // achievements, and the second loop draws it.
            if (data == null)
                continue;
           
            // Records in any other state are not drawn here and keep their table entry in
            // achievements.
            if (data.State == TaskState.Finished || data.State == TaskState.Started)
            {
                Achievement staticData = StaticGameData.GetAchievement(data.AchieveId);
                GameObject go = (GameObject)Instantiate(AchieveItemPre);
                go.transform.parent = GameObject.Find("AchieveUIGrid").transform;
                go.transform.localPosition = new Vector3(0, -150 * i, -550);
                go.transform.localRotation = Quaternion.identity;
                go.transform.localScale = new Vector3(1, 1, 1);
                AchieveItemCenter achieve = go.GetComponent<AchieveItemCenter>();
                if (data.State == TaskState.Started)
                {
                    AchieveDataToItem(achieve, data, false);
                }
                else
                {
                    AchieveDataToItem(achieve, data, true);
                }
                // Removing the drawn entry keeps the second loop from spawning a duplicate row.
                if (achievements.Contains(staticData))
                {
                    achievements.Remove(staticData);
                }
             

            }
            ids.Add(data.AchieveId);
        }
        Debug.Log("achievements" + achievements.Count);
        foreach (Achievement achievement in achievements)
        {
                GameObject go = (GameObject)Instantiate(AchieveItemPre);
                go.transform.parent = GameObject.Find("AchieveUIGrid").transform;
                go.transform.localPosition = new Vector3(0, -150 * i, -550);
                go.transform.localRotation = Quaternion.identity;
                go.transform.localScale = new Vector3(1, 1, 1);
                AchieveItemCenter achieve = go.GetComponent<AchieveItemCenter>();
                AchieveDataToItem(achieve, achievement);
        }
    }


    /// <summary>
    /// Row for an achievement that has a player record; isActive picks the finished or in-progress
    /// look. AchieveNotDone runs last, so its notLight setting overrides the one ShowProgressBar
    /// made.
    /// </summary>
    void AchieveDataToItem(AchieveItemCenter achieve, AchieveData data, bool isActive)
    {
        Achievement staticData = StaticGameData.GetAchievement(data.AchieveId);
        
        achieve.SettingShowWord(staticData.Name, staticData.Des);
        ShowProgressBar(achieve, data, staticData);
        achieve.DfiNum.text = "X" + staticData.GainMoney;
        achieve.AchievePic.mainTexture = GetAchieveIcon(staticData.Image);
        achieve.ShowStar(staticData.Level);
        achieve.AchieveNotDone(isActive);
    }

    /// <summary>
    /// Row for an entry with no usable record, showing one star fewer. Level 3 passes 2 to ShowStar
    /// and lights star 0 only, where the other overload lights stars 0 and 1.
    /// </summary>
    void AchieveDataToItem(AchieveItemCenter achieve, Achievement achievement)
    {
        achieve.SettingShowWord(achievement.Name, achievement.Des);
        ShowProgressBar(achieve, null, achievement);
        achieve.DfiNum.text = "X" + achievement.GainMoney;
        achieve.AchievePic.mainTexture = GetAchieveIcon(achievement.Image);
        achieve.ShowStar(achievement.Level - 1);
        achieve.AchieveNotDone(false);
    }



    /// <summary>
    /// A finished record hides the bar and prints its finish date in green. A started record shows
    /// Arg over Value2, and no record shows 0 over Value2. The full width is 315, so Arg 3 of
    /// Value2 10 gives 94.5 and the text 3/10.
    /// </summary>
    void ShowProgressBar(AchieveItemCenter achieve, AchieveData data, Achievement achievement)
    {

        if (data != null && data.State == TaskState.Finished)
        {
           
            achieve.Tu_Progressbar.SetActive(false);
            achieve.notLight.GetComponent<UITexture>().enabled = false;
            achieve.DoneTime.text = DateTime.Parse(data.FinishTime).ToString("yyyy-MM-dd");
            achieve.DoneTime.color = Color.green;
            return;
        }
        else if(data != null)
        {
            achieve.notLight.GetComponent<UITexture>().enabled = true;
            int progress = data.Arg;
            // For MainType 6 with Type 1 the stored Arg is ignored and shown as 0.
            if (achievement.MainType == 6 && achievement.Type == 1)
            {

                progress = 0;
            }
            float percent = (float)progress / (float)achievement.Value2;
            float width = percent * 315;
            string showStr = progress + "/" + achievement.Value2;

            achieve.SettingProgressBarWord(showStr, width);
        }
        else if (data == null)
        {

            achieve.notLight.GetComponent<UITexture>().enabled = true;
            int progress = 0;
            float percent = (float)progress / (float)achievement.Value2;
            float width = percent * 315;
            string showStr = progress + "/" + achievement.Value2;
            achieve.SettingProgressBarWord(showStr, width);

        }
        
    }


    
    //从配表中获取任务等级
    List<AchieveData> InitAchieveItem()
    {
        // Ids are built as ShowID * 10 + level, so ShowID 12 at level 2 is 122. SortByTime lists
        // finished records newest first, so each ShowID maps to the level of its most recently
        // finished achievement; later ones are ignored.
        List<AchieveData> achieveDatas = new List<AchieveData>();
        Dictionary<int, int> achieveIdMaps = new Dictionary<int, int>();
        List<AchieveData> datas = PlayerStoreData.Instance.achieveData.achieveData;
        List<AchieveData> datas2 = SortByTime(datas);
        foreach (AchieveData data in datas2)
        {
            Achievement achieve = StaticGameData.GetAchievement(data.AchieveId);
            
            if (achieve != null && !achieveIdMaps.ContainsKey((int)achieve.ShowID))
            {
                achieveIdMaps.Add((int)achieve.ShowID, (int)achieve.Level);
            }
            
        }
        
        List<int> otherId = new List<int>();
        List<int> showIds = new List<int>();
        // Picks one target per ShowID in ShowID order: the level after the mapped one (12 at level
        // 2 gives 123), or level 1 (121) if nothing is finished. A ShowID whose target id is not
        // in the table gets no target.
        List<Achievement> achievements2 = SortByShowId();
        foreach (Achievement achievement in achievements2)
        {

            if (achieveIdMaps.ContainsKey((int)achievement.ShowID) && !showIds.Contains((int)achievement.ShowID))
            {
                Achievement levelAchieve = StaticGameData.GetAchievement(achievement.ShowID * 10 + achieveIdMaps[(int)achievement.ShowID] + 1);
                if (levelAchieve != null)
                {
                    otherId.Add(levelAchieve.Index);
                    showIds.Add(levelAchieve.ShowID);
                }
            }
            else if (!showIds.Contains((int)achievement.ShowID))
            {
                Achievement levelAchieve = StaticGameData.GetAchievement(achievement.ShowID * 10 + 1);
                if (levelAchieve != null)
                {
                    otherId.Add(levelAchieve.Index);
                    showIds.Add(levelAchieve.ShowID);
                }
            }
        }


        // Each mapped ShowID adds its finished achievement. Hidden ones are listed only when
        // finished. Visible ones are listed even when the record lookup returns null.
        foreach (int id in achieveIdMaps.Keys)
        {
            Achievement staticData = StaticGameData.GetAchievement(id * 10 + achieveIdMaps[id]);

            AchieveData upData = PlayerStoreData.Instance.achieveData.TryGetAchieveData(id * 10 + achieveIdMaps[id]);
            achievements.Add(staticData);
            if (staticData.HideFlag == false)
            {
                achieveDatas.Add(upData);
            }
            else if (upData != null && upData.State == TaskState.Finished)
            {
                achieveDatas.Add(upData);
            }
        }

        // Every target also goes into achievements, so a hidden, unfinished target is still drawn
        // as an untouched row.
        foreach (int id in otherId)
        {
            
            Achievement staticData = StaticGameData.GetAchievement(id);
            AchieveData offData = PlayerStoreData.Instance.achieveData.TryGetAchieveData(id);
            achievements.Add(staticData);
            if (staticData.HideFlag == false)
            {
                achieveDatas.Add(offData);
            }
            else if (offData != null && offData.State == TaskState.Finished)
            {
                achieveDatas.Add(offData);
            }
        }
        Debug.Log("achievements" + achievements.Count);
        return achieveDatas;
    }


    /// <summary>
    /// Loads Task/bg_mission_&lt;id&gt; on first use. A failed load is not cached, so each later
    /// call retries it and returns null.
    /// </summary>
    public Texture GetAchieveIcon(int id)
    {
        if (!achieveIconMap.ContainsKey(id)) {
            Texture texture =Resources.Load("Task/bg_mission_" + id) as Texture;
            if (texture != null)
                achieveIconMap.Add(id, texture);
            else
                return null;
        }
        return achieveIconMap[id];
    }

    /// <summary>
    /// Keeps only finished records, newest first; DateTime.Parse throws on a malformed FinishTime.
    /// </summary>
    List<AchieveData> SortByTime(List<AchieveData> list)
    {
        var groupTime = from m in list
                        where m.State == TaskState.Finished
                        orderby DateTime.Parse(m.FinishTime) descending
                        select m;
        return new List<AchieveData>(groupTime);
    }

    List<Achievement> SortByShowId()
    {
        List<Achievement> list = StaticGameData.AchievementList;
        var groupTime = from row in list
                        orderby row.ShowID
                        select row; 
        
        return groupTime.ToList();

    }
    
    #endregion

}
