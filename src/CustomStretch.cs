/// <summary>
/// On start, adapts a transform to the screen relative to a 1024x768 layout. With a clipping
/// UIPanel, it scales the local position and the clip range, then returns. When the vertical ratio
/// is above 1.5, it instead zeroes x and multiplies y by 1.6. For four listed resolutions, it keeps
/// the clip height and scales the width by the ratio of the two rates. Without such a panel, it
/// sets local scale from the aspect ratio according to style.
/// </summary>
public class CustomStretch : UnityEngine.MonoBehaviour {
    public UIStretch.Style style = UIStretch.Style.Both;

    // Use this for initialization
    void Start()
    {
        UIPanel panel = GetComponent<UIPanel>();
        // 存在UIPanel 的记得将UIPanel Clipping 属性设置为Soft Clip
        if (panel && panel.clipping != UIDrawCall.Clipping.None)
        {
            UnityEngine.Vector3 pos = transform.localPosition;
            if (CsGUI.YRate > 1.5f)
            {
                transform.localPosition = new UnityEngine.Vector3(0,pos.y*1.6f,0);
                
            }
            else
            {
                transform.localPosition = new UnityEngine.Vector3(
                pos.x * CsGUI.XRate,
                pos.y * CsGUI.YRate,
                pos.z);
            }
			// Example: at 800x480, XRate is 0.78 and YRate is 0.625, so clip width is scaled by
			// 1.25 and height kept.
			if ((UnityEngine.Screen.width == 800 && UnityEngine.Screen.height == 480)
				|| (UnityEngine.Screen.width == 960 && UnityEngine.Screen.height == 540)
				|| (UnityEngine.Screen.width == 854 && UnityEngine.Screen.height == 480) //ZTE U880 eBook
				|| (UnityEngine.Screen.width == 1920 && UnityEngine.Screen.height == 1080)) {
				panel.clipRange = new UnityEngine.Vector4(
	                panel.clipRange.x * CsGUI.XRate,
	                panel.clipRange.y * CsGUI.YRate,
	                panel.clipRange.z * CsGUI.XRate/CsGUI.YRate,
	                panel.clipRange.w);
			}else{
	            panel.clipRange = new UnityEngine.Vector4(
	                panel.clipRange.x * CsGUI.XRate,
	                panel.clipRange.y * CsGUI.YRate,
	                panel.clipRange.z * CsGUI.XRate,
	                panel.clipRange.w * CsGUI.YRate);
			}
			
            return;
        }
        // xRate is fixed at 1, so Both gives an x scale of width·0.75/height: 1 on a 4:3 screen,
        // about 1.33 on 16:9.
        float xRate = 1.0f;
        switch (style)
        {
            case UIStretch.Style.Both:
                transform.localScale = new UnityEngine.Vector3(UnityEngine.Screen.width * 0.75f * xRate / UnityEngine.Screen.height, xRate, 1);
                break;
            case UIStretch.Style.BasedOnHeight:
                transform.localScale *= xRate;
                break;
        }
    }


    /// <summary>
    /// Each call widens the clip by 5 units; SetClipHeight does the same for height.
    /// </summary>
    void SetClipWidth()
    {
        UIPanel panel = GetComponent<UIPanel>();
        UnityEngine.Vector4 clipRange = panel.clipRange;
        clipRange.z += 5;
        panel.clipRange = clipRange;
    }

    void SetClipHeight()
    {
        UIPanel panel = GetComponent<UIPanel>();
        UnityEngine.Vector4 clipRange = panel.clipRange;
        clipRange.w += 5;
        panel.clipRange = clipRange;
    }
}
