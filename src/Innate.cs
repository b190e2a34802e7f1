/*
 * Defines a key made of innate id and level for hashed lookups, and the per-level innate records
 * read from a Root XML document. InnateData prices each level and fills its name and description
 * from the "Innate" script table.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

public class InnateKey : IEquatable<InnateKey>
{
    public int id;
    public int level;

    public InnateKey(int _id, int _level)
    {
        id = _id;
        level = _level;
    }

    public bool Equals(InnateKey rhs)
    {
        return (this.id == rhs.id && this.level == rhs.level);
    }

    public override bool Equals(Object rhs)
    {
        InnateKey b = rhs as InnateKey;
        if (b == null)
        {
            return false;
        }
        return (this.id == b.id && this.level == b.level);
    }

    public override int GetHashCode()
    {
        // XOR of the two ints, so (1, 2) and (2, 1) both hash to 3, and Equals then tells them
        // apart.
        return id.GetHashCode() ^ level.GetHashCode();
    }
}

public class InnateData
{
    [XmlElement]
    public int InnateID;
    [XmlElement]
    public byte InnateLV;
    [XmlElement]
    public byte NeedCharLV;
    [XmlElement]
    public float AddNumber;
    [XmlElement]
    [Obsolete("Use Gold Instead")]
    public int NeedGold;
    [XmlElement]
    public int InnateCDTime;
    [XmlElement]
    public byte PayType;

    public InnateData()
    {
    }

    public InnateData(int id, string name)
    {
        InnateID = id;
    }

    [XmlIgnore]
    public int Gold
    {
        get {
            if (PayType == 0)
            {
                // Only PayType 0 prices from the gold base, and any other value uses the diamond
                // base. NeedGold is added to that base as an offset in both cases.
                return CsConst.BASE_GOLD_PRICE + NeedGold;
            }
            return CsConst.BASE_DIAMOND_PRICE + NeedGold;
        }
    }

    [XmlIgnore]
    public string InnateName
    {
        get {
            return StaticGameScripts.GetSceneScript("Innate").GetScript("Name" + InnateID);
        }
    }

    [XmlIgnore]
    public string InnateDes
    {
        get
        {
            // The description text is a format string whose first placeholder receives AddNumber.
            return string.Format(StaticGameScripts.GetSceneScript("Innate").GetScript("Des" + InnateID), AddNumber);
        }
    }
}



[XmlRoot("Root")]
public class InnateRoot
{
    [XmlElement]
    public List<InnateData> Innate;

    /// <summary>
    /// Logs and returns null on malformed XML.
    /// </summary>
    public static InnateRoot LoadData(string xmlString)
    {
        try {
            XmlSerializer deseralizer = new XmlSerializer(typeof(InnateRoot));
            System.IO.MemoryStream memoryStream = new System.IO.MemoryStream(System.Text.Encoding.UTF8.GetBytes(xmlString));
            InnateRoot result = deseralizer.Deserialize(memoryStream) as InnateRoot;
            return result;
        }
        catch (Exception e)
        {
            UnityEngine.Debug.Log(e.ToString());
        }
        return null;
    }
}
