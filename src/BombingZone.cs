/*
 * Rains missiles on random points of a square area for a fixed time, then destroys itself. Start
 * fixes one rotation from the main camera and starts a coroutine that fires one missile every
 * frequency seconds while Update counts the remaining time down. Each missile gets this zone's
 * damage layers and a damage info built from dmgPerMissle and setter.
 */
using UnityEngine;
using System.Collections;

public class BombingZone : MonoBehaviour
{
	public GameObject MisslePrefab;
	public LayerMask dmgLayers;
	[HideInInspector]
	public GameObject setter;
	public float dmgPerMissle = 100f;
	public float frequency = 0.1f;
	public float duration = 3f;
	public float areaSize;

	private float timeCount;
	Quaternion q;

	void Start()
	{
		timeCount = duration;
		// Camera-space direction (0.5, -1, 1), so every missile from this zone shares one downward
		// slant relative to the view.
		Vector3 dir = Camera.mainCamera.transform.TransformDirection(new Vector3(0.5f, -1f, 1f));
		q = Quaternion.LookRotation(dir);
		StartCoroutine(RandomFireMissle());
	}

	void Update()
	{
		timeCount -= Time.deltaTime;
	}

	IEnumerator RandomFireMissle()
	{
		// The time left is checked before each spawn, so with duration 3 and frequency 0.1 about
		// 30 missiles are fired, the first at once.
		while(timeCount > 0f) {
			GameObject missle = GameObject.Instantiate(MisslePrefab, RandomPosition(), q) as GameObject;
			Missle script = missle.GetComponent<Missle>();
			script.dmgLayers = dmgLayers;
			script.info = new BuffDmgInfo(dmgPerMissle, 1, setter, DamageType.Other, 0f);
			yield return new WaitForSeconds(frequency);
		}
		GameObject.Destroy(gameObject);
	}

	/// <summary>
	/// Picks x and z uniformly within areaSize of the zone's centre at the zone's height; areaSize
	/// 5 at x 10 gives x in 5..15.
	/// </summary>
	Vector3 RandomPosition()
	{
		return new Vector3(Random.Range(transform.position.x - areaSize, transform.position.x + areaSize),
		                   transform.position.y,
		                   Random.Range(transform.position.z - areaSize, transform.position.z + areaSize));
	}
}
