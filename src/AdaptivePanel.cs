/// <summary>
/// On start, scales the z and w components of the sibling UIPanel's clip range to the screen's
/// ratio against a 1024x768 layout.
/// </summary>
public class AdaptivePanel : UnityEngine.MonoBehaviour {
	
	public  bool enableStretch = false; 
	// Use this for initialization
	void Start () {
		UIPanel panel = GetComponent<UIPanel>();
		var clipRange = panel.clipRange;
		// Example: a 2048x1536 screen doubles both components.
		clipRange.z *= UnityEngine.Screen.width/1024.0f;
        clipRange.w *= UnityEngine.Screen.height/768.0f;
		
		// When enabled, also scales clip x, y and the world position.
		if (enableStretch) {
			clipRange.x *= CsGUI.XRate;
			clipRange.y *= CsGUI.YRate;
			transform.position = new UnityEngine.Vector3(transform.position.x*CsGUI.XRate, transform.position.y*CsGUI.YRate, 0);
		}	
		panel.clipRange = clipRange;
	}
}
