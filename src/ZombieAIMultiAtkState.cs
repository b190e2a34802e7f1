/*
 * Attack state with two moves, chosen per attack by distance. Within meleeAtkRange it plays
 * attack_01 and enables the melee hit FX for 0.3 s. Otherwise it plays attack_02 and, after 0.18
 * s, spawns a missile given the target, owner and damage. The body stays kinematic while
 * attacking, and PredictFaceDir runs every 0.1 s so the missile aims at the led position.
 */
using UnityEngine;
using System.Collections;

public class ZombieAIMultiAtkState : ZombieAIBaseAtkState
{
	public Transform misslePoint;
	public GameObject misslePrefab;
	
	
	public ZombieAttackFX meleeAtkScript;
	public float meleeAtkRange = 2.3f;
	public float meleeAtkDmgPer = 1.5f;
	
	protected override void Awake()
	{
		base.Awake();
		
		//disable the melee attack script
		meleeAtkScript.enabled = false;
	}
	
	protected override void OnEnable()
	{
		// Putting attack_02 on attack_01's layer lets each CrossFade replace the other move.
		animation["attack_02"].layer = animation["attack_01"].layer;
		rigidbody.isKinematic = true;
		
		// Melee damage is atkDmg scaled by meleeAtkDmgPer, 1.5 times by default.
		meleeAtkScript.AtkDmg = atkDmg * meleeAtkDmgPer;
		
		InvokeRepeating("PredictFaceDir", 0f, 0.1f);
		
		base.OnEnable();
	}
	
	protected override void OnDisable()
	{
		base.OnDisable();
		
		rigidbody.isKinematic = false;
		//set the fx script disable
		meleeAtkScript.enabled = false;
		
		animation.Blend(aiController.attackAnim.name, 0f);
		
		CancelInvoke("PredictFaceDir");
	}
	
	protected override void OnStartAttack()
	{
		base.OnStartAttack();
		// With the default 2.3, a target at 2 units gets the melee attack and one at 3 gets a
		// missile.
		if(Controller.Target.Distance <= meleeAtkRange)
			//if close use melee attack
			StartCoroutine(Attack());
		else
			//if far, shoot the missle
			StartCoroutine(FireMissle());
	}
	
	IEnumerator FireMissle()
	{
		animation.CrossFade("attack_02", 0.1f);
		
		yield return new WaitForSeconds(0.18f);
		
		//don't adjust direction if fired
		if(!enabled || Controller.Target == null)
			yield break;
		
		//instantiate a missle
		GameObject missle = Instantiate(misslePrefab, misslePoint.position, Quaternion.LookRotation(toTargetDir)) as GameObject;
		ZombieMissle script = missle.GetComponent<ZombieMissle>();
		script.target = Controller.Target.targetTransform.gameObject;
		script.applier = gameObject;
		script.dmg = atkDmg;
		
		// The missile move clears animateAtk 0.88 s after starting; the melee move clears it after
		// 0.89 s.
		yield return new WaitForSeconds(0.7f);
		
		animateAtk = false;
	}
	
	IEnumerator Attack()
	{
		animation.CrossFade("attack_01", 0.1f);
		
		yield return new WaitForSeconds(0.2f);
		
		if(!enabled)
			yield break;
		
		meleeAtkScript.enabled = true;
		
		yield return new WaitForSeconds(0.3f);
		
		meleeAtkScript.enabled = false;
		
		yield return new WaitForSeconds(0.39f);
		
		animateAtk = false;
	}
}
