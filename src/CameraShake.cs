/*
 * Shakes the camera: each late frame undoes the last random offset and, while time remains, adds a
 * new one within radius amount, so offsets never pile up.
 */
using UnityEngine;

// 摄像机震动（受击、导弹爆炸）
public class CameraShake : MonoBehaviour
{
	public float amount = 0.2f;
	private float shakeTime;
	private Vector3 offset;

	public void ShakeForSeconds(float seconds)
	{
		shakeTime = Mathf.Max(shakeTime, seconds);
	}

	void LateUpdate()
	{
		if (shakeTime <= 0 && offset == Vector3.zero)
			return;
		transform.position -= offset;
		shakeTime -= Time.deltaTime;
		offset = shakeTime > 0 ? Random.insideUnitSphere * amount : Vector3.zero;
		transform.position += offset;
	}
}
