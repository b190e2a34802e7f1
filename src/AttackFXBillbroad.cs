/*
 * Every frame, after Update movement, turns the effect to face the main camera.
 */
using UnityEngine;

// 攻击特效面片：始终朝向摄像机
public class AttackFXBillbroad : MonoBehaviour
{
	void LateUpdate()
	{
		transform.LookAt(Camera.mainCamera.transform);
	}
}
