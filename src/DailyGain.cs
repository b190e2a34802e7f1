/*
 * Describes daily reward tables in two XML layouts and turns their space-separated item fields
 * into lists of item units. DailyGainsRoot reads a DailyGains document with one DailyGain1 block
 * and a list of per-day DailyGain entries. DailyGainsSRoot reads a DailyGainsS document with lists
 * of DailyGainS1 and DailyGainS. Each ItemList getter splits the id string and the count string on
 * single spaces, pairs them by position, and caches the list on first read.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

//每日修行数据
public class DailyGain1
{
    [XmlElement]
    public string GainItemID;
    [XmlElement]
    public string ItemNum;
    [XmlElement]
    public ushort GainGold;

    private List<ItemUnit> itemList;

    [XmlIgnore] public List<ItemUnit> ItemList
    {
        get
        {
            if (itemList == null)
            {
                itemList = new List<ItemUnit>();
                // Ids and counts pair by position: GainItemID "101 102" with ItemNum "3 5" gives
                // units (101, 3) and (102, 5).
                string[] gainStr = this.GainItemID.Split(' ');
                string[] numStr = this.ItemNum.Split(' ');
                if (gainStr.Length != numStr.Length)
                {
                    // A count mismatch is only logged, and the loop below still runs over every
                    // id.
                    UnityEngine.Debug.LogError("DailyGain1 num not equal!");
                }
                for (int i = 0; i < gainStr.Length; ++i)
                {
                    ItemUnit unit = new ItemUnit();  
                    // The parsed int is narrowed without a check, so 70000 becomes 4464 as a
                    // ushort and 300 becomes 44 as a byte.
                    unit.ItemId = (ushort)int.Parse(gainStr[i]);
                    unit.ItemNum = (byte)int.Parse(numStr[i]);
                    itemList.Add(unit);
                }
            }
            return itemList;
        }
    }

    public class ItemUnit
    {
        public ushort ItemId;
        public byte ItemNum;
    }


}

public class DailyGain
{
    [XmlElement]
    public byte Day;
    [XmlElement]
    public byte GainMoney;
}

[XmlRoot("DailyGains")]
public class DailyGainsRoot
{
    [XmlElement]
    public DailyGain1 DailyGain1;

    [XmlElement]
    public List<DailyGain> DailyGain;

    /// <summary>
    /// Logs and returns null if the XML does not match, and the root element must be DailyGains.
    /// </summary>
    public static DailyGainsRoot LoadData(string xmlString)
    {
        try
        {
            XmlSerializer deseralizer = new XmlSerializer(typeof(DailyGainsRoot));
            System.IO.MemoryStream memoryStream = new System.IO.MemoryStream(System.Text.Encoding.UTF8.GetBytes(xmlString));
			DailyGainsRoot result = deseralizer.Deserialize(memoryStream) as DailyGainsRoot;
            return result;
        }
        catch (Exception e)
        {
			UnityEngine.Debug.Log(e.ToString());
        }
        return null;
    }

}

//每日修行数据
public class DailyGainS1
{
    [XmlElement]
    public int GainMoney;
    [XmlElement]
    public int GainWeapon;
    [XmlElement]
    public string GainItemIDs;
    [XmlElement]
    public string ItemNum;
    [XmlElement]
    public int GainGold;

    private List<ItemUnit> itemList;

    [XmlIgnore] public List<ItemUnit> ItemList
    {
        get
        {
            if (itemList == null)
            {
                itemList = new List<ItemUnit>();
                // Split uses single spaces, so two spaces in a row give an empty entry, and
                // int.Parse rejects it with an exception.
                string[] gainStr = this.GainItemIDs.Split(' ');
                string[] numStr = this.ItemNum.Split(' ');
                UnityEngine.Debug.Log("strId"+ string.Join(" ", gainStr));
                if (gainStr.Length != numStr.Length)
                {
                    UnityEngine.Debug.LogError("NewDailyGain1 num not equal!");
                }
                for (int i = 0; i < gainStr.Length; ++i)
                {
                    ItemUnit unit = new ItemUnit();
                    // Unlike DailyGain1, ids and counts stay ints here, so no narrowing happens.
                    unit.ItemId = int.Parse(gainStr[i]);
                    unit.ItemNum = int.Parse(numStr[i]);
                    itemList.Add(unit);
                }
            }
            return itemList;
        }
    }

    public class ItemUnit
    {
        public int ItemId;
        public int ItemNum;
    }
}

public class DailyGainS
{
    [XmlElement]
    public int Day;
    [XmlElement]
    public int GainMoney;
    [XmlElement]
    public string GainItemId;
    [XmlElement]
    public string ItemNum;
    [XmlElement]
    public int GainGold;

    private List<ItemUnit> itemList;

    [XmlIgnore] public List<ItemUnit> ItemList
    {
        get
        {
            if (itemList == null)
            {
                itemList = new List<ItemUnit>();
      
                // Pairs ids and counts the same way as DailyGainS1 but reads the ids from
                // GainItemId, and builds the list once per object.
                string[] gainStr = this.GainItemId.Split(' ');
                string[] numStr = this.ItemNum.Split(' ');
                UnityEngine.Debug.Log("NewDailyGain");
                if (gainStr.Length != numStr.Length)
                {
                    UnityEngine.Debug.LogError("DailyGain1 num not equal!");
                }
                for (int i = 0; i < gainStr.Length; ++i)
                {
                    ItemUnit unit = new ItemUnit();
                    unit.ItemId = int.Parse(gainStr[i]);
                    unit.ItemNum = int.Parse(numStr[i]);
                    itemList.Add(unit);
                }
            }
            return itemList;
        }
    }

    public class ItemUnit
    {
        public int ItemId;
        public int ItemNum;
    }

}

[XmlRoot("DailyGainsS")]
public class DailyGainsSRoot
{
    [XmlElement]
    public List<DailyGainS1> DailyGainS1;

    [XmlElement]
    public List<DailyGainS> DailyGainS;

    /// <summary>
    /// Fails the same way as DailyGainsRoot.LoadData, but expects the DailyGainsS root element.
    /// </summary>
    public static DailyGainsSRoot NewLoadData(string xmlString)
    {
        try
        {
            XmlSerializer deseralizer = new XmlSerializer(typeof(DailyGainsSRoot));
            System.IO.MemoryStream memoryStream = new System.IO.MemoryStream(System.Text.Encoding.UTF8.GetBytes(xmlString));
            DailyGainsSRoot result = deseralizer.Deserialize(memoryStream) as DailyGainsSRoot;
            return result;
        }
        catch (Exception e)
        {
            UnityEngine.Debug.Log(e.ToString());
        }
        return null;
    }

}
