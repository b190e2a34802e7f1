/*
 * Parses an XML list of named objects, each holding drop entries that give an item ID and a
 * probability as attributes.
 */
using System.Xml.Serialization;
using System.Collections.Generic;
using System.IO;
using System.Text;

public  class DropItemObject
{
    [XmlAttribute]
    public string ObjName;
    public ItemDropInfo[] DropItems;

    /// <summary>
    /// No exception is caught here, so malformed XML throws to the caller instead of returning
    /// null.
    /// </summary>
    public static List<DropItemObject> LoadData(string xmlString)
    {
        XmlSerializer deseralizer = new XmlSerializer(typeof(List<DropItemObject>));
        MemoryStream memoryStream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(xmlString));
        List<DropItemObject> result = deseralizer.Deserialize(memoryStream) as List<DropItemObject>;
        return result;
    }
}

public class ItemDropInfo
{
    [XmlAttribute]
    public int ItemID;
    [XmlAttribute]
    public float Probability;
}
