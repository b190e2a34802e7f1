/*
 * Missile that flies straight along its forward axis at speed. On entering a trigger not tagged
 * Player and not on an ignored layer it explodes once, spawning an explosion with ExplosionDmg
 * carrying its layers and damage info, shaking the main camera and destroying itself.
 */
using UnityEngine;

public class Missle : MonoBehaviour
{
	public float speed;
	public ParticleEmitter smoke;
	public GameObject explosionPrefab;
	[HideInInspector]
	public LayerMask dmgLayers;
	public LayerMask ignoreLayers;
	[HideInInspector]
	public BuffDmgInfo info;
	private bool exploded;

	void Update()
	{
		transform.position += transform.forward * Time.deltaTime * speed;
	}

	void Bomb()
	{
		// The flag keeps a second trigger before destruction from spawning another explosion.
		if(exploded)
			return;
		exploded = true;
		GameObject explosion = GameObject.Instantiate(explosionPrefab, transform.position, Quaternion.identity) as GameObject;
		ExplosionDmg script = explosion.AddComponent<ExplosionDmg>();
		script.dmgObjectLayer = dmgLayers;
		script.dmgInfo = info;
		Camera.mainCamera.GetComponent<CameraShake>().ShakeForSeconds(0.5f);
		GameObject.Destroy(gameObject);
	}

	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag == "Player")
			return;

		int layer = 1 << other.gameObject.layer;
		if((layer & ignoreLayers.value) == 0) {
			Bomb();
		}
	}
}
