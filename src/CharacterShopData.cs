/*
 * Holds, per character ID, the weapon IDs sold for that character, parsed from an XML list where
 * weapons is an attribute of space-separated integers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;
using System.IO;

public class CharacterShopData
{
	[XmlAttribute]
	public int charID;
	[XmlAttribute]
	public int[] weapons;

	public static List<CharacterShopData> LoadCharacterShopData(string xmlString)
	{
		try {
			XmlSerializer deseralizer = new XmlSerializer (typeof(List<CharacterShopData>));
			MemoryStream memoryStream = new MemoryStream (System.Text.Encoding.UTF8.GetBytes (xmlString));
			List<CharacterShopData> result = deseralizer.Deserialize (memoryStream) as List<CharacterShopData>;
			return result;
		} catch (Exception e) {
			// Any parse failure is logged, and null is returned in place of a list.
			Debug.LogException (e);
		}
		return null;
	}
}
