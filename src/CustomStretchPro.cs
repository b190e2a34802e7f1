/*
 * Scales the object once at Start according to the chosen UIStretch style; with zoomValue at 1,
 * BasedOnHeight leaves the scale unchanged.
 */
using UnityEngine;

public class CustomStretchPro : MonoBehaviour {
	
	public UIStretch.Style style = UIStretch.Style.Both;
	
	private void Start () {
		float zoomValue = 1;
			switch (style) {
			case UIStretch.Style.Both:
				// On a 1920x1080 screen the x scale is 1920*0.75/1080 ≈ 1.33, and y stays 1.
				transform.localScale = new Vector3(Screen.width * 0.75f * zoomValue / Screen.height, zoomValue, 1);
				break;
			
			case UIStretch.Style.BasedOnHeight:
				transform.localScale *= zoomValue;
				break;
			}
	}

}
