/*
 * Reads and writes the wheel's XML data. Settlement counters live in SettlementNeedData.xml and
 * wheel items in LuckWheelData.xml, both under Application.persistentDataPath, and TempItem lists
 * for one level are built from the TurnTable text resource. Both paths are rebuilt on every
 * property access. Each save writes a whole new document over the file, loading the settlement
 * returns null when the file cannot be loaded, and DelectNeedData removes that file.
 */
using UnityEngine;
using System.Xml;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System;
using System.Globalization;
public class ProductionBoutiques : MonoBehaviour {

    private string fliePath;
    private string _settlementDataPath;
    public string SettlementDataPath
    {
        get
        {
          
            return Application.persistentDataPath + "/SettlementNeedData.xml"; 
       }

    }

    public string FliePath
    {
        get {  return  Application.persistentDataPath + "/LuckWheelData.xml"; 
        }
      
    }

    /// <summary>
    /// Returns null if the file is missing or is not valid XML. After a load, a missing NeedData
    /// element or attribute, or a non-numeric value, throws instead.
    /// </summary>
    public SettlementNeedData GetSettlementNeedData()
    {
        SettlementNeedData settlement = new SettlementNeedData();
        XmlDocument doc = new XmlDocument();
        // With no resolver, external resources referenced by the document are not fetched.
        doc.XmlResolver = null;
        try
        {
            doc.Load(SettlementDataPath);
        }
        catch
        {
            return null;
        }
        XmlNodeList nodeLists = doc.SelectNodes("//SettlementDatas/NeedData");
        settlement.Integral = int.Parse(nodeLists[0].Attributes["Integral"].Value);
        settlement.LotteryNumber = int.Parse(nodeLists[0].Attributes["LotteryNumber"].Value);
        settlement.FreeLotteryNumber = int.Parse(nodeLists[0].Attributes["FreeLotteryNumber"].Value);
        settlement.ExtraLotteryNumber = int.Parse(nodeLists[0].Attributes["ExtraLotteryNumber"].Value);
        settlement.WarnEveryDay = bool.Parse(nodeLists[0].Attributes["WarnEveryDay"].Value);
        settlement.TaskPrize = int.Parse(nodeLists[0].Attributes["TaskPrize"].Value);
        return settlement;
       
    }

    public bool SaveSettlementNeedData(SettlementNeedData settlement)
    {
        XmlDocument xmlDoc = new XmlDocument();
        // The attribute order differs from the reader, but values are looked up by name; true is
        // returned whenever Save completes.
        xmlDoc.AppendChild(xmlDoc.CreateXmlDeclaration("1.0", "utf-8", null));

        XmlElement dataElement = xmlDoc.CreateElement("SettlementDatas");
        xmlDoc.AppendChild(dataElement);

        XmlElement element = xmlDoc.CreateElement("NeedData");
        XmlAttribute elementAttribute = xmlDoc.CreateAttribute("Integral");
        elementAttribute.Value = settlement.Integral.ToString();
        element.Attributes.Append(elementAttribute);

        XmlAttribute elementAttribute1 = xmlDoc.CreateAttribute("FreeLotteryNumber");
        elementAttribute1.Value = settlement.FreeLotteryNumber.ToString();
        element.Attributes.Append(elementAttribute1);

        XmlAttribute elementAttribute2 = xmlDoc.CreateAttribute("ExtraLotteryNumber");
        elementAttribute2.Value = settlement.ExtraLotteryNumber.ToString();
        element.Attributes.Append(elementAttribute2);

        XmlAttribute elementAttribute3 = xmlDoc.CreateAttribute("LotteryNumber");
        elementAttribute3.Value = settlement.LotteryNumber.ToString();
        element.Attributes.Append(elementAttribute3);

        XmlAttribute elementAttribute6 = xmlDoc.CreateAttribute("WarnEveryDay");
        elementAttribute6.Value = settlement.WarnEveryDay.ToString();
        element.Attributes.Append(elementAttribute6);

        XmlAttribute elementAttribute7 = xmlDoc.CreateAttribute("TaskPrize");
        elementAttribute7.Value = settlement.TaskPrize.ToString();
        element.Attributes.Append(elementAttribute7);

        dataElement.AppendChild(element);
        xmlDoc.Save(SettlementDataPath);
        return true;
    }

