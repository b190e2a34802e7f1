/*
 * Each late frame keeps the camera distance units back from the player along its own forward axis,
 * leaving its rotation unchanged.
 */
using UnityEngine;

// 战斗摄像机跟随玩家：保持自身朝向，停在玩家后上方 distance 处
public class CameraFollow : MonoBehaviour
{
	public Transform player;
	public float distance = 14f;

	void LateUpdate()
	{
		if (player != null)
			transform.position = player.position - transform.forward * distance;
	}
}
