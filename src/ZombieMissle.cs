/*
 * Update moves the missile and counts down its life, and OnTriggerEnter handles its single hit;
 * either path destroys the object.
 */
using UnityEngine;

// 僵尸发射的导弹：直线飞行，碰到非僵尸的物体就爆炸，击中玩家或僵尸目标（建筑）时造成 dmg 伤害
public class ZombieMissle : MonoBehaviour
{
	public float speed = 10f;
	public float lifeTime = 5f;
	public GameObject explosionPrefab;
	[HideInInspector]
	public GameObject target;
	[HideInInspector]
	public GameObject applier;
	[HideInInspector]
	public float dmg;
	private bool exploded;

	void Update()
	{
		transform.position += transform.forward * Time.deltaTime * speed;
		lifeTime -= Time.deltaTime;
		if (lifeTime < 0)
			Destroy(gameObject);
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "Zombie" || exploded)
			return;
		// The flag is set before anything else, so further contacts that arrive before the
		// deferred Destroy takes effect do nothing.
		exploded = true;
		if (other.gameObject.tag == "Player" || other.gameObject.tag == "ZombieTarget")
			other.gameObject.SendMessage("ApplyDamage", new BuffDmgInfo(dmg, 0, applier, DamageType.Other), SendMessageOptions.DontRequireReceiver);
		if (explosionPrefab != null)
			Instantiate(explosionPrefab, transform.position, Quaternion.identity);
		Destroy(gameObject);
	}
}
