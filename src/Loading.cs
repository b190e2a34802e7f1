/*
 * XML-serializable records for loading-screen entries, multiplayer map data and streamed scene
 * versions. Each type's fields map to XML attributes. Each loader deserializes a List of its type
 * from a UTF-8 string with XmlSerializer.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using System.Text;
using Debug=UnityEngine.Debug;

public class LoadingInfo
{
	[XmlAttribute]
	public int id;
	[XmlAttribute]
	public string type;
	[XmlAttribute]
	public int describeIndex;
	[XmlAttribute]
	public string texPath;
	[XmlAttribute]
	public int beginSceneID;

	/// <summary>
	/// Bad XML is only logged here, and the method returns null instead of throwing.
	/// </summary>
	public static List<LoadingInfo> LoadData(string xmlString)
	{
		try
		{
			XmlSerializer serializer = new XmlSerializer(typeof(List<LoadingInfo> ));

			MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(xmlString));
			return serializer.Deserialize(ms) as List<LoadingInfo>;
		}
		catch (Exception e)
		{
			Debug.Log(e.ToString());
		}
		return null;
	}
}

public class MultiMapData
{
    [XmlAttribute]
    public int mapID;
    [XmlAttribute]
	public GamePlayMode MapType;
    [XmlAttribute]
    public int Level;
    [XmlAttribute]
    public int ItemSetID;
    [XmlAttribute]
    public int GainMoney;

    [XmlIgnore]
    public string SceneName
    {
        get
        {
			return GetSceneName(mapID);
        }
    }
	[XmlIgnore]
	public int SceneID
	{
		get
		{
			return GetSceneID(mapID);
		}
	}

	/// <summary>
	/// The map ID carries a scene number in its hundreds: 10105 / 100 = 101, minus 100 gives 1, so
	/// GetSceneName returns "scene_1". Integer division drops the last two digits.
	/// </summary>
	public static int GetSceneID(int mapID)
	{
		return (mapID / 100 - 100);
	}
	
	public static string GetSceneName(int mapID)
	{
		return "scene_" + GetSceneID(mapID);
	}

    /// <summary>
    /// Unlike LoadingInfo.LoadData, exceptions from malformed XML reach the caller here.
    /// </summary>
    public static List<MultiMapData> LoadData(string xmlString)
    {
        XmlSerializer serializer = new XmlSerializer(typeof(List<MultiMapData>));
        MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(xmlString));
        return serializer.Deserialize(ms) as List<MultiMapData>;
    }
}

public class StreamedSceneInfo
{
	[XmlAttribute]
	public string sceneName;
	[XmlAttribute]
	public int version;

	/// <summary>
	/// XmlSerializer needs this public parameterless constructor to create each entry.
	/// </summary>
	public StreamedSceneInfo()
	{
		sceneName = string.Empty;
		version = 0;
	}
	
	public StreamedSceneInfo(string name, int version = 0)
	{
		sceneName = name;
		this.version = version;
	}


	public static List<StreamedSceneInfo> RuntimeLoadFromXml(string xmlText)
	{
		using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(xmlText)))
		{
			XmlSerializer serializer = new XmlSerializer(typeof(List<StreamedSceneInfo>));
			return serializer.Deserialize(stream) as List<StreamedSceneInfo>;
		}
	}

	[XmlIgnore]
	public static string RunTimeFilePath
	{
		get
		{
			return "http://" + CsConst.WEB_SERVER_ROOT_URL + "/" + CsConst.PlatformPrefix + "StreamedSceneInfo.xml";
		}
	}
}
