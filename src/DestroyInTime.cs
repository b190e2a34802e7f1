/*
 * Destroys its object timeLength seconds after Start, or at once if the component or object is
 * disabled first.
 */
using UnityEngine;
using System.Collections;

public class DestroyInTime : MonoBehaviour {
	
	public float timeLength = 3.0f;
	
	// Use this for initialization
	IEnumerator Start () {
		yield return new WaitForSeconds(timeLength);
		Destroy(gameObject);
	}
	
	void OnDisable()
	{
		Destroy(gameObject);
	}
}
