/*
 * A pickup that spins in place, starts blinking and then removes its root object. Eating it
 * activates the defend-mode turret through an OnActive message and shows a warning text for 3.
 */
using System.Collections;
using UnityEngine;

public class BateryItem : EatableItem {
	public float hateAddOn = 1;
	public float duration = 8;
	
	private void Start () {
		StartCoroutine(Disapearing());
	}

	private void Update () {
		transform.RotateAroundLocal(Vector3.up, 1.5f * Time.deltaTime);
	}

	IEnumerator Disapearing () {
		// Blinking starts three seconds before removal. With duration 8 it starts at 5 s and the
		// root goes at 8 s.
		yield return new WaitForSeconds(duration - 3);
		StartCoroutine(Blinking());
		yield return new WaitForSeconds(3);
		if(gameObject) {
			Destroy(transform.root.gameObject);
		}
	}

	IEnumerator Blinking() {
		while(renderer) {
			renderer.enabled = !renderer.enabled;
			yield return new WaitForSeconds(0.1f);
		}
	}
	
	protected override void OnEaten (GameObject eater) {
		GameObject.Find("BattleSceneManager").GetComponent<DefendModeController>().turret.gameObject.SendMessage("OnActive");
		base.OnEaten(eater);
		string warn = StaticGameScripts.GetSceneScript("LoadingDescribe").GetScript("defendTurretWarn02");
		Camera.mainCamera.GetComponent<BattleSceneNGUI>().ShowMissionInfo(warn, 3);
	}
}
