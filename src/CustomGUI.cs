/// <summary>
/// Scales 1024x768 layout rectangles to the screen; call GetUse first, since the ratios start at
/// zero and would collapse every rect.
/// </summary>
public class CustomGUI {
	
	public static float xRate;
	public static float yRate;
	
	public static void GetUse()
	{
		xRate = UnityEngine.Screen.width / 1024.0f;
		yRate = UnityEngine.Screen.height / 768.0f;
	}
	
	public static UnityEngine.Rect CRect(	float x, float y, float width, float height)
	{
		return new UnityEngine.Rect(x*xRate, y*yRate, width*xRate, height*yRate); 
	}
}
