/*
 * Lists scenes with their unlock costs in stars and diamonds and the maps they contain, parsed
 * from an XML list.
 */
using System.Xml.Serialization;
using System.Collections.Generic;
using System.IO;
using System.Text;

public class SceneData
{
	[XmlAttribute]
	public int sceneID;
	[XmlAttribute]
	public string sceneName;
	[XmlAttribute]
	public int unlockStar;
	[XmlAttribute]	
	public int unlockDiamond;

	public List<MapData> maps;

	public override string ToString ()
	{
		// For sceneID 3 this gives the scene name followed by " : 3" and a newline.
		return sceneName + " : " + sceneID + '\n';
	}

	/// <summary>
	/// Throws on malformed XML.
	/// </summary>
	public static List<SceneData> LoadData(string xmlString)
	{
		XmlSerializer deseralizer = new XmlSerializer (typeof(List<SceneData>));
		MemoryStream memoryStream = new MemoryStream (System.Text.Encoding.UTF8.GetBytes (xmlString));
		List<SceneData> result = deseralizer.Deserialize (memoryStream) as List<SceneData>;
		return result;
	}
}
