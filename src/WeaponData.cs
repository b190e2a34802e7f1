/*
 * Holds weapon stats and shop data read as XML attributes, with per-level arrays parsed from
 * space-separated values. Price and upgrade costs add stored offsets to base prices. The name and
 * description are both cut from one "WeaponDescribe" script entry keyed by the weapon id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;
using System.IO;

public class WeaponData
{
	[XmlAttribute]
	public int id;
    [XmlAttribute]
    public string weaponType;
	[XmlAttribute]
	public string modelName;
	[XmlAttribute]
	public int LevelLock;
    [XmlAttribute]
    public int payType;
    [XmlAttribute]
    [Obsolete("Use Price Instead")]
    public int price;
    [XmlAttribute]
    public int onSale;
	[XmlAttribute]
	public int discount;
    [XmlAttribute]
    public int specialEffect;
    [XmlAttribute]
    public float[] dmg;
    [XmlAttribute]
    public int[] loaderSize;
    [XmlAttribute]
    public float[] atkRate;
    [XmlAttribute]
    [Obsolete("Use GetUpgradeGold Instead")]
    public int[] upgradeGold;
    [XmlAttribute]
    public int[] power;
    [XmlAttribute]
    public float angle;
    [XmlAttribute]
    public int roundSize;

    [XmlIgnore]
    public int Price
    {
        get
        {
            // payType 0 is gold, and any other value uses the diamond base.
            if (payType == 0)
            {
                return price + CsConst.BASE_GOLD_PRICE;
            }
            else
            {
                return price + CsConst.BASE_DIAMOND_PRICE;
            }
        }
    }

    public int GetUpgradeGold(int level)
    {
        // Indexed by level directly, so level 0 reads the first entry, unlike SkillData's level
        // minus one. The gold base is added whatever payType is.
        return upgradeGold[level] + CsConst.BASE_GOLD_PRICE;
    }

    [XmlIgnore]
    public string WeaponName
    {
        get
        {
            string fullName = StaticGameScripts.GetSceneScript("WeaponDescribe").GetScript("" + id);
            // The text before the last colon is the name and the text after it is the description,
            // so "Rifle:Long range" splits into "Rifle" and "Long range".
            return fullName.Substring(0, fullName.LastIndexOf(':'));
        }
    }

    [XmlIgnore]
    public string WeaponDescribe
    {
        get
        {
            string fullDes = StaticGameScripts.GetSceneScript("WeaponDescribe").GetScript("" + id);
            // With no colon, LastIndexOf gives -1, so the whole text is returned.
            return fullDes.Substring(fullDes.LastIndexOf(":") + 1);
        }
    }


	public static List<WeaponData> LoadWeaponData(string xmlString)
	{
		try {
			XmlSerializer deseralizer = new XmlSerializer (typeof(List<WeaponData>));
			MemoryStream memoryStream = new MemoryStream (System.Text.Encoding.UTF8.GetBytes (xmlString));
			List<WeaponData> result = deseralizer.Deserialize (memoryStream) as List<WeaponData>;
			return result;
		} catch (Exception e) {
			// Logs and returns null when the XML fails to parse.
			Debug.LogException (e);
		}
		return null;
	}
}
