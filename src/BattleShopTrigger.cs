/*
 * A one-shot trigger: the first Player to enter notifies the guide, and the trigger destroys
 * itself so it cannot fire again.
 */
using UnityEngine;

public class BattleShopTrigger : MonoBehaviour {
	void OnTriggerEnter(Collider other) {
		if(other.tag == "Player") {
			GuideManager.Instance.OnEnterGuideBattleShopTrigger();
			Destroy(gameObject);
		}
	}
}
