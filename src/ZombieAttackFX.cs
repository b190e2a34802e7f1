/*
 * Short-lived attack hitbox: disabling the component also turns off its collider and effect
 * objects, and enabling it turns them back on and re-arms damage. While enabled, the first trigger
 * contact with a Player- or ZombieTarget-tagged object sends it ApplyDamage once, naming the
 * hitbox's root object as the source.
 */
using UnityEngine;

public class ZombieAttackFX : MonoBehaviour 
{
	public AttackFXBillbroad attackFx;
	public GameObject particleFX;
	
	[HideInInspector]
	public float AtkDmg = 5.0f;
	
	private bool hasAppliedDmg;
	
	void Awake ()
	{
		this.enabled = false;
		collider.enabled = false;
		
		if ( attackFx )
		{
			attackFx.gameObject.SetActive( false );
			attackFx.enabled = false;		
		}
		
		if ( particleFX )
			particleFX.SetActive( false );
	}
	
	
	void OnEnable()
	{
		collider.enabled = true;
		// Reset so that each enabled period deals damage at most once.
		hasAppliedDmg = false;
		
		if ( attackFx )
		{
			attackFx.gameObject.SetActive( true );
			attackFx.enabled = true;
		}
		
		if ( particleFX )
			particleFX.SetActive( true );
	}

	void OnDisable()
	{
		collider.enabled = false;
		
		if ( attackFx )
		{
			attackFx.gameObject.SetActive( false );
			attackFx.enabled = false;		
		}
		
		if ( particleFX )
			particleFX.SetActive( false );		
	}
	
	
	void OnTriggerEnter(Collider other)
	{
		if ( !hasAppliedDmg && (other.gameObject.tag == "Player" || other.gameObject.tag == "ZombieTarget") )
		{
			other.SendMessage("ApplyDamage", new BuffDmgInfo(AtkDmg, 0, this.gameObject.transform.root.gameObject, DamageType.Other), SendMessageOptions.DontRequireReceiver);
			hasAppliedDmg = true;
		}
	}
}
