/*
 * Loads localized text tables from a Resources XML file and looks them up by scene name. The first
 * load fixes the language: LoadScriptResource fills the static dictionary once and returns early
 * on later calls. If nothing has been loaded yet, reading the private property loads Chinese. Each
 * TextScript then answers lookups by string key or by position.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;

public static class StaticGameScripts {
    private static Dictionary<string, TextScript> allSceneScripts = null; //当前场景的语言
    private static Dictionary<string, TextScript> AllSceneScripts {
        get {
            if (allSceneScripts == null) {
                LoadScriptResource();
            }
            return allSceneScripts;
        }
    }
    /// <summary>
    /// The resource name is the language plus "Text", so English loads "EnglishText". A language
    /// outside the two cases leaves res empty, so "Text" is loaded.
    /// </summary>
    public static void LoadScriptResource(ScriptLanguage language = ScriptLanguage.Chinese) {
        if (allSceneScripts != null) return;
        string res = string.Empty;
        switch (language) {
            case ScriptLanguage.Chinese:
                res = "Chinese";
                break;
            case ScriptLanguage.English:
                res = "English";
                break;
        }
        TextAsset text = Resources.Load(res + "Text") as TextAsset;
        List<TextScript> scripts = TextScript.LoadFromXml(text.text);
        allSceneScripts = new Dictionary<string, TextScript>();
        foreach (TextScript script in scripts) {
            // Keyed by script name; a repeated name throws ArgumentException.
            allSceneScripts.Add(script.name, script);
        }
    }

    public static TextScript GetSceneScript(string sceneName)
    {
        if (AllSceneScripts.ContainsKey(sceneName))
        {
            return AllSceneScripts[sceneName];
        }
        return null;
    }
}

public class Text {
    [XmlAttribute]
    public string index;
    [XmlElement]
    public string str;
}

public class TextScript {
    [XmlAttribute]
    public string name;
    [XmlAttribute]
    public string id;
    [XmlArrayItem]
    public List<Text> texts;

    /// <summary>
    /// Logs any parsing exception and returns null instead of throwing.
    /// </summary>
    public static List<TextScript> LoadFromXml(string xmlString) {
        try {
            XmlSerializer serializer = new XmlSerializer(typeof(List<TextScript>));
            MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(xmlString));
            return serializer.Deserialize(stream) as List<TextScript>;
        }
        catch (System.Exception exception) {
            Debug.LogException(exception);
        }
        return null;
    }

    /// <summary>
    /// Returns the string of the first entry whose index equals key, or an empty string when no
    /// entry matches.
    /// </summary>
    public string GetScript(string key) {
        foreach (Text text in texts) {
            if (text.index == key) {
                return text.str;
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// Looks the entry up by position; an index outside texts throws ArgumentOutOfRangeException.
    /// </summary>
    public string GetScript(int i) {
        return texts[i].str;
    }
}
