/*
 * Holds per-skill data where most arrays carry one value per skill level, indexed as level minus
 * one, so level 1 reads entry 0. Named attributes hold per-level parameters, and GetDescribe feeds
 * up to three of them into the describe text from the "SkillDescribe" script table. Upgrade prices
 * add NeedPrice to a gold or diamond base chosen by PayType.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;
using System.IO;
using System.Text;

public class SkillAttribute
{
    [XmlAttribute]
    public string Describe;
    /// <summary>
    /// Read from a space-separated attribute, with one entry per level.
    /// </summary>
    [XmlAttribute]
    public float[] param;
}

public class SkillData
{
    [XmlAttribute]
    public int SkillID;
    [XmlAttribute]
    public int SkillNameID;
    [XmlAttribute]
    public int CharID;
    [XmlAttribute]
    public int DescribeID;
    [XmlAttribute]
    public int SkillType;
    [XmlAttribute]
    public int MaxSkillLv;
    [XmlAttribute]
    public float[] CDTime;
    [XmlAttribute]
    public int[] NeedLv;
    [XmlAttribute]
    [Obsolete("Use GetUpgradePrice Instead")]
    public int[] NeedPrice;
    [XmlAttribute]
    public int[] PayType;
    public List<SkillAttribute> attributes;

    public string SkillName
    {
        get
        {
            return StaticGameScripts.GetSceneScript("SkillDescribe").GetScript(SkillNameID);
        }
    }

    [Obsolete("Old Attribute, Use GetDescribe(int skillLevel) Instead")]
    public string SkillDescribe
    {
        get
        {
            return StaticGameScripts.GetSceneScript("SkillDescribe").GetScript(DescribeID);
        }
    }

	public string GetDescribe(int level = 1)
	{
        // Only counts 1 to 3 fill placeholders, so for level 2 with two attributes the text
        // receives param[1] of each. Any other count, including zero, returns the text
        // unformatted.
        if (attributes.Count == 1)
        {
            return  string.Format(StaticGameScripts.GetSceneScript("SkillDescribe").GetScript(DescribeID), attributes[0].param[level - 1]);
        }else if(attributes.Count == 2)
        {
            return string.Format(StaticGameScripts.GetSceneScript("SkillDescribe").GetScript(DescribeID), attributes[0].param[level - 1], attributes[1].param[level - 1]);
        }
        else if (attributes.Count == 3)
        {
            return string.Format(StaticGameScripts.GetSceneScript("SkillDescribe").GetScript(DescribeID), attributes[0].param[level - 1], attributes[1].param[level - 1], attributes[2].param[level - 1]);
        }
        else
        {
            return StaticGameScripts.GetSceneScript("SkillDescribe").GetScript(DescribeID);
        }
        
	}

    //GetUpgradeArg
    public int GetUpgradeLv(int skillLevel)
    {
        return NeedLv[skillLevel - 1];
    }

    public int GetUpgradePrice(int skillLevel)
    {
        // A PayType of 0 means gold, and any other value uses the diamond base.
        if (PayType[skillLevel - 1] == 0)//gold
        {
            return CsConst.BASE_GOLD_PRICE + NeedPrice[skillLevel - 1];
        }
        return CsConst.BASE_DIAMOND_PRICE + NeedPrice[skillLevel - 1];
    }

    public bool UseGold(int skillLevel) {
        return (PayType[skillLevel - 1] == 0);
    }

    public float GetCdTime(int skillLevel)
    {
        // A skill without a CDTime attribute reports zero cooldown at every level.
        if (CDTime == null)
        {
            return 0;
        }
        return CDTime[skillLevel - 1];
    }

    public float GetAttribute(int attIndex, int skillLevel )
    {
        return attributes[attIndex].param[skillLevel - 1];
    }

    public float GetAttribute(string attDesc, int skillLevel )
    {
        // The first attribute whose Describe matches wins. No match gives 0, which looks the same
        // as a stored zero.
        foreach (SkillAttribute att in attributes)
        {
            if (att.Describe == attDesc)
            {
                return att.param[skillLevel - 1];
            }
        }
        return 0;
    }


    /// <summary>
    /// Throws on malformed XML.
    /// </summary>
    public static List<SkillData> LoadData(string xmlString)
    {
        XmlSerializer deseralizer = new XmlSerializer(typeof(List<SkillData>));
        MemoryStream memoryStream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(xmlString));
        List<SkillData> result = deseralizer.Deserialize(memoryStream) as List<SkillData>;
        return result;
    }
}
