/*
 * While exactly one finger touches, spins the Player-tagged object about its local up axis by 0.02
 * per pixel dragged sideways.
 */
using UnityEngine;

/// <summary>
/// 选英雄界面（挂在 "Camera" 上）：单指拖动时旋转展示的英雄；打开功能面板时被禁用
/// </summary>
public class RotateHero : MonoBehaviour
{
	void Update()
	{
		if (Input.touchCount != 1)
		{
			return;
		}
		GameObject hero = GameObject.FindGameObjectWithTag("Player");
		if (hero != null)
		{
			hero.transform.RotateAroundLocal(Vector3.up, -Input.touches[0].deltaPosition.x * 0.02f);
		}
	}
}
