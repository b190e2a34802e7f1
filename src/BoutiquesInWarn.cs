/*
 * Shows a warning panel that eases toward y 310 for showTime seconds, then eases toward y 600 for
 * StopTime seconds, and after that destroys itself.
 */
using UnityEngine;
using System.Collections;

public class BoutiquesInWarn : MonoBehaviour {
	public float showTime = 3.0f;
	public float StopTime = 3.0f;

	public UILabel str_head;
	public UILabel str_bottom;

	public UILabel netWorkStr;

	private bool isGoBack;

	void Start () {
		isGoBack = true;
		this.StartCoroutine("Goback");
	}
	
	void Update () {
		if (isGoBack) {
			// Moves 8% of the remaining distance each frame, so how fast it moves depends on the
			// frame rate.
			transform.localPosition = Vector3.Lerp(transform.localPosition, new Vector3(-160, 310, -13), 0.08f);
		}
		else {
			transform.localPosition = Vector3.Lerp(transform.localPosition, new Vector3(-160, 600, -13), 0.08f);
			
		};
	}

	IEnumerator Goback() {
		yield return new WaitForSeconds(showTime);
		isGoBack = false;
		yield return new WaitForSeconds(StopTime);
		Destroy(this.gameObject);
	}
}
