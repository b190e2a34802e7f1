// Stands in for NGUI's UIPanel, UIDrawCall (its clipping enum), UIDraggablePanel and UIStretch (its style enum).
// Positions and clip ranges are kept; nothing is drawn or clipped.
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
	public enum Clipping { None, HardClip, AlphaClip, SoftClip }
}

public class UIPanel : MonoBehaviour
{
	public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;
	public Vector4 clipRange;
}

public class UIDraggablePanel : MonoBehaviour
{
	// moves the panel's content and shifts the clip window back, so the window stays put on screen
	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null)
		{
			Vector4 cr = panel.clipRange;
			cr.x -= relative.x;
			cr.y -= relative.y;
			panel.clipRange = cr;
		}
	}

	// a scroll-wheel nudge: the drag momentum is drawing only, the content stays where it is
	public void Scroll(float delta) {}
}

public class UIStretch : MonoBehaviour
{
	public enum Style { None, Both, BasedOnHeight }
}
