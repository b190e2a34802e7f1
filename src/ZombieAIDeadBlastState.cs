/*
 * Death by explosion. On enable it turns off physics, collision, movement and animation, spawns
 * the explosion effect and hides every skinned mesh. It then triggers the controller's death drop
 * and sinks the body 2 units out of sight. It moves to UnderGround when the explosion's animation
 * stops or after 1.567 s, and destroys the effect on exit.
 */
using UnityEngine;

public class ZombieAIDeadBlastState : ZombieAIState
{
	public GameObject explosionPrefab;
	
	private GameObject explosion;
	
	private float timeStamp;
	
	void Awake()
	{
		Init(ZombieState.DieBlasting);
	}
	
	void OnEnable()
	{
		timeStamp = Time.time;
		rigidbody.isKinematic = true;
		
		collider.enabled = false;
		
		aiController.motionController.enabled = false;
		aiController.motionController.WalkSpeed = 0f;
		
		animation.Stop();
		
		// The effect gets a random yaw so repeated blasts look different.
		explosion = Instantiate(explosionPrefab, transform.position + new Vector3(0, 0.2f, 0), Quaternion.Euler(-90, Random.Range(0, 360), 0)) as GameObject;
		
		//disappear
		foreach(SkinnedMeshRenderer smr in GetComponentsInChildren<SkinnedMeshRenderer>())
		{
			smr.enabled = false;
		}
		
		Controller.OnDeadDrop();
		
		transform.position += new Vector3(0, -2f, 0);
	}
	
	void OnDisable()
	{
		Destroy(explosion);
	}
	
	void Update()
	{
		OnStateDecision();
	}
	
	protected override void OnStateDecision()
	{
		if(!explosion.animation.isPlaying || Time.time - timeStamp > 1.567f)
		{
			Controller.SetState(ZombieState.UnderGround);
		}
	}
}
