/*
 * Rocket projectile that flies along its forward axis and explodes when its lifetime runs out or
 * when it enters a collider outside the ignored layers. OnEnable and OnDisable reset the timer and
 * the smoke trail, so one object can be reused from a bullet pool.
 */
using UnityEngine;

public class RocketBullet : Bullet {

	public ParticleEmitter smoke;
		
	// Use this for initialization
	void Start () {
		canPenetrate = false;
	}

	void OnEnable()
	{
		if (smoke != null)
		{
			smoke.emit = true;
			smoke.Emit();
		}
		
		timeCounter = lifeTime;
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		if (smoke != null)
		{
			smoke.emit = false;
			smoke.ClearParticles();
		}
	}

	// Update is called once per frame
	protected override void Update () {
		if (timeCounter <= 0)
		{
			Blast();
		}
		timeCounter -= Time.deltaTime;
		
		this.transform.position += this.transform.forward * Time.deltaTime * speed;
	}
	
	private void Blast()
	{
		// Clearing enabled first makes the blast happen only once, even if the timer and a trigger
		// both call it.
		if (enabled == false) return;
		enabled = false;
		GameObject obj = (GameObject)MonoBehaviour.Instantiate(sparkelPrefab, transform.position, Quaternion.identity);
		ExplosionDmg dmg = obj.AddComponent<ExplosionDmg>();
		dmg.dmgInfo = new BuffDmgInfo(bulletInfo.dmg, bulletInfo.effect, bulletInfo.shooter, DamageType.Weapon, 0);
		dmg.dmgObjectLayer = damageObjectLayer;
	}
	
	void OnTriggerEnter ( Collider other  ){
		if (other.gameObject.tag == "Player")	return;
		
		// Layer 9 gives mask 512. The bit is tested against both the ignore mask and the damage
		// mask, so a direct hit can explode and also deal contact damage.
		int layerMask = 1 << other.gameObject.layer;
		if ((layerMask & ignoreLayers.value) == 0)
		{
			Blast();
		}
		
		if ((layerMask & damageObjectLayer) > 0)
		{
			BuffDmgInfo dmgInfo = new BuffDmgInfo(bulletInfo.dmg, 1, bulletInfo.shooter, DamageType.Other, 0);
			other.gameObject.SendMessage("ApplyDamage", dmgInfo, SendMessageOptions.DontRequireReceiver);
		}
	}
}
