/*
 * Self-destruct death, registered under the same Dying state as the normal death. On enable it
 * zeroes health and reads attack damage, then disables physics and movement. It spawns the blast,
 * hides the meshes and creates an explosion effect 1.5 units up carrying an ExplosionDmg with that
 * damage and dmgLayer. The body then drops 2 units. The state goes to UnderGround when the blast
 * animation ends or after 1.567 s, and the blast is destroyed on exit.
 */
using UnityEngine;

public class ZombieAIDeadSuicideState : ZombieAIState
{
	public GameObject explosionPrefab;
	public GameObject explosionEffect;
	public LayerMask dmgLayer;
	
	private GameObject blast;
	
	private float atkDmg;
	
	private float timeStamp;
	
	void Awake()
	{
		Init(ZombieState.Dying);
	}

	void OnEnable()
	{
		timeStamp = Time.time;

		EnemyStatus eStatus = GetComponent<EnemyStatus>();
		// Health is forced to zero because this death can start from a suicide attack, not only
		// from damage.
		eStatus.currentHealth = 0f;
		atkDmg = eStatus.data.Atk;
		
		rigidbody.isKinematic = true;
		
		collider.enabled = false;
		
		aiController.motionController.enabled = false;
		aiController.motionController.WalkSpeed = 0f;
		
		animation.Stop();
		
		blast = Instantiate(explosionPrefab, transform.position + new Vector3(0, 0.2f, 0), Quaternion.Euler(-90, Random.Range(0, 360), 0)) as GameObject;
		
		//disappear
		foreach(SkinnedMeshRenderer smr in GetComponentsInChildren<SkinnedMeshRenderer>())
		{
			smr.enabled = false;
		}
		
		//apply damage, properties took from ai status currently
		GameObject ee = Instantiate(explosionEffect) as GameObject;
		ee.transform.position = transform.position + new Vector3(0, 1.5f, 0);
		ExplosionDmg script = ee.AddComponent<ExplosionDmg>();
		script.dmgInfo = new BuffDmgInfo(atkDmg, 1, gameObject, DamageType.Other);
		script.dmgObjectLayer = dmgLayer;
		
		Controller.OnDeadDrop();
		
		transform.position += new Vector3(0, -2.0f, 0);
	}
	
	void OnDisable()
	{
		Destroy(blast);
	}
	
	void Update()
	{
		OnStateDecision();
	}
	
	protected override void OnStateDecision()
	{
		if(!blast.animation.isPlaying || Time.time - timeStamp > 1.567f)
		{
			Controller.SetState(ZombieState.UnderGround);
		}
	}
}
