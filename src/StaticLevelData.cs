/*
 * Defines XML row types for level experience, per-level character stats and map settings, with
 * static loaders that turn a resource's XML text into lists. Each loader encodes the string as
 * UTF-8 into a MemoryStream and deserializes a List of its own type. Unlike
 * TextScript.LoadFromXml, none of them catches exceptions, so malformed XML throws to the caller.
 * StaticGameData calls these loaders when it fills its caches.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;

/// <summary>
/// 等级经验数据
/// </summary>
public class LevelExpData
{
    [XmlAttributeAttribute]
    public int level;
    [XmlAttributeAttribute]
    public int exp;

    public static List<LevelExpData> LoadLevelExpData(string xmlString)
    {
        XmlSerializer serializer = new XmlSerializer(typeof(List<LevelExpData>));
        MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(xmlString));
        return serializer.Deserialize(stream) as List<LevelExpData>;
    }
}

/// <summary>
/// 角色等级数据
/// </summary>
[System.Serializable]
public class LevelData {
    [XmlAttributeAttribute]
    public int LV;
    [XmlAttributeAttribute]
    public int HP;
    [XmlAttributeAttribute]
    public float ATK;
    [XmlAttributeAttribute]
    public int DEF;
    [XmlAttributeAttribute]
    public int Range;
    [XmlAttributeAttribute]
    public float Hit;
    [XmlAttributeAttribute]
    public float Crit;
    [XmlAttributeAttribute]
    public float CritRate;
    [XmlAttributeAttribute]
    public float MSpeed;
    [XmlAttributeAttribute]
    public int Load;//枪械携弹能力

    /// <summary>
    /// Prints only level, HP, attack and defense, each followed by a newline; the other stats are
    /// left out.
    /// </summary>
    public override string ToString() {
        return "level : " + LV + '\n' + "hp : " + HP + '\n' + "attack : " + ATK + '\n' + "defense : " + DEF + '\n';
    }
}
/// <summary>
/// 角色信息
/// </summary>
public class CharacterDataSet {
    [XmlAttributeAttribute]
    public int CharID;  //角色编号
    [XmlAttributeAttribute]
    public string CharName; //角色名称

    public List<LevelData> AllLevels; //所有等级数据

    public static List<CharacterDataSet> LoadCharacterDataSet(string xmlString) {
        XmlSerializer serializer = new XmlSerializer(typeof(List<CharacterDataSet>));
        MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(xmlString));
        return serializer.Deserialize(stream) as List<CharacterDataSet>;
    }

    /// <summary>
    /// Writes a header line with the name and id, then each level's ToString in list order.
    /// AllLevels must be non-null, or the loop throws.
    /// </summary>
    public override string ToString() {
        StringBuilder sb = new StringBuilder(CharName + " : " + CharID + '\n');
        foreach (LevelData data in AllLevels) {
            sb.Append(data.ToString());
        }
        return sb.ToString();
    }
}


public class MapData {
    [XmlAttributeAttribute]
    public int mapID;
    [XmlAttributeAttribute]
    public int GainExp;
    [XmlAttributeAttribute]
    public int GainMoney;
    [XmlAttributeAttribute]
    public int MinTime;
    [XmlAttributeAttribute]
    public int MaxTime;
    [XmlAttributeAttribute]
    public int Level;
    [XmlAttributeAttribute]
    public int[] Recommend; //推荐等级
    [XmlAttributeAttribute]
    public GamePlayMode MapType; //地图类型
    /// <summary>
    /// Returns the hundreds part of the id; for example 305 gives 3. StaticGameData.GetMapData
    /// subtracts one more from this to get a list index.
    /// </summary>
    public static int GetSceneID(int mapID)
    {
        return mapID / 100;
    }
}
