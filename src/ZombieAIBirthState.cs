/*
 * Spawn state. On enable it makes the body kinematic, moves it to birthPosition, revives the enemy
 * status, starts the birth and idle animations and places an optional ground hole. It counts down
 * the birth clip length, or crossFadeLength without a clip, and switches to Idle once under 0.2 s
 * remain. On leaving it restores physics with rotation frozen, fades the birth clip out and
 * destroys the hole.
 */
using UnityEngine;

public class ZombieAIBirthState : ZombieAIState
{
	public float crossFadeLength = 0.4f;
	public GameObject groundHolePrefab;
	
	public Vector3 birthPosition;
	
	private GameObject groundHole;
	
	private float timeCounter;
	
	void Awake()
	{
		Init(ZombieState.Birthing);
	}

	void OnEnable()
	{
		SendMessage("OnStartBirthState", SendMessageOptions.DontRequireReceiver);
		
		rigidbody.isKinematic = true;
		
		if(aiController.birthAnim)
		{
			timeCounter = aiController.birthAnim.length;
			
			animation[aiController.birthAnim.name].enabled = true;
			animation[aiController.birthAnim.name].weight = 1f;
		}
		else
			timeCounter = crossFadeLength;
		
		
		transform.position = birthPosition;
		
		GetComponent<EnemyStatus>().OnAlive();
		
		animation.Play(aiController.idleAnim.name);
		
		if(groundHolePrefab)
			groundHole = Instantiate(groundHolePrefab, transform.position, Quaternion.Euler(270,0,0)) as GameObject;
	}
	
	void OnDisable()
	{
		rigidbody.isKinematic = false;
		rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
		
		if(aiController.birthAnim)
			animation.Blend(aiController.birthAnim.name, 0f, crossFadeLength);
		
		if(groundHole)
		{
			Destroy(groundHole);
			groundHole = null;
		}

		SendMessage("OnEndBirthState", SendMessageOptions.DontRequireReceiver);
	}
	
	void Update()
	{
		OnStateDecision();
	}
	
	protected override void OnStateDecision()
	{
		timeCounter -= Time.deltaTime;
		
		// Leaving 0.2 s early overlaps the exit fade with the clip's end: a 2 s clip hands off
		// after about 1.8 s.
		if(timeCounter < 0.2f)
			Controller.SetState(ZombieState.Idle);
	}
	
	private void SetBirthPos(Vector3 position)
	{
		birthPosition = position;
	}
}
