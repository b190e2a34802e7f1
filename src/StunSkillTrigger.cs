/*
 * Stuns zombies that enter the box trigger: their idle time is set to 3 before they are switched
 * to Idle.
 */
using UnityEngine;

[RequireComponent (typeof (BoxCollider))]
public class StunSkillTrigger : MonoBehaviour {
	
	void OnTriggerEnter(Collider other) {
		if(other.tag == "Zombie") {
			other.GetComponent<ZombieAIIdleState>().idleTime = 3;
			other.GetComponent<EnemyController>().SetState(ZombieState.Idle);
		}
	}
}
