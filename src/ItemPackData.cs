/*
 * Models item packs that extend ItemData with a level lock, a discount rate and a list of
 * contained items or weapons. It also builds a multi-line text listing the pack contents.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;

[Serializable]
public class PackElement
{
    // the weapon ID or item id, indicate which the player can get
    [XmlAttribute]
	public int elemID;
    [XmlAttribute]
	public int num;
}

public class ItemPackData : ItemData
{
	[XmlAttribute]
	public int levelLock;
	[XmlAttribute]
	public int discountRate;

    public PackElement[] elements;

    private string describe; 

    [XmlIgnore]
    public string Describe
    {
        get
        {


            // Built once and cached, with one line appended per element. For example, elements
            // (2001, 3) and (15, 1) give the name of item 2001 followed by " X3", then the weapon
            // name of 15, and each line ends in a newline.
            if (this.describe == null || this.describe == string.Empty)
            {
                foreach (PackElement element in this.elements)
                {
                    if (element.elemID > 2000)// item , not weapon
                    {
                        this.describe += StaticGameScripts.GetSceneScript("ItemDescribe").GetScript("Name" + element.elemID) + " X" + element.num + "\n";
                    }
                    else
                    {
                        this.describe += StaticGameData.GetWeaponData(element.elemID).WeaponName + "\n";
                    }
                }
            }
            return this.describe;
        }
    }

    /// <summary>
    /// Throws on malformed XML. Because elements has no attribute mapping, it is read as a wrapped
    /// list of child elements.
    /// </summary>
    public static List<ItemPackData> LoadData(string xmlString)
    {
        XmlSerializer deseralizer = new XmlSerializer(typeof(List<ItemPackData>));
        MemoryStream memoryStream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(xmlString));
        List<ItemPackData> result = deseralizer.Deserialize(memoryStream) as List<ItemPackData>;
        return result;
    }
}
