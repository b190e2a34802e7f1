/*
 * Reads a list of purchasable items from XML attributes and computes a price from BuyType. Names
 * and descriptions come from the "ItemDescribe" script table under "Name" or "Des" plus ItemID.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using UnityEngine;

//Normal Item
public class ItemData 
{
	[XmlAttribute]
	public int ItemID;
	[XmlAttribute]
	public int BuffID;
	[XmlAttribute]
	public int Duration;
	[XmlAttribute]
	public int BuyType; //0:Gold 1:Diamond
	[XmlAttribute]
	[Obsolete("Use Price Instead")]
	public int Gold;
    [XmlAttribute]
    public int onSale;

    [XmlIgnore]
    public int Price{
        get{ 
            // Only 0 means gold, so every other BuyType is priced from the diamond base, with Gold
            // added as an offset.
            if(BuyType == 0){
				return Gold + CsConst.BASE_GOLD_PRICE;
			}else{ 
				return Gold + CsConst.BASE_DIAMOND_PRICE;
			}
        }
    }

    public string ItemName
    {
        get {
            return StaticGameScripts.GetSceneScript("ItemDescribe").GetScript("Name" + this.ItemID);
        }
    }

    public string ItemDescribe
    {
        get {
            return StaticGameScripts.GetSceneScript("ItemDescribe").GetScript("Des" + this.ItemID);
        }
    }

	/// <summary>
	/// Throws on malformed XML rather than returning null.
	/// </summary>
	public static List<ItemData> LoadData(string xmlString)
	{
		XmlSerializer deseralizer = new XmlSerializer (typeof(List<ItemData>));
		MemoryStream memoryStream = new MemoryStream (System.Text.Encoding.UTF8.GetBytes (xmlString));
		List<ItemData> result = deseralizer.Deserialize (memoryStream) as List<ItemData>;
		return result;
	}
}
