/*
 * Describes, per map ID, an ordered list of waves, where each wave is a list of monster IDs with
 * counts, read from nested XML elements.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;
using System.IO;

public class MonsterWaveData 
{
	[XmlAttribute]
	public int mapID;
	public List<WaveInfo> zombieWaves;
	
	
	/// <summary>
	/// Throws on malformed XML instead of returning null.
	/// </summary>
	public static List<MonsterWaveData> LoadMonsterWaveData(string xmlString)
	{
		XmlSerializer deseralizer = new XmlSerializer (typeof(List<MonsterWaveData>));
		MemoryStream memoryStream = new MemoryStream (System.Text.Encoding.UTF8.GetBytes (xmlString));
		List<MonsterWaveData> result = deseralizer.Deserialize (memoryStream) as List<MonsterWaveData>;
		return result;
	}
}

public class WaveInfo
{
	public List<WaveZombie> zombieList;
}

public class WaveZombie
{
	[XmlAttribute]
	public int zombieID;
	[XmlAttribute]
	public int num;
}
