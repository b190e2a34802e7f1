/*
 * Holds per-monster combat, reward and range stats, each read from an XML attribute of a list
 * element.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;
using System.IO;
using System.Text;

[Serializable]
public class MonsterData
{
	[XmlAttribute]
	public int MonsterID;
	[XmlAttribute]
	public int ModelID;

	[XmlAttribute]
	public string Name;
	[XmlAttribute]
	public int Type;//0: 正常 1：boss
	[XmlAttribute]
	public int LV;

	[XmlAttribute]
	public float Exp;
	[XmlAttribute]
	public int AtkType;//0: 近战 1：远程
	[XmlAttribute]
	public float AtkRange;
	[XmlAttribute]
	public float AlertRange;
	[XmlAttribute]
	public float HP;
	[XmlAttribute]
	public float Atk;
	[XmlAttribute]
	public int Def;
	[XmlAttribute]
	public int Hit;
	[XmlAttribute]
	public int Crit;
	[XmlAttribute]
	public float MSpeed;
	[XmlAttribute]
	public float ASpeed;
	[XmlAttribute]
	public float OnHitDmgPer;
	[XmlAttribute]
	public float DropOdds;//掉宝概率
	[XmlAttribute]
	public int Gold;
	[XmlAttribute]
	public int Point;

	/// <summary>
	/// No exception is caught, so malformed XML throws to the caller. Attribute names must match
	/// the field names exactly, including case.
	/// </summary>
	public static List<MonsterData> LoadMonsterData(string xmlString)
	{
		XmlSerializer deseralizer = new XmlSerializer (typeof(List<MonsterData>));
		MemoryStream memoryStream = new MemoryStream (System.Text.Encoding.UTF8.GetBytes (xmlString));
		List<MonsterData> result = deseralizer.Deserialize (memoryStream) as List<MonsterData>;
		return result;
	}
}
