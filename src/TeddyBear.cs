/*
 * A spawned object that removes itself after duration seconds, set by its spawner. It turns
 * kinematic once it is below height 1 with vertical speed under 0.01.
 */
using UnityEngine;

public class TeddyBear : MonoBehaviour {
	[HideInInspector]
	public float duration;
	private float timeCounter;
	private float lastY;

	void Start () {
		timeCounter = 0;
	}

	void FixedUpdate() {
		if(!rigidbody.isKinematic) {
			if(transform.position.y < 1) {
				if(Mathf.Abs(rigidbody.velocity.y) < 0.01f) {
					rigidbody.isKinematic = true;
				}
			}
		}
	}

	void Update () {
		timeCounter += Time.deltaTime;
		if(timeCounter > duration) {
			Destroy(gameObject);
		}
	}
}
