/*
 * Maps achievement records from an XML list into objects and looks up their display name and
 * description in the "Achievement" script table, keyed by Index. LoadData parses a UTF-8 string
 * whose root is the XmlSerializer list root (ArrayOfAchievement). Name and Des are fetched on
 * first read and then cached.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

public class Achievement
{
    [XmlElement]
    public ushort Index;
    [XmlElement]
    public byte ShowID;
    [XmlElement]
    public byte Level;
    [XmlElement]
    public bool HideFlag;
    [XmlElement]
    public byte Image;
    [XmlElement]
    public byte MainType;
    [XmlElement]
    public byte Type;
    [XmlElement]
    public int Value1;
    [XmlElement]
    public int Value2;
    [XmlElement]
    public sbyte GainMoney;//可为负值

    private string name;
    private string des;

    [XmlIgnore]
    public string Name
    {
        get
        {
            // Caches the looked-up text, but an empty result counts as missing, so the lookup
            // repeats on the next read. With Index 5 the key is "Name5".
            if (name == null || name == string.Empty)
            {
                name = StaticGameScripts.GetSceneScript("Achievement").GetScript("Name" + this.Index);
            }
            return name;
        }
    }

    [XmlIgnore]
    public string Des
    {
        get
        {
            if (des == null || des == string.Empty)
            {
                des = StaticGameScripts.GetSceneScript("Achievement").GetScript("Des" + this.Index);
            }
            return des;
        }
    }

    /// <summary>
    /// Logs and returns null when the string is not valid XML for the list, so callers must check
    /// for null.
    /// </summary>
    public static List<Achievement> LoadData(string xmlString)
    {
        try
        {
            XmlSerializer deseralizer = new XmlSerializer(typeof(List<Achievement>));
            System.IO.MemoryStream memoryStream = new System.IO.MemoryStream(System.Text.Encoding.UTF8.GetBytes(xmlString));
			List<Achievement> result = deseralizer.Deserialize(memoryStream) as List<Achievement>;
            return result;
        }
        catch (Exception e)
        {
			UnityEngine.Debug.Log(e.ToString());
        }
        return null;
    }
}
