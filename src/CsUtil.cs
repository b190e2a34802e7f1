/*
 * Static helpers that convert between Vector3 and WitVector3 field by field and format second
 * counts as clock text or a single-unit label. They also set GUIStyle fields, passing the font
 * size through CsGUI.CY.
 */
using UnityEngine;

/// <summary>
/// Unity Util static lib.
/// 
/// Contains many convenient utilities.
/// </summary>
public class CsUtil
{
	public static Vector3 ToVector3(WitVector3 value)
	{
		return new Vector3(value.m_fX, value.m_fY, value.m_fZ);
	}
	
	public static WitVector3 ToWitVector3(Vector3 value)
	{
		return new WitVector3(value.x, value.y, value.z);
	}
	
	public static string GetStrBySeconds(int second)
	{
		// Minutes are not wrapped into hours: 125 gives 02:05 and 3725 gives 62:05.
		int minute = second / 60;
		int sec = second % 60;
		
		return string.Format("{0:D2}:{1:D2}", minute, sec);
	}
	
	public static string GetFullStrBySeconds(int second)
	{
		// 3725 seconds gives 01:02:05. The hours field widens past two digits when needed.
		int hour = second / 3600;
		int minute = (second - hour * 3600) / 60;
		int sec = second % 60;
		
		return string.Format("{0:D2}:{1:D2}:{2:D2}", hour, minute, sec);
	}
	
	public static string GetShortStrBySeconds(int second)
	{
		int hour = second / 3600;
		int minute = (second - hour * 3600) / 60;
		int sec = second % 60;
		
		// Only the largest nonzero unit is shown, truncated. 3725 gives 1 plus the hour word from
		// the Innate scene script, and 59 gives 59 plus the second word.
		if (hour > 0)
			return hour.ToString() + StaticGameScripts.GetSceneScript("Innate").GetScript("hour");
		if (minute > 0)
			return minute.ToString() + StaticGameScripts.GetSceneScript("Innate").GetScript("minute");
		return sec.ToString() + StaticGameScripts.GetSceneScript("Innate").GetScript("second");
	}

	/// <summary>
	/// Changes and returns the same style so calls can be chained. The shorter overloads leave
	/// alignment and font style as they were.
	/// </summary>
	public static GUIStyle AdjustGUIStyle(ref GUIStyle style, int fontsize, Color color, TextAnchor align, bool bold)
	{
		style.normal.textColor = color;
		style.fontSize       = (int)CsGUI.CY(fontsize);
		style.alignment      = align;
		if (bold)
		{
			style.fontStyle      = FontStyle.Bold;
		}
		else
		{
			style.fontStyle      = FontStyle.Normal;
		}
		return style;
	}

	public static GUIStyle AdjustGUIStyle(ref GUIStyle style, int fontsize, Color color, TextAnchor align)
	{
		style.normal.textColor = color;
		style.fontSize       = (int)CsGUI.CY(fontsize);
		style.alignment      = align;
		return style;
	}
	public static GUIStyle AdjustGUIStyle(ref GUIStyle style, int fontsize, Color color)
	{
		style.normal.textColor = color;
		style.fontSize       = (int)CsGUI.CY(fontsize);
		return style;
	}	
	public static GUIStyle AdjustGUIStyle(ref GUIStyle style, int fontsize)
	{
		style.fontSize       = (int)CsGUI.CY(fontsize);
		return style;
	}
}
