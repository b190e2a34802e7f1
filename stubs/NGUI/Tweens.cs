// Stands in for NGUI's UITweener and TweenPosition: once enabled, the tween moves the object's local
// position from `from` to `to` over `duration` seconds of frames, then disables itself (ready to play again).
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	float mFactor;

	protected abstract void OnUpdate(float factor);

	protected void Update()
	{
		mFactor = duration > 0f ? Mathf.Clamp01(mFactor + Time.deltaTime / duration) : 1f;
		OnUpdate(mFactor);
		if (mFactor >= 1f)
		{
			mFactor = 0f;
			enabled = false;
		}
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor)
	{
		transform.localPosition = Vector3.Lerp(from, to, factor);
	}
}
