/*
 * Starts the ParticleSystem on this object whenever TimeControlToInstructor on its parent calls
 * PlaySpecial.
 */
using UnityEngine;

public class TimeIntervalForInstructor : MonoBehaviour {
	
	BattleSceneManager sceneManager;

	public void PlaySpecial() {
		GetComponent<ParticleSystem>().Play();
	}
	
}
