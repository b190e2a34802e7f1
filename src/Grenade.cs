/*
 * Timed grenade that spins while moving and, after time seconds, spawns an explosion at its
 * position with an ExplosionDmg dealing dmg plus baseDmg, then destroys itself.
 */
using UnityEngine;
using System.Collections;

public class Grenade : MonoBehaviour {
	[HideInInspector]
	public float dmg;
	[HideInInspector]
	public GameObject applier;
	public LayerMask dmgMask;
	public GameObject explosionPrefab;
	public float dmgCoeff = 0.9f;
	public float baseDmg = 20f;
	public float time;

	void Start () {
		StartCoroutine(Bomb());
	}
	
	void FixedUpdate()
	{
		float vel = rigidbody.velocity.sqrMagnitude;
		if(vel > 0.1f) {
			// Spin rate is half the squared speed; at 0.1 or below it stops spinning.
			transform.RotateAroundLocal(transform.up, vel * 0.5f * Time.deltaTime);
		}
	}
	
	IEnumerator Bomb()
	{
		yield return new WaitForSeconds(time);
		GameObject explosion = GameObject.Instantiate(explosionPrefab) as GameObject;
		explosion.transform.position = transform.position;
		ExplosionDmg script = explosion.AddComponent<ExplosionDmg>();
		script.dmgObjectLayer = dmgMask;
		script.dmgInfo = new BuffDmgInfo(dmg + baseDmg, 1, applier, DamageType.Item, 0f);
		GameObject.Destroy(gameObject);
	}
}
