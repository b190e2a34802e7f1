/*
 * Loops the "dance" clip back by 26.9 seconds and moves the object forward during the clip's first
 * 12 seconds.
 */
using UnityEngine;

public class ZombieDance : MonoBehaviour
{
	public float speed = 0.1f;
	
	void Update ()
	{
		if(animation["dance"].time > 26.9f)
		{
			animation["dance"].time -= 26.9f;
		}
		if(animation["dance"].time < 12)
		{
			transform.position += transform.forward * Time.deltaTime * speed;
		}
	}
}
