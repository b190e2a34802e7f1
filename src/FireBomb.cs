/*
 * Thrown incendiary that tumbles while moving; on entering any trigger not tagged Player it spawns
 * the fire prefab with a configured FireBurn and destroys itself.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class FireBomb : MonoBehaviour {
	[HideInInspector]
	public float dmg;
	[HideInInspector]
	public GameObject applier;
	public LayerMask dmgMask;
	public GameObject firePrefab;
	
	public float dmgCoeff = 2.5f;
	public float range = 3f;
	public float duration = 2f;
	public float baseDmg = 20f;
	
	void FixedUpdate()
	{
		// Spin rate grows with squared speed; at 0.1 or below it stops spinning.
		float vel = rigidbody.velocity.sqrMagnitude;
		if(vel > 0.1f) {
			transform.RotateAroundLocal(transform.right, vel * Time.deltaTime);
		}
	}
	
	void OnTriggerEnter(Collider collision)
	{
		if(collision.gameObject.tag == "Player")
			return;
		
		GameObject fire = GameObject.Instantiate(firePrefab, transform.position, firePrefab.transform.rotation) as GameObject;
		FireBurn script = fire.AddComponent<FireBurn>();
		script.dmgMask = dmgMask;
		script.applier = applier;
		// Spreads dmg plus baseDmg over duration plus one; dmg 0, baseDmg 20, duration 2 gives
		// about 6.67, used for both the hit and the per-second burn.
		float dmgColPerSec = (dmg + baseDmg) / (duration + 1f);
		script.burnDmgPerSec = dmgColPerSec;
		script.dmg = dmgColPerSec;
		script.range = range;
		script.duration = duration;
		GameObject.Destroy(gameObject);
	}
}
