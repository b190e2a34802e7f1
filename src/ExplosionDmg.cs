/*
 * Damages objects touching its trigger during a short window, then removes itself. Start sets the
 * lifetime from the particle system's duration, the legacy emitter's max energy, or 3 seconds,
 * plus delayTime. DestroyTrigger keeps the collider off for delayTime, turns it on for 0.2
 * seconds, then removes it. Hits on the damage layers send a fresh BuffDmgInfo through
 * ApplyDamage: to Player-tagged objects when playerDmgInfo is set, and to Zombie-tagged objects.
 */
using UnityEngine;
using System.Collections;

public class ExplosionDmg : MonoBehaviour {
	
	public LayerMask dmgObjectLayer;
	public BuffDmgInfo dmgInfo;
	public BuffDmgInfo playerDmgInfo;
	public float expRange;
    public float delayTime;

    protected float time;
	// Use this for initialization
	protected virtual void Start () {
		if(GetComponent<ParticleSystem>())
		{
			time = GetComponent<ParticleSystem>().duration;
		}
		else if(GetComponent<ParticleEmitter>())
		{
			time = GetComponent<ParticleEmitter>().maxEnergy;
		}
		else
			time = 3;
        
        time += delayTime;
        collider.enabled = false;
        StartCoroutine(DestroyTrigger());
	}

	void Update()
	{
		time -= Time.deltaTime;
		if(time < 0)
		{
			Destroy(gameObject);
			return;
		}
	}

    protected IEnumerator DestroyTrigger()
    {
        yield return new WaitForSeconds(delayTime);
        collider.enabled = true;
        yield return new WaitForSeconds(0.2f);
        if (collider)
            Destroy(collider);
    }
	
	protected virtual void OnTriggerEnter(Collider other)
	{
		int layer = 1 << other.gameObject.layer;
		
		if((layer & dmgObjectLayer.value) > 0)
		{
			// A Player-tagged object is skipped when playerDmgInfo is null; it does not fall
			// through to the zombie branch.
			if(other.tag == "Player" && playerDmgInfo != null)
			{
				AffectCharacter(other.gameObject);
			}
			else if(other.tag == "Zombie")
			{
				AffectZombie(other.gameObject);
			}
		}
	}
	
	protected virtual void AffectZombie(GameObject zombie)
	{
		Debug.Log("[ExplosionDmg] Affect " + zombie.name);
		BuffDmgInfo dmgInfo = new BuffDmgInfo(this.dmgInfo.dmg, 1 , this.dmgInfo.applier, this.dmgInfo.dmgType, 0);
		Debug.Log("[ExplosionDmg] Set DmgInfo " + dmgInfo.applier.name);
		zombie.SendMessage ("ApplyDamage", dmgInfo,SendMessageOptions.DontRequireReceiver);
		Debug.Log("[ExplosionDmg] SendMessage");
	}
	
	protected virtual void AffectCharacter(GameObject character)
	{
		BuffDmgInfo dmgInfo = new BuffDmgInfo(this.playerDmgInfo.dmg, 1, this.playerDmgInfo.applier, this.playerDmgInfo.dmgType, 0);
		character.SendMessage ("ApplyDamage", dmgInfo,SendMessageOptions.DontRequireReceiver);
	}
}
