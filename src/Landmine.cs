/*
 * Mine that arms after startDelay seconds. When a Zombie-tagged collider enters, it hides its
 * renderer and particles, spawns the optional explosion, deals maxDmg to every Zombie-tagged
 * object within radius and destroys itself.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Collider))]
public class Landmine : MonoBehaviour
{
	public float startDelay = 1f;
	public GameObject explosionPrefab;
	[HideInInspector]
	public GameObject setter;
	[HideInInspector]
	public float radius;
	[HideInInspector]
	public int maxDmg;

	void Start()
	{
		// The collider starts disabled so the mine cannot trigger until WaitForStart enables it.
		GetComponent<Collider>().enabled = false;
		StartCoroutine(WaitForStart());
	}
	
	void Update()
	{
	}
	
	IEnumerator WaitForStart()
	{
		yield return new WaitForSeconds(startDelay);
		GetComponent<Collider>().enabled = true;
	}
	
	void OnTriggerEnter(Collider obj)
	{
		if(obj.tag == "Zombie") {
			GetComponentInChildren<Renderer>().enabled = false;
			GetComponentInChildren<ParticleSystem>().Stop();
			collider.enabled = false;
			if(explosionPrefab)
				Instantiate(explosionPrefab, transform.position, transform.rotation);
			
			GameObject[] zombies = GameObject.FindGameObjectsWithTag("Zombie");
			// Compares squared distances; radius 3 gives 9, so a zombie 2.9 away is hit and one
			// exactly 3 away is not.
			float r2 = radius * radius;
			foreach(GameObject zombie in zombies) {
				float dist = (zombie.transform.position - transform.position).sqrMagnitude;
				if(dist < r2) {
					zombie.SendMessage("ApplyDamage", new BuffDmgInfo(maxDmg, 1, setter, DamageType.Skill, 0));
				}
			}
			GameObject.Destroy(gameObject);
		}
	}
}