    public List<TempItem> GetAssignLevelTempItem(string level)
    {
        List<TempItem> items = new List<TempItem>();
        TextAsset textAsset = Resources.Load("TurnTable") as TextAsset;
        // The resource text is turned into a stream so XmlDocument can load it.
        Byte[] textByte = Encoding.UTF8.GetBytes(textAsset.text);
        MemoryStream ms = new MemoryStream(textByte);
        XmlDocument doc = new XmlDocument();
        doc.XmlResolver = null;
        doc.Load(ms);
        XmlNodeList nodeLists = doc.SelectNodes("//ArrayOfBoutique/TurnTable[@id=" +level + "]");
        foreach (XmlNode node in nodeLists[0].ChildNodes)
        {
            TempItem tempItem = new TempItem();
            tempItem.Id = int.Parse(node.Attributes["Id"].Value);
            tempItem.Level = int.Parse(node.Attributes["Level"].Value);
            tempItem.MainType = int.Parse(node.Attributes["MainType"].Value);
            tempItem.Type = int.Parse(node.Attributes["Type"].Value);
            // The invariant culture makes a value such as "0.02" parse the same on any device
            // locale.
            tempItem.Odds = float.Parse(node.Attributes["Odds"].Value, CultureInfo.InvariantCulture);
            tempItem.ValueNumber = int.Parse(node.InnerText);
            // The "bg_" prefix added here is stripped again by ParseImagePath when saving.
            tempItem.Image = "bg_" + node.Attributes["Image"].Value;
            // PositionNumber is not set here, so it stays 0 until assigned elsewhere.
            tempItem.ItemBack = LoadBackPicByLevel(tempItem.Level);
            tempItem.IsShield = false;
            items.Add(tempItem);
        }

        return items;
    }
    private BackColor LoadBackPicByLevel(int level)
    {
        // Levels 1 and 2 map to green, 3 to orange, 4 and 5 to red, and any other level to gray.
        switch (level)
        {
            case 1:
            case 2:
                return BackColor.greenPic;
            case 3:
                return BackColor.orangePic;
            case 4:
            case 5:
                return BackColor.redPic;
            default:
                return BackColor.grayPic;
        }
    }
    /// <summary>
    /// Writes one TempItem element per item in list order, with ValueNumber as inner text; an empty
    /// list writes only the root element.
    /// </summary>
    public bool SaveTempItemToXml(List<TempItem> tempItems)
    {
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.AppendChild(xmlDoc.CreateXmlDeclaration("1.0", "utf-8", null));

        XmlElement dataElement = xmlDoc.CreateElement("TempDatas");
        xmlDoc.AppendChild(dataElement);
        foreach (TempItem temp in tempItems)
        {
            XmlElement element = xmlDoc.CreateElement("TempItem");
            XmlAttribute elementAttribute = xmlDoc.CreateAttribute("Id");
            elementAttribute.Value = temp.Id.ToString();
            element.Attributes.Append(elementAttribute);
            
            XmlAttribute elementAttribute1 = xmlDoc.CreateAttribute("Level");
            elementAttribute1.Value = temp.Level.ToString();
            element.Attributes.Append(elementAttribute1);
            
            XmlAttribute elementAttribute2 = xmlDoc.CreateAttribute("MainType");
            elementAttribute2.Value = temp.MainType.ToString();
            element.Attributes.Append(elementAttribute2);
            
            XmlAttribute elementAttribute3 = xmlDoc.CreateAttribute("Type");
            elementAttribute3.Value = temp.Type.ToString();
            element.Attributes.Append(elementAttribute3);
            
            XmlAttribute elementAttribute4 = xmlDoc.CreateAttribute("Odds");
            elementAttribute4.Value = temp.Odds.ToString();
            element.Attributes.Append(elementAttribute4);
            
            XmlAttribute elementAttribute5 = xmlDoc.CreateAttribute("Image"); 
            elementAttribute5.Value = ParseImagePath(temp.Image);
            element.Attributes.Append(elementAttribute5);
           
            XmlAttribute elementAttribute6 = xmlDoc.CreateAttribute("IsShield");
            elementAttribute6.Value = temp.IsShield.ToString();
            element.Attributes.Append(elementAttribute6);

            XmlAttribute elementAttribute7 = xmlDoc.CreateAttribute("PositionNumber");
            elementAttribute7.Value = temp.PositionNumber.ToString();
            element.Attributes.Append(elementAttribute7);

            element.InnerText = temp.ValueNumber.ToString();
            dataElement.AppendChild(element);
        }
        xmlDoc.Save(FliePath);

        return true;
    }
    private string ParseImagePath(string imagePath)
    {
        // Examples: "bg_diamond" gives "diamond" and "bg_a_b" gives "a_b"; strings with no
        // underscore or with three or more underscores come back unchanged.
        string[] paths = imagePath.Split('_');
        if (paths.Length == 2)
        {
            return paths[1];
        }
        else if (paths.Length==3)
        {
            return paths[1]+"_"+paths[2];
        }
        else
        {
            return imagePath;
        }
    }
    public void DelectNeedData()
    {
        // File.Delete does not throw when the file is already absent.
        File.Delete(SettlementDataPath);
    }
}
