/*
 * Reads mission definitions under a Missions root and per-map task lists under a MapTasks root,
 * and each loader logs and returns null on malformed XML. MissionData fetches its description from
 * the "Mission" script table. MapTaskData fetches and caches its description, title and tips from
 * the "Task" script table, keyed by MapID.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

[XmlRoot("Missions")]
public class MissionRoot
{
    [XmlElement]
    public List<MissionData> Mission;

    /// <summary>
    /// The root element must be Missions, matching the XmlRoot above.
    /// </summary>
    public static MissionRoot LoadData(string xmlString)
    {
        try
        {
            XmlSerializer deseralizer = new XmlSerializer(typeof(MissionRoot));
            System.IO.MemoryStream memoryStream = new System.IO.MemoryStream(System.Text.Encoding.UTF8.GetBytes(xmlString));
            MissionRoot result = deseralizer.Deserialize(memoryStream) as MissionRoot;
            return result;
        }
        catch (Exception e)
        {
            UnityEngine.Debug.Log(e.ToString());
        }
        return null;
    }

}

public class MissionData
{
    [XmlElement]
    public int Index;
    [XmlElement]
    public byte ObjMainType;
    [XmlElement]
    public byte ObjType;
    [XmlElement]
    public string ObjValue1;
    [XmlElement]
    public int ObjValue2;
    [XmlElement]
    public int GainGold;
    [XmlElement]
    public byte GainExp;
    [XmlElement]
    public byte GainSkillPoint;
    [XmlElement]
    public byte Image;
    [XmlElement]
    public byte ClearFlag;//是否一次性任务,0:可重复,1:一次性
    /// <summary>
    /// Has no XML attribute, so it is read as a wrapped child element holding int items.
    /// </summary>
    public List<int> ObjTarget;

    [XmlIgnore]
    public string Des { 
        get{ 
            // The key is "MissionDesc" plus Index, and the text is fetched again on every call
            // without caching.
            return StaticGameScripts.GetSceneScript("Mission").GetScript("MissionDesc" + Index);
        }
    }
}

[XmlRoot("MapTasks")]
public class MapTaskRoot
{
    [XmlElement]
    public List<MapTaskData> MapTask;

    public static MapTaskRoot LoadData(string xmlString)
    {
        try
        {
            XmlSerializer deseralizer = new XmlSerializer(typeof(MapTaskRoot));
            System.IO.MemoryStream memoryStream = new System.IO.MemoryStream(System.Text.Encoding.UTF8.GetBytes(xmlString));
			MapTaskRoot result = deseralizer.Deserialize(memoryStream) as MapTaskRoot;
            return result;
        }
        catch (System.Exception e)
        {
			UnityEngine.Debug.Log(e.ToString());
        }
        return null;
    }
}

public class MapTaskData
{
    [XmlElement]
    public int MapID;
    [XmlElement]
    public string MissionList;
    [XmlElement]
    public byte RollNum;
    /// <summary>
    /// Kept out of the XML, while MissionList stays the raw string as read.
    /// </summary>
    [XmlIgnore]
    public List<int> m_MissionList;


    [XmlIgnore]
    public string MissionDescribe {
        get{ 
            // Caches any non-null result, even an empty one. With MapID 3 the keys are "Mission3",
            // "Title3" and "Tips3".
            if (describe == null)
            {
                describe = StaticGameScripts.GetSceneScript("Task").GetScript("Mission" + MapID);
            }
            return describe;
        }
    }

    [XmlIgnore]
    public string MissionTitle {
        get{
            if(title == null)
            {
                title = StaticGameScripts.GetSceneScript("Task").GetScript("Title" + MapID);
            }
            return title;
        }
    }

    [XmlIgnore]
    public string MissionTips {
        get{
            if (tips == null)
            {
                tips = StaticGameScripts.GetSceneScript("Task").GetScript("Tips" + MapID);
            }
            return tips;
        }
    }



    private string describe;
    private string title;
    private string tips;
}
