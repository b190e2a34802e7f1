/*
 * Fire area: at Start it adds a trigger sphere of radius range and destroys itself once its
 * particle system's duration has passed. Objects entering the sphere on a layer in dmgMask get an
 * instant hit and a burn over duration.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(ParticleSystem))]
public class FireBurn : MonoBehaviour {

	public GameObject applier;
	public float dmg;
	public float burnDmgPerSec;
	public float range;
	public LayerMask dmgMask;
	public float duration;
	
	private ParticleSystem ps;

	void Start()
	{
		SphereCollider trig = gameObject.AddComponent<SphereCollider>();
		trig.isTrigger = true;
		trig.radius = range;
		ps = GetComponent<ParticleSystem>();
		// Lifetime comes from the particle system, not the duration field, which only sets the
		// burn length.
		StartCoroutine(WaitForEndFire(ps.duration));
	}
	
	IEnumerator WaitForEndFire(float duration)
	{
		yield return new WaitForSeconds(duration);
		GameObject.Destroy(gameObject);
	}
	
	void OnTriggerEnter(Collider other)
	{
		// Turns the layer index into its bit so it can be tested against the mask.
		int layer = 1 << other.gameObject.layer;
		if((dmgMask.value & layer) > 0) {
			other.gameObject.SendMessage("ApplyDamage", new BuffDmgInfo(dmg, 2, applier, DamageType.Item, 0f));
			other.gameObject.SendMessage("ApplyDamage", new BuffDmgInfo(burnDmgPerSec, 0, applier, DamageType.Item, duration));
		}
	}
}
