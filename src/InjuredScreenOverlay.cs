/*
 * Draws the overlay full screen while a timer counted down in Update stays positive; a new request
 * never shortens the time left.
 */
using UnityEngine;

// 受伤时屏幕泛红一段时间
public class InjuredScreenOverlay : MonoBehaviour
{
	public Texture overlay;
	private float injuredTime;

	public void InjuredForSeconds(float seconds)
	{
		injuredTime = Mathf.Max(injuredTime, seconds);
	}

	void Update()
	{
		if (injuredTime > 0)
			injuredTime -= Time.deltaTime;
	}

	void OnGUI()
	{
		if (injuredTime > 0 && overlay != null)
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), overlay);
	}
}
