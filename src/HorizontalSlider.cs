/*
 * Draws a horizontal IMGUI slider from textures and returns the value, which callers store and
 * pass back next frame. The background stretches over the rect, an optional value bar is cropped
 * to the filled fraction, and an optional thumb sits at that fraction. A drag starts when the
 * thumb's hit area is pressed and follows horizontal mouse movement until button 0 is released.
 */
using System;

[System.Serializable]
public class HorizontalSlider
{
    public UnityEngine.Texture2D scrollbarBg;
    public UnityEngine.Texture2D valueBar;
    public UnityEngine.Texture2D thumb; // 滑块

    /// <summary>
    /// scrolling and lastX persist between Draw calls, so one instance serves one slider.
    /// </summary>
    bool scrolling;
    float lastX;

    public HorizontalSlider()
    {
        scrolling = false;

    }
    public HorizontalSlider(UnityEngine.Texture2D bg, UnityEngine.Texture2D thumb = null, UnityEngine.Texture2D value = null)
    {
        scrollbarBg = bg;
        this.thumb = thumb;
        this.valueBar = value;

        scrolling = false;

    }


    public float Draw(UnityEngine.Rect rect, float start, float end, float current)
    {
        // Without a thumb, the hit size is zero; with one, it is the thumb's unscaled texture
        // size.
        return Draw(rect, start, end, current, thumb ? new UnityEngine.Vector2(thumb.width,thumb.height) : UnityEngine.Vector2.zero);
    }

    public float Draw(UnityEngine.Rect rect, float start, float end, float current, UnityEngine.Vector2 thumbSize)
    {
        UnityEngine.GUI.DrawTexture(rect, scrollbarBg);
        // Fraction of current between start and end, clamped to 0–1 by InverseLerp.
        float lerp = UnityEngine.Mathf.InverseLerp(start, end, current);
        if (valueBar)
            UnityEngine.GUI.DrawTextureWithTexCoords(new UnityEngine.Rect(rect.x, rect.y, rect.width * lerp, rect.height),
                                                    valueBar,
                                                    new UnityEngine.Rect(0, 0, lerp, 1));
        if (thumb)
        {
            // The hit area uses thumbSize unscaled, while drawRect scales the thumb texture
            // through CsGUI; both are centred on the value position.
            float x = rect.x + rect.width * lerp - (thumbSize.x * 0.5f);
            float y = rect.y + rect.height * 0.5f - (thumbSize.y * 0.5f);
            UnityEngine.Rect drawRect = new  UnityEngine.Rect(rect.x + rect.width * lerp - CsGUI.CX(thumb.width) * 0.5f, rect.y + rect.height * 0.5f - CsGUI.CY(thumb.height) * 0.5f, CsGUI.CX(thumb.width), CsGUI.CY(thumb.height));
            UnityEngine.Rect thumbRect = new  UnityEngine.Rect(x, y, thumbSize.x, thumbSize.y);// 保证滑块处于中心位置
            UnityEngine.GUI.DrawTexture(drawRect, thumb, UnityEngine.ScaleMode.StretchToFill);
            if (UnityEngine.GUI.RepeatButton(thumbRect, string.Empty, "Label" ) && !scrolling ) { scrolling = true; lastX = UnityEngine.Input.mousePosition.x; }
            if (scrolling)
            {
                // Mouse movement converts to value through the rect width: on a 200-pixel bar from
                // 0 to 100, moving 50 pixels adds 25.
                float offset = UnityEngine.Input.mousePosition.x - lastX;
                lastX = UnityEngine.Input.mousePosition.x;
                lerp += offset / rect.width;
                lerp = UnityEngine.Mathf.Clamp01(lerp);
	            current = UnityEngine.Mathf.Lerp(start, end, lerp);
                // GetMouseButtonUp is true only in the release frame, so Draw must run that frame
                // for the drag to end.
                if (UnityEngine.Input.GetMouseButtonUp(0))
                    scrolling = false;

            }

        }

        return current;
    }
}
