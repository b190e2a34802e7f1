/*
 * Bobs the object up and down around its start position along a sine of time. height is the
 * amplitude, and speed 1 gives roughly a two-second cycle.
 */
using UnityEngine;

public class FXFloating : MonoBehaviour {
	public float speed;
	public float height;
	
	private Transform		trans;
	private Vector3			originPos;
	
	void Start()
	{
		trans		= transform;
		originPos	= trans.position;
		trans.position = new Vector3(originPos.x, originPos.y + height * Mathf.Sin(Time.time * 3.14f * speed) ,originPos.z);
	}
	
	void Update()
	{
		trans.position = new Vector3(originPos.x, originPos.y + height * Mathf.Sin(Time.time * 3.14f * speed) ,originPos.z);
	}
}
