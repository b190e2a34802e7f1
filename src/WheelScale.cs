/*
 * At start, resets scale to one, rescales position by that factor and pins z at 1.
 */
using UnityEngine;

public class WheelScale : MonoBehaviour {

	// Use this for initialization
	void Start () {
		float num = 1.0f;
		transform.localScale = new Vector3(num,num,1);
		transform.localPosition = new Vector3(transform.localPosition.x * num,transform.localPosition.y * num, 1);
	}
}
