/*
 * A smoke zone that lives for duration seconds. Zombies that enter get a SlowdownBuff of speedPer,
 * and it is removed when they leave.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class RedSmokeTrigger : MonoBehaviour {
	public float speedPer;
	public float duration;
	public float range;
	
	private List<GameObject> inSmokeZombies;
	
	IEnumerator Start () {
		inSmokeZombies = new List<GameObject>();
		yield return new WaitForSeconds(duration);
		Destroy(gameObject);
	}
	
	void OnDestroy() {
		// Clears the slowdown from zombies still inside, so it does not outlast the smoke.
		foreach(GameObject zombie in inSmokeZombies) {
			zombie.GetComponent<ZombieBuffManager>().RemoveBuff(ZombieBuff.Slowdown);
		}
	}
	
	void OnTriggerEnter(Collider collider) {
		if(collider.tag == "Zombie") {
			inSmokeZombies.Add(collider.gameObject);
			ZombieBuffManager buffManager = collider.gameObject.GetComponent<ZombieBuffManager>();
			SlowdownBuff slowBuff = new SlowdownBuff(buffManager);
			slowBuff.buffValue = speedPer;
			buffManager.AddBuff(slowBuff);
		}
	}
	
	void OnTriggerExit(Collider collider) {
		if(collider.tag == "Zombie") {
			inSmokeZombies.Remove(collider.gameObject);
			collider.gameObject.GetComponent<ZombieBuffManager>().RemoveBuff(ZombieBuff.Slowdown);
		}
	}
}
