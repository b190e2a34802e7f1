/*
 * Draws one achievement row in a sliding list: the frame, an overlay once finished, the icon, the
 * stars, the name and description, then either a progress bar with a count or the finish date, and
 * finally the diamond reward. The static Achievement supplies text, level and target, while the
 * player's AchieveData, which may be null, supplies state and progress. The MenuLayoutPanel owns
 * every texture and the one label style that all rows share.
 */
using UnityEngine;

public class AchieveView : ITouchSlidePanelView {
	
	Achievement staticData;
	AchieveData myData;
	
	MenuLayoutPanel upper;
	
	public AchieveView()
	{
		
	}
	
	/// <summary>
	/// my may be null, which OnDrawView treats as no progress yet: dimmed, with a 0 count.
	/// </summary>
	public AchieveView(Achievement sData, AchieveData my, MenuLayoutPanel frame)
	{
		staticData = sData;
		myData = my;
		upper = frame;
	}
	
	/// <summary>
	/// Width and Height give the row size already scaled by CsGUI, for the panel that lays rows
	/// out.
	/// </summary>
	public float Width {
		get {
			return CsGUI.CX(708);
		}
	}
	
	public float Height {
		get {
			return CsGUI.CY(158);
		}
	}
	
	public void OnDrawView(float startX, float inormalY, bool buttonActive = true)
	{
		bool savedState = GUI.enabled;
		// inormalY arrives scaled the same way as Height, so dividing by CsGUI.YRate puts it back
		// in the units of the literal offsets passed to CRect.
		float inormalOnlyY = inormalY / CsGUI.YRate;
		
		// Rows with no data or an unfinished task are drawn with GUI disabled (dimmed); savedState
		// is restored at the end so later GUI code is not left disabled.
		if (myData == null || myData.State == TaskState.Unfinished)
		{
			GUI.enabled = false;
		}
		
		GUI.DrawTexture(CsGUI.CRect(startX, inormalOnlyY, 708, 158, UIRelative.AllRelative), upper.texSingleAchieve);
		
		if (myData != null && myData.State == TaskState.Finished)
		{
			GUI.DrawTexture(CsGUI.CRect(startX + 4, inormalOnlyY - 2, 700, 148, UIRelative.AllRelative), upper.texSingleAchieveOverlay);
		}
		
		GUI.DrawTexture(CsGUI.CRect(startX + 48, inormalOnlyY + 26, 82, 84, UIRelative.AllRelative), upper.GetAchieveIcon(staticData.Image));
		
		// Levels 2, 3 and 4 draw one, two and three stars centred under the icon; any other level
		// draws none.
		int _starCount = staticData.Level;
		if (_starCount == 2)
		{
			GUI.DrawTexture(CsGUI.CRect(startX + 58, inormalOnlyY + 96, 51, 52, UIRelative.AllRelative), upper.texStar);
		} 
		else if (_starCount == 3)
		{
			GUI.DrawTexture(CsGUI.CRect(startX + 32, inormalOnlyY + 96, 51, 52, UIRelative.AllRelative), upper.texStar);
			GUI.DrawTexture(CsGUI.CRect(startX + 83, inormalOnlyY + 96, 51, 52, UIRelative.AllRelative), upper.texStar);
		} 
		else if (_starCount == 4)
		{
			GUI.DrawTexture(CsGUI.CRect(startX + 7, inormalOnlyY + 96, 51, 52, UIRelative.AllRelative), upper.texStar);
			GUI.DrawTexture(CsGUI.CRect(startX + 58, inormalOnlyY + 96, 51, 52, UIRelative.AllRelative), upper.texStar);
			GUI.DrawTexture(CsGUI.CRect(startX + 109, inormalOnlyY + 96, 51, 52, UIRelative.AllRelative), upper.texStar);
		}
		
		// achieveStyle is shared by every row and keeps its last size, color and alignment, so it
		// is reset before each label.
		CsUtil.AdjustGUIStyle(ref upper.achieveStyle, 30, Color.white, TextAnchor.UpperLeft);
		GUI.Label(CsGUI.CRect(startX + 174, inormalOnlyY + 6, 335, 42, UIRelative.AllRelative), staticData.Name, upper.achieveStyle);
		
		CsUtil.AdjustGUIStyle(ref upper.achieveStyle, 25, Color.white, TextAnchor.UpperLeft);
		GUI.Label(CsGUI.CRect(startX + 174, inormalOnlyY + 42, 335, 35, UIRelative.AllRelative), staticData.Des, upper.achieveStyle);
		
		if (myData == null)
		{
			GUI.DrawTexture(CsGUI.CRect(startX + 170, inormalOnlyY + 103, 325, 28, UIRelative.AllRelative), upper.texProcessBar1);
			CsUtil.AdjustGUIStyle(ref upper.achieveStyle, 25, Color.white, TextAnchor.MiddleCenter);
			GUI.Label(CsGUI.CRect(startX + 170, inormalOnlyY + 103, 325, 28, UIRelative.AllRelative), "0/" + staticData.Value2, upper.achieveStyle);
		} else if (myData.State == TaskState.Unfinished)
		{
			
			int _currentValue = myData.Arg;
			// For the time type, integer division truncates, so an Arg of 5400 shows as 1.
			if (staticData.MainType == 6 && staticData.Type == 1)	// 时间，转换为小时
			{
				_currentValue = myData.Arg / 3600;
			}
			// Example: Arg 50 toward a Value2 of 200 gives 0.25, so the fill is 78.75 units wide
			// out of 315.
			float _progressRate = (float)_currentValue / (float)staticData.Value2;
			float _width = _progressRate * 315;
			// The fill is drawn before the frame so the frame sits on top of it, and the count
			// label comes last over both.
			GUI.DrawTexture(CsGUI.CRect(startX + 175, inormalOnlyY + 108, _width, 18, UIRelative.AllRelative), upper.texProcessBar2);
			GUI.DrawTexture(CsGUI.CRect(startX + 170, inormalOnlyY + 103, 325, 28, UIRelative.AllRelative), upper.texProcessBar1);
			CsUtil.AdjustGUIStyle(ref upper.achieveStyle, 25, Color.white, TextAnchor.MiddleCenter);
			GUI.Label(CsGUI.CRect(startX + 170, inormalOnlyY + 103, 325, 28, UIRelative.AllRelative), _currentValue + "/" + staticData.Value2, upper.achieveStyle);
		} else if (myData.State == TaskState.Finished)
		{
			CsUtil.AdjustGUIStyle(ref upper.achieveStyle, 25, Color.green, TextAnchor.UpperLeft);
			// FinishTime is parsed as a date string and shown in green as year-month-day.
			GUI.Label(CsGUI.CRect(startX + 237, inormalOnlyY + 107, 200, 30, UIRelative.AllRelative), System.DateTime.Parse(myData.FinishTime).ToString("yyyy-MM-dd"), upper.achieveStyle);
		}
		
		GUI.DrawTexture(CsGUI.CRect(startX + 520, inormalOnlyY + 43, 61, 59, UIRelative.AllRelative), upper.diamondIcon);
		CsUtil.AdjustGUIStyle(ref upper.achieveStyle, 45, Color.white, TextAnchor.MiddleLeft);
		GUI.Label(CsGUI.CRect(startX + 590, inormalOnlyY + 33, 200, 79, UIRelative.AllRelative), "x" + staticData.GainMoney, upper.achieveStyle);
		
		GUI.enabled = savedState;
	}
}
