/*
 * Follows the target's position and shows health as the bar's x scale.
 */
using UnityEngine;

// 头顶血条：跟随 followTransform，按血量比例缩放 bar
public class HealthBar : MonoBehaviour
{
	public Transform followTransform;
	public Transform bar;

	void LateUpdate()
	{
		if (followTransform != null)
			transform.position = followTransform.position;
	}

	public void SetHealth(float healthPercentage)
	{
		if (bar == null)
			return;
		Vector3 scale = bar.localScale;
		// For example, 1.3 clamps to 1 and -0.2 clamps to 0.
		scale.x = Mathf.Clamp01(healthPercentage);
		bar.localScale = scale;
	}
}
