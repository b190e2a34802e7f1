/*
 * Defines XML-serializable records for stored data: map results, tasks, achievements, settings and
 * characters with their outfit, skills and endless record. It also holds StaticGameData, a static
 * cache of read-only game tables. Each table is loaded lazily: the first read of its property
 * loads a TextAsset from Resources, parses it with the matching loader and keeps the result in a
 * static field for the rest of the run. The Get helpers sit on top of those properties, so calling
 * any of them may trigger a load. Some stored records call back into StaticGameData, for example
 * when a skill or innate checks whether it has reached its top level.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// 无尽模式记录
/// </summary>
[System.Serializable]
public class EndlessChallengeRecord {
    [XmlAttribute]
    public int points;
    /// <summary>
    /// The parameterless constructor is the one XmlSerializer needs; points starts at 0 and is then
    /// filled from the stored attribute.
    /// </summary>
    public EndlessChallengeRecord() {}
}

/// <summary>
/// 地图PVE数据
/// </summary>
[System.Serializable]
public class MapStoreData {
    [XmlAttribute]
    public int mapID;
    [XmlAttribute]
    public int star;
    [XmlAttribute]
    public int bestTime;
    public MapStoreData() {}
    /// <summary>
    /// The optional arguments let a new map entry start with 0 stars and 0 best time. XmlSerializer
    /// instead uses the parameterless constructor and then fills each attribute it finds.
    /// </summary>
    public MapStoreData(int id,int iStar=0,int iBestTime=0) {
        mapID = id;
        star = iStar;
        bestTime = iBestTime;
    }
}
/// <summary>
/// 任务
/// </summary>
[System.Serializable]
public class TaskStoreData
{
    [XmlAttributeAttribute]
    public string flushTime;//任务刷新时间
    [XmlAttributeAttribute]
    public int envirTickcount;//游戏时间
    /// <summary>
    /// Because the field has an initializer, a stored element that lacks this attribute
    /// deserializes with actived still true.
    /// </summary>
    [XmlAttributeAttribute]
    public bool actived=true;//任务开启
    [XmlElementAttribute]
    public List<TaskData> taskData = new List<TaskData>();
}

/// <summary>
/// One task entry, stored as a repeated element inside TaskStoreData.taskData and tied to a map
/// through MapId.
/// </summary>
[System.Serializable]
public class TaskData
{
    [XmlAttributeAttribute]
    public int MapId;
    [XmlAttributeAttribute]
    public int TaskId;//随机任务的索引
    [XmlAttributeAttribute]
    public TaskState State;//任务的状态
    [XmlAttributeAttribute]
    public int Arg;//任务要求为数字时，请使用该字段 
}
/// <summary>
/// 成就存储数据
/// </summary>
[System.Serializable]
public class AchieveStoreData {
    /// <summary>
    /// Defaults to true, including when the stored XML omits the attribute.
    /// </summary>
    [XmlAttributeAttribute]
    public bool actived = true;//成就开启
    [XmlElementAttribute]
    public List<AchieveData> achieveData = new List<AchieveData>();

    /// <summary>
    /// Get-or-create lookup. It scans the list and returns the first entry with a matching
    /// AchieveId. On a miss it appends a new AchieveData with that id (State and Arg at their
    /// defaults, FinishTime null), so the entry stays in the list from then on and is serialized
    /// with it. Use TryGetAchieveData to look without adding.
    /// </summary>
    public AchieveData GetAchieveData(int id) {
        foreach (AchieveData data in achieveData) {
            if (data.AchieveId == id)
                return data;
        }
        AchieveData newAchieve = new AchieveData();
        newAchieve.AchieveId = id;
        achieveData.Add(newAchieve);
        return newAchieve;
    }


    /// <summary>
    /// Read-only counterpart of GetAchieveData: it does the same first-match scan but returns null
    /// on a miss and leaves the list unchanged.
    /// </summary>
    public AchieveData TryGetAchieveData(int id) {
        foreach (AchieveData data in achieveData) {
            if (data.AchieveId == id)
                return data;
        }
        return null;
    }
}
/// <summary>
/// 成就
/// </summary>
[System.Serializable]
public class AchieveData {
    [XmlAttributeAttribute]
    public int AchieveId;
    [XmlAttributeAttribute]
    public TaskState State;
    [XmlAttributeAttribute]
    public int Arg;
    /// <summary>
    /// Kept as a plain string, so its format is whatever the code that sets it writes.
    /// </summary>
    [XmlAttributeAttribute]
    public string FinishTime;
}


[System.Serializable]
public class GameSetting {
    [XmlAttributeAttribute]
    public float music;
    [XmlAttributeAttribute]
    public float sound;
    /// <summary>
    /// Both volumes start at 0.5. When deserializing, attributes present in the stored XML
    /// overwrite these defaults, while missing ones keep them.
    /// </summary>
    public GameSetting() {
        music = 0.5f;
        sound = 0.5f;
    }
}

/// <summary>
/// 角色装备（背包）
/// </summary>
[System.Serializable]
public class CharacterEquipmentData
{
    [XmlAttributeAttribute]
    public int goodsID;
    [XmlAttributeAttribute]
    public int num;
}

/// <summary>
/// 角色武器等级数据
/// </summary>
[System.Serializable]
public class CharacterArmData
{
    [XmlAttributeAttribute]
    public int id;
    [XmlAttributeAttribute]
    public int grade;

    /// <summary>
    /// XmlSerializer uses this constructor; it sets both fields to 0 explicitly before the stored
    /// attributes are applied.
    /// </summary>
    public CharacterArmData()
    {
        this.id = 0;
        this.grade = 0;
    }

    public CharacterArmData(int id, int grade)
    {
        this.id = id;
        this.grade = grade;
    }

}

/// <summary>
/// 角色整备
/// </summary>
[System.Serializable]
public class CharacterOutfitData {
    [XmlAttributeAttribute]
    public int currentGunID;
    /// <summary>
    /// Both constructors make this array five slots long. As an attribute, XmlSerializer writes it
    /// as a space-separated list of numbers.
    /// </summary>
    [XmlAttributeAttribute]
    public int[] currentSkill;

    /// <summary>
    /// Used by XmlSerializer: the five slots start at 0 and are replaced by the stored attribute
    /// value when one is present.
    /// </summary>
    public CharacterOutfitData() {
        currentGunID = 0;
        currentSkill = new int[5];
    }

    /// <summary>
    /// Used when CharacterStoreData creates a new character. It sets the gun and fills all five
    /// skill slots with -1, rather than the 0 the parameterless constructor leaves.
    /// </summary>
    public CharacterOutfitData(int gunID) {
        currentGunID = gunID;
        currentSkill = new int[5];
        for (int i = 0; i < 5; i++) {
            currentSkill[i] = -1;
        }
    }
}


/// <summary>
/// 角色技能
/// </summary>
[System.Serializable]
public class CharacterSkillData {
    [XmlAttributeAttribute]
    public int skillID;//当前技能编号
    [XmlAttributeAttribute]
    public int skillLevel;//当前技能等级
    public CharacterSkillData() { }

    public CharacterSkillData(int id, int level) {
        skillID = id;
        skillLevel = level;
    }

    //判断是否满级
    public bool IsMaxLvl() {
        // True only when skillLevel equals the MaxSkillLv of the row GetSkillData finds for
        // skillID. Because the test is equality, a level above that maximum also gives false.
        return (skillLevel == StaticGameData.GetSkillData(skillID).MaxSkillLv);
    }
}

/// <summary>
/// 角色背包
/// </summary>
[System.Serializable]
public class CharacterItemData
{
    [XmlAttributeAttribute]
    public int itemID;
    [XmlAttributeAttribute]
    public int number;

    public CharacterItemData() { }

    public CharacterItemData(int id,int num)
    {
        itemID = id;
        number = num;
    }
}
/// <summary>
/// 角色天赋
/// </summary>
[System.Serializable]
public class CharacterInnateData
{
    [XmlAttributeAttribute]
    public int innateId;//当前天赋编号
    [XmlAttributeAttribute]
    public int level;
    public CharacterInnateData() 
    { 
    }

    public CharacterInnateData(int _innateId,int _level)
    {
        innateId = _innateId;
        level = _level;
    }

    /// <summary>
    /// Max level is detected by absence. It asks StaticGameData.GetInnate for level + 1 and reports
    /// true when no such row exists. Example: with rows for levels 1 to 3, level 3 looks up 4, gets
    /// null and returns true; level 2 finds row 3 and returns false.
    /// </summary>
    public bool IsMaxLevel()
    {
        InnateData newinnate = StaticGameData.GetInnate(innateId, level + 1);
        return newinnate == null;
    }
}
/// <summary>
/// 角色账户数据
/// 
/// 1.身上穿戴
/// 2.角色背包
/// 3.角色装备数据
/// </summary>
[System.Serializable]
public class CharacterStoreData {
    [XmlAttributeAttribute]
    public int charID;//角色编号
    [XmlAttributeAttribute]
    public string charName;//角色名称
    [XmlAttributeAttribute]
    public bool isLocked;
    [XmlAttributeAttribute]
    public bool useDiamond;
    [XmlAttributeAttribute]
    public int unlockMoney;

    /// <summary>
    /// The four-argument constructor creates these three objects. The parameterless one used by
    /// XmlSerializer leaves them null unless the stored XML supplies the matching elements.
    /// </summary>
    public CharacterOutfitData outfit;//当前整备
    public EndlessChallengeRecord endlessRecord;//无尽模式记录
    public List<CharacterSkillData> obtainedSkillList;//所有技能

    public CharacterStoreData() { }

    /// <summary>
    /// Builds a new character with the given default gun, a fresh endless record and an empty skill
    /// list. useDiamond and unlockMoney stay at false and 0.
    /// </summary>
    public CharacterStoreData(int id, string name, int defaultGunID, bool locked) {
        charID = id;
        charName = name;
        isLocked = locked;
        outfit = new CharacterOutfitData(defaultGunID);
        endlessRecord = new EndlessChallengeRecord();
        obtainedSkillList = new List<CharacterSkillData>();
    }

    /// <summary>
    /// Writes this object as XML into a StringWriter and returns the text. Serializer errors are
    /// logged, not thrown, so after a failure the result is whatever was written before the
    /// exception. Closing the StringWriter in finally does not discard its buffer, so the ToString
    /// after it still returns the XML.
    /// </summary>
    public string Serialized() {
        TextWriter writer = null;
        try {
            writer = new StringWriter();
            XmlSerializer serializer = new XmlSerializer(typeof(CharacterStoreData));
            serializer.Serialize(writer, this);
        }
        catch (System.Exception e) {
            Debug.LogException(e);
        }
        finally {
            if (writer != null) {
                writer.Close();
            }
        }
        return writer.ToString();
    }

    /// <summary>
    /// Inverse of Serialized: parses an XML string back into a CharacterStoreData. Any exception,
    /// such as one from malformed XML, is logged and the method returns null, so callers have to
    /// check the result. Like Serialized, it builds a new XmlSerializer on every call.
    /// </summary>
    public static CharacterStoreData Deserialized(string xml) {
        TextReader reader = null;
        CharacterStoreData res = null;
        try {
            reader = new StringReader(xml);
            XmlSerializer serializer = new XmlSerializer(typeof(CharacterStoreData));
            res = serializer.Deserialize(reader) as CharacterStoreData;
        }
        catch (System.Exception e) {
            Debug.LogException(e);
        }
        finally {
            if (reader != null) {
                reader.Close();
            }
        }
        return res;
    }

    /// <summary>
    /// 角色技能
    /// </summary>
    public bool HasSkill(int skillID) {
        // A skill counts as obtained once it has an entry in obtainedSkillList, whatever its
        // level.
        foreach (CharacterSkillData skill in obtainedSkillList) {
            if (skill.skillID == skillID) {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// 获取角色技能
    /// </summary>
    public CharacterSkillData GetSkill(int skillID) {
        // Returns the first entry with that id, or null when the character has none; unlike
        // UpgradeSkill, a miss creates nothing.
        foreach (CharacterSkillData skill in obtainedSkillList) {
            if (skill.skillID == skillID) {
                return skill;
            }
        }
        return null;
    }

    /// <summary>
    /// 技能升级
    /// </summary>
    public void UpgradeSkill(int skillID, int level) {
        // For an existing skill, this sets the new level and notifies Counter.OnSkillMaxlvl if
        // that level now equals the table maximum. It returns right after the first match, so the
        // append below runs only when the skill is absent.
        foreach (CharacterSkillData skill in obtainedSkillList) {
            if (skill.skillID == skillID) {
                skill.skillLevel = level;
                if (skill.IsMaxLvl()) {
                    Counter.OnSkillMaxlvl();
                }
                return;
            }
        }
        // A skill not yet in the list is added at the given level. This path skips the max-level
        // check, so Counter is not notified even if the new level is already the maximum.
        obtainedSkillList.Add(new CharacterSkillData(skillID, level));
    }
}

/// <summary>
/// 游戏常量数据
/// </summary>
public static class StaticGameData {
    /// <summary>
    /// Every cache field starts null, and null is the signal for its property to load and parse the
    /// resource on first access. After that, the same instance is returned on each read.
    /// </summary>
    private static List<LevelExpData> levelExps = null;
    private static List<CharacterDataSet> charDataSetList = null;
    private static List<SceneData> sceneDatas = null;

    /// <summary>
    /// 商店弹药
    /// </summary>
    private static List<WeaponData> weaponDataList = null;
    /// <summary>
    /// Loading
    /// </summary>
    private static List<LoadingInfo> loadingInfoList = null;

    private static List<MultiMapData> multiMapDataList = null;

    private static Dictionary<int, CharacterShopData> shopWeapons = null;
    
    /// <summary>
    /// Keyed by charID. If the Shop resource lists a character twice, the first entry is kept and
    /// later ones are skipped rather than throwing.
    /// </summary>
    public static Dictionary<int, CharacterShopData> ShopWeapons {
        get {
            if (shopWeapons == null) {
                TextAsset text = Resources.Load("Shop", typeof(TextAsset)) as TextAsset;
                List<CharacterShopData> temp = CharacterShopData.LoadCharacterShopData(text.text);
                shopWeapons = new Dictionary<int, CharacterShopData>();
                foreach (CharacterShopData data in temp) {
                    if (!shopWeapons.ContainsKey(data.charID))
                        shopWeapons.Add(data.charID, data);
                }
            }
            return shopWeapons;
        }
    }

    private static Dictionary<int, MonsterWaveData> monsterWaves = null; //各关卡对应wave

    public static Dictionary<int, MonsterWaveData> MonsterWaves {
        get {
            if (monsterWaves == null) {
                TextAsset text = Resources.Load("MonsterWave", typeof(TextAsset)) as TextAsset;
                List<MonsterWaveData> temp = MonsterWaveData.LoadMonsterWaveData(text.text);
                monsterWaves = new Dictionary<int, MonsterWaveData>();
                foreach (MonsterWaveData data in temp) {
                    // The same first-wins rule applies to repeated mapIDs. The check and the Add
                    // go through the MonsterWaves property, which at this point returns the
                    // dictionary just assigned above instead of loading again.
                    if (!MonsterWaves.ContainsKey(data.mapID))
                        MonsterWaves.Add(data.mapID, data);
                }
            }
            return monsterWaves;
        }
    }

    private static Dictionary<int, MonsterData> monsterDatas = null;
    public static Dictionary<int, MonsterData> MonsterDatas {
        get {
            if (monsterDatas == null) {
                TextAsset text = Resources.Load("Monster", typeof(TextAsset)) as TextAsset;
                List<MonsterData> temp = MonsterData.LoadMonsterData(text.text);
                monsterDatas = new Dictionary<int, MonsterData>();
                foreach (MonsterData data in temp) {
                    // Keyed by MonsterID; the first row wins when an id repeats.
                    if (!monsterDatas.ContainsKey(data.MonsterID))
                        monsterDatas.Add(data.MonsterID, data);
                }
            }
            return monsterDatas;
        }
    }
    /// <summary>
    /// 场景数据
    /// </summary>
    public static List<SceneData> SceneDatas {
        // The row order in the Map resource matters because GetMapData picks scenes by position.
        // The scene at index k serves map ids whose hundreds part is k+1, and the last scene
        // serves the endless map.
        get {
            if (sceneDatas == null) {
                TextAsset text = Resources.Load("Map", typeof(TextAsset)) as TextAsset;
                sceneDatas = SceneData.LoadData(text.text);
            }
            return sceneDatas;
        }
    }
    /// <summary>
    /// 经验数据
    /// </summary>
    public static List<LevelExpData> LevelExps {
        // Read by position in GetLevelExp (level 1 at index 0), not by each row's level attribute,
        // so the resource must list levels in order starting at 1.
        get {
            if (levelExps == null) {
                TextAsset text = Resources.Load("Exp", typeof(TextAsset)) as TextAsset;
                levelExps = LevelExpData.LoadLevelExpData(text.text);
            }
            return levelExps;
        }
    }
    
    /// <summary>
    /// 角色属性数据
    /// </summary>
    public static List<CharacterDataSet> CharLevelDataSetList {
        get {
            if (charDataSetList == null) {
                TextAsset text = Resources.Load("Char", typeof(TextAsset)) as TextAsset;
                charDataSetList = CharacterDataSet.LoadCharacterDataSet(text.text);
            }
            return charDataSetList;
        }
    }


    /// <summary>
    /// 技能数据
    /// </summary>
    private static Dictionary<int, List<SkillData>> skillData = null;
    public static Dictionary<int, List<SkillData>> CharSkillData {
        get {
            // Groups skill rows by CharID. The first row for a character creates its list and
            // every row is appended in file order, so repeated SkillIDs are all kept. GetSkillData
            // searches across these lists.
            if (skillData == null) {
                TextAsset text = Resources.Load("Skill", typeof(TextAsset)) as TextAsset;
                List<SkillData> tempList = SkillData.LoadData(text.text);
                skillData = new Dictionary<int, List<SkillData>>();
                foreach (SkillData data in tempList) {
                    if (!skillData.ContainsKey(data.CharID))
                        skillData.Add(data.CharID, new List<SkillData>());
                    skillData[data.CharID].Add(data);
                }
            }
            return skillData;
        }
    }

    /// <summary>
    /// 枪械数据
    /// </summary>
    public static List<WeaponData> WeaponDataList {
        get {
            if (weaponDataList == null) {
                TextAsset text = Resources.Load("WeaponInfo", typeof(TextAsset)) as TextAsset;
                weaponDataList = WeaponData.LoadWeaponData(text.text);
            }
            return weaponDataList;
        }
    }

    private static Dictionary<int, WeaponData> weaponDataSet = null;
    public static Dictionary<int, WeaponData> WeaponDataSet {
        get {
            // Built from WeaponDataList, so the first read also loads that list. Unlike
            // ShopWeapons, Add throws ArgumentException if two weapons share an id.
            if (weaponDataSet == null) {
                weaponDataSet = new Dictionary<int, WeaponData>();
                foreach (WeaponData data in WeaponDataList) {
                    weaponDataSet.Add(data.id, data);
                }
            }
            return weaponDataSet;
        }
    }

    /// <summary>
    /// 关卡任务数据
    /// </summary>
    private static Dictionary<int, MissionData> missionMap = null;
    public static Dictionary<int, MissionData> MissionMap
    {
        get
        {
            if (missionMap == null)
            {
                TextAsset text = Resources.Load("Mission", typeof(TextAsset)) as TextAsset;
                MissionRoot temp = MissionRoot.LoadData(text.text);
                missionMap = new Dictionary<int, MissionData>();
                foreach (MissionData data in temp.Mission)
                {
                    // Each mission's ObjValue1 is a comma-separated list of integers that becomes
                    // ObjTarget; for example "3,5" becomes [3, 5]. int.Parse throws on any piece
                    // that is not an integer, including an empty one, and Add throws on a repeated
                    // Index.
                    string[] tempstr = data.ObjValue1.Split(',');
                    data.ObjTarget = new List<int>();
                    foreach(string _tempstr in tempstr)
                    {
                        data.ObjTarget.Add(int.Parse(_tempstr));
                    }
                    missionMap.Add(data.Index, data);
                }
            }
            return missionMap;
        }
    }

    /// <summary>
    /// 地图—任务
    /// </summary>
    private static Dictionary<int, MapTaskData> mapTaskMap = null;
    public static Dictionary<int, MapTaskData> MapTaskMap
    {
        get
        {
            if (mapTaskMap == null)
            {
                TextAsset text = Resources.Load("MapTask", typeof(TextAsset)) as TextAsset;
                MapTaskRoot temp = MapTaskRoot.LoadData(text.text);
                mapTaskMap = new Dictionary<int, MapTaskData>();
                foreach (MapTaskData data in temp.MapTask)
                {
                    // MissionList is parsed the same way into m_MissionList; for example "101,102"
                    // gives [101, 102]. Rows are keyed by MapID, and a repeated MapID makes Add
                    // throw.
                    data.m_MissionList = new List<int>();

                    string[] tempstr = data.MissionList.Split(',');
                    foreach (string _tempstr in tempstr)
                    {
                        data.m_MissionList.Add(int.Parse(_tempstr));
                    }
                    mapTaskMap.Add(data.MapID, data);
                }
            }
            return mapTaskMap;
        }
    }

    /// <summary>
    /// 物品
    /// </summary>
    private static Dictionary<int, ItemData> itemMap = null;
    public static Dictionary<int, ItemData> ItemMap
    {
        get
        {
            if (itemMap == null)
            {
                TextAsset text = Resources.Load("Item", typeof(TextAsset)) as TextAsset;
                List<ItemData> temp = ItemData.LoadData(text.text);
                itemMap = new Dictionary<int, ItemData>();
                foreach (ItemData data in temp)
                {
                    // Keyed by ItemID; Add throws on a repeated id.
                    itemMap.Add(data.ItemID, data);
                }
            }
            return itemMap;
        }
    }
    public static List<ItemData> ItemList
    {
        get
        {
            // Returns a fresh copy of the values on each call, so callers can change the list
            // without touching the cache. The order follows the dictionary's enumeration.
            List<ItemData> temp = new List<ItemData>(ItemMap.Values);
            return temp;
        }
    }

    /// <summary>
    /// 物品包
    /// </summary>
    private static Dictionary<int, ItemPackData> itemPackMap = null;
    public static Dictionary<int, ItemPackData> ItemPackMap
    {
        get
        {
            if (itemPackMap == null)
            {
                TextAsset text = Resources.Load("ItemPack", typeof(TextAsset)) as TextAsset;
                List<ItemPackData> temp = ItemPackData.LoadData(text.text);
                itemPackMap = new Dictionary<int, ItemPackData>();
                foreach (ItemPackData data in temp)
                {
                    // Keyed by each pack's ItemID in a dictionary separate from ItemMap; a
                    // repeated id throws.
                    itemPackMap.Add(data.ItemID, data);
                }
            }
            return itemPackMap;
        }
    }

    public static List<ItemPackData> ItemPackList
    {
        get
        {
            List<ItemPackData> temp = new List<ItemPackData>(ItemPackMap.Values);
            return temp;
        }
    }

    private static Dictionary<string, DropItemObject> dropItemObjMap = null;
    public static Dictionary<string, DropItemObject> DropItemObjMap
    {
        get
        {
            if (dropItemObjMap == null)
            {
                // Keyed by the ObjName string. Unlike the other caches, this dictionary is created
                // before the resource is loaded; repeated names throw on Add.
                dropItemObjMap = new Dictionary<string, DropItemObject>();
                TextAsset text = Resources.Load("DropItem", typeof(TextAsset)) as TextAsset;
                List<DropItemObject> temp = DropItemObject.LoadData(text.text);
                foreach (DropItemObject data in temp)
                {
                    dropItemObjMap.Add(data.ObjName, data);
                }
            }
            return dropItemObjMap;
        }
    }

    /// <summary>
    /// 天赋数据
    /// </summary>
    private static Dictionary<InnateKey, InnateData> innateMap = null;
    public static Dictionary<InnateKey, InnateData> InnateMap
    {
        get
        {
            if (innateMap == null)
            {
                TextAsset text = Resources.Load("Innate", typeof(TextAsset)) as TextAsset;
                InnateRoot temp = InnateRoot.LoadData(text.text);
                innateMap = new Dictionary<InnateKey, InnateData>();
                foreach (InnateData data in temp.Innate)
                {
                    // Each row is stored under the pair of its InnateID and InnateLV, so one
                    // innate appears once per level. GetInnate and CharacterInnateData.IsMaxLevel
                    // look levels up through this pair.
                    innateMap.Add(new InnateKey(data.InnateID, data.InnateLV), data);
                }
            }
            
            return innateMap;
        }
    }

    public static List<int> InnateList
    {
        get
        {
            // Collapses the per-level keys into distinct innate ids. The HashSet drops repeats,
            // and the returned order is the set's enumeration order, not the resource order.
            HashSet<int> ids = new HashSet<int>();
            foreach (InnateKey key in InnateMap.Keys)
            {
                ids.Add(key.id);
            }
            return new List<int>(ids);
        }
    }

    /// <summary>
    /// 成就数据
    /// </summary>
    private static List<Achievement> achievementList = null;

    public static List<Achievement> AchievementList {
        get {
            if (achievementList == null) {
                TextAsset text = Resources.Load("Achievement", typeof(TextAsset)) as TextAsset;
                achievementList = Achievement.LoadData(text.text);
            }
            return achievementList;
        }
    }


    /// <summary>
    /// Loading数据
    /// </summary>
    public static List<LoadingInfo> LoadingInfoList
    {
        get
        {
            if (loadingInfoList == null)
            {
                TextAsset text = Resources.Load("LoadingInfo", typeof(TextAsset)) as TextAsset;
                loadingInfoList = LoadingInfo.LoadData(text.text);
            }
            return loadingInfoList;
        }
    }


    //签到
    private static DailyGainsRoot signReward = null;
    public static DailyGainsRoot SignReward
    {
        get
        {
            if (signReward == null)
            {
                TextAsset text = Resources.Load("DailyGain", typeof(TextAsset)) as TextAsset;
                signReward = DailyGainsRoot.LoadData(text.text);
            }
            return signReward;
        }
    }

    //签到new
    private static DailyGainsSRoot nSignReward = null;
    /// <summary>
    /// Loaded from its own resource with its own loader, so this cache is independent of
    /// SignReward.
    /// </summary>
    public static DailyGainsSRoot SignRewardS {
        get {
            if (nSignReward == null) {
                TextAsset text = Resources.Load("DailyGain1", typeof(TextAsset)) as TextAsset;
                nSignReward = DailyGainsSRoot.NewLoadData(text.text);
            }
            return nSignReward;
        }
    }


    /// <summary>
    /// 多人模式ＭＡＰ数据
    /// </summary>
    public static List<MultiMapData> MultiMapDataList
    {
        get
        {
            if (multiMapDataList == null)
            {
                TextAsset text = Resources.Load("MultiMap", typeof(TextAsset)) as TextAsset;
                multiMapDataList = MultiMapData.LoadData(text.text);
            }
            return multiMapDataList;
        }
    }

    /// <summary>
    /// 获取相应等级的经验值
    /// </summary>
    public static int GetLevelExp(int level) {
        // level is 1-based, so level 1 reads index 0. There is no range check, so 0, a negative
        // level or a level past the table throws ArgumentOutOfRangeException.
        return LevelExps[level - 1].exp;
    }

    /// <summary>
    /// 获取角色 等级数据
    /// </summary>
    public static LevelData GetCharacterLevelData(int charID, int level) {
        // Returns AllLevels[level - 1] for the first data set with this CharID, so level is
        // 1-based as in GetLevelExp. An unknown charID logs a message and returns null.
        foreach (CharacterDataSet data in CharLevelDataSetList) {
            if (data.CharID == charID) {
                return data.AllLevels[level - 1];
            }
        }
        Debug.Log("No Character Found in XML ( CharID = " + charID + " )");
        return null;
    }
    /// <summary>
    /// 获取 枪械信息
    /// </summary>
    public static WeaponData GetWeaponData(int gunID) {
        // Returns null for an unknown gun id rather than throwing.
        if (WeaponDataSet.ContainsKey(gunID)) {
            return WeaponDataSet[gunID];
        }
        return null;
    }
    /// <summary>
    /// 获取角色商店数据
    /// </summary>
    public static CharacterShopData GetCharacterShopData(int charID) {
        // Uses the indexer directly, so an unknown charID throws KeyNotFoundException instead of
        // returning null.
        return ShopWeapons[charID];
    }
    /// <summary>
    /// 获取角色武器数据
    /// </summary>
    public static List<WeaponData> GetCharacterWeaponData(int charID) {
        // Maps each id in the character's shop weapon list to its WeaponData, keeping the shop's
        // order. An id missing from WeaponDataSet throws KeyNotFoundException, as does an unknown
        // charID.
        List<WeaponData> gunList = new List<WeaponData>();
        foreach (int id in ShopWeapons[charID].weapons) {
            gunList.Add(WeaponDataSet[id]);
        }
        return gunList;
    }
    /// <summary>
    /// 获取地图数据
    /// </summary>
    public static MapData GetMapData(int mapId) {
        // The endless map id skips the arithmetic below and takes the first map of the last scene.
        if (mapId == CsConst.ENDLESS_MAPID) { //地下七重天
            return SceneDatas[SceneDatas.Count - 1].maps[0];
        }
        // Other ids encode scene and map: the hundreds part is the 1-based scene and the remainder
        // is the 1-based map. Example: 205 gives sceneIndex 1 and mapIndex 4.
        int sceneIndex = (mapId / 100)-1;
        int mapIndex = 0;
        // Scene index 10 (ids 11xx) is shifted by one more, so 1102 gives mapIndex 0 and 1103
        // gives mapIndex 1.
        if (sceneIndex == 10)
        {
            mapIndex = mapId % 100 - 2;//多一个镇子，多一个地图
        }
        else
        {
            mapIndex = mapId % 100 - 1;
        }
        return SceneDatas[sceneIndex].maps[mapIndex];
    }

    /// <summary>
    /// 获取技能数据
    /// </summary>
    public static SkillData GetSkillData(int skillID) {
        // Searches every character's list in turn and returns the first row with a matching
        // SkillID, or null if none matches.
        foreach (List<SkillData> dataList in CharSkillData.Values) {
            foreach (SkillData data in dataList) {
                if (data.SkillID == skillID) {
                    return data;
                }
            }
        }
        return null;
    }
    /// <summary>
    /// 获取MissionData
    /// </summary>
    public static MissionData GetMission(int iMissionId)
    {
        // Like GetMapTask and GetItem below, this checks the key first and returns null on a miss
        // instead of throwing.
        if (MissionMap.ContainsKey(iMissionId))
            return MissionMap[iMissionId];
        return null;
    }

    /// <summary>
    /// 获取地图任务
    /// </summary>
    public static MapTaskData GetMapTask(int iMapId)
    {
        if (MapTaskMap.ContainsKey(iMapId))
            return MapTaskMap[iMapId];
        return null;
    }

    public static ItemData GetItem(int iItemId)
    {
        if (ItemMap.ContainsKey(iItemId))
            return ItemMap[iItemId];
        return null;
    }

    /// <summary>
    /// 获取天赋属性
    /// </summary>
    public static InnateData GetInnate(int id, int level)
    {      
        // Level 0 has no table row. The method fetches level 1 and returns a new InnateData
        // carrying only the id and level 1's name; this object is built on each call and not
        // cached. Levels 1 and up are looked up by the (id, level) pair and give null when absent.
        if (level == 0)
        {
            InnateData _NowInnate = GetInnate(id, level + 1);
            InnateData innate = new InnateData(id, _NowInnate.InnateName);
            return innate;
        }
        else
        {
            InnateKey key = new InnateKey(id, level);
            if (InnateMap.ContainsKey(key))
            {
                return InnateMap[key];
            }
            return null;
        }
       
    }
    /// <summary>
    /// 获取获得签到奖励
    /// </summary>
    public static DailyGain GetSignReward(int day)
    {
        // day is passed straight through as the index into DailyGain, with no offset.
        return SignReward.DailyGain[day];
    }
    public static Achievement GetAchievement(int id)
    {
        // Linear scan that returns the first Achievement whose Index matches, or null.
        foreach (Achievement data in AchievementList)
        {
            if (data.Index == id)
                return data;
        }
        return null;
    }
    /// <summary>
    /// 获取MultiMap数据
    /// </summary>
    public static MultiMapData GetMultiDataByMapId(int iMapId)
    {
        foreach (MultiMapData data in MultiMapDataList)
        {
            // MultiMap rows store the map id plus 10000, so iMapId 101 matches a row whose mapID
            // is 10101.
            if (data.mapID == (iMapId + 10000))
                return data;
        }
        return null;
    }

    /// <summary>
    /// 获取经验数据，根据地图ＩＤ以及游戏模式
    /// </summary>
    public static int GetMapLevel(int iMapID, GameMode mode)
    {
        // LANGame and InterGame take the level from the MultiMap row; every other mode uses the
        // single-player MapData from GetMapData.
        if (mode == GameMode.LANGame || mode == GameMode.InterGame)
            return GetMultiDataByMapId(iMapID).Level;
        return GetMapData(iMapID).Level;
    }
}
