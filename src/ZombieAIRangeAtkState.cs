/*
 * Ranged attack state. On enable it freezes the body and runs PredictFaceDir every 0.1 s. Each
 * attack crossfades the attack clip, fires a bullet from shootPoint after startAtkTime, and clears
 * animateAtk when the clip's length is up. A single bullet object is kept: after it is first
 * created, later shots move it back to shootPoint and re-enable it.
 */
using UnityEngine;
using System.Collections;

public class ZombieAIRangeAtkState : ZombieAIBaseAtkState
{
	public GameObject bulletPrefab;
	public Transform shootPoint;
	
	public int dmgEffect;//0 = direct damage, 1 = explosion
	public float startAtkTime;
	
	private GameObject bulletInstance;
	
	protected override void OnEnable()
	{
		base.OnEnable();
		
		rigidbody.isKinematic = true;
		
		InvokeRepeating("PredictFaceDir", 0f, 0.1f);
	}
	
	protected override void OnDisable()
	{
		rigidbody.isKinematic = false;
		animation.Blend(aiController.attackAnim.name, 0f);
		CancelInvoke("PredictFaceDir");
		
		base.OnDisable();
	}
	
	protected override void OnStartAttack()
	{
		base.OnStartAttack();
		
		StartCoroutine(Shoot());
	}
	
	IEnumerator Shoot()
	{
		animation.CrossFade(aiController.attackAnim.name, 0.1f);
		
		yield return new WaitForSeconds(startAtkTime);
		
		//throw an ammo here
		if(!bulletInstance)
		{
			bulletInstance = Instantiate(bulletPrefab, shootPoint.position, shootPoint.rotation) as GameObject;
		}
		else
		{
			bulletInstance.transform.position = shootPoint.position;
			bulletInstance.transform.rotation = shootPoint.rotation;
			bulletInstance.SetActive(true);
			bulletInstance.GetComponent<Bullet>().enabled = true;
		}
		
		// The bullet's info is refilled on every shot, so the reused object carries the current
		// direction, damage and shooter.
		BulletInfo info = bulletInstance.GetComponent<Bullet>().bulletInfo;
		info.direction = shootPoint.forward;
		info.dmg = atkDmg;
		info.effect = dmgEffect;
		info.shooter = gameObject;
		
		aiController.PlayZombieSound(aiController.attackSound);
		
		// The two waits add up to the attack clip length.
		yield return new WaitForSeconds(aiController.attackAnim.length - startAtkTime);
		
		animateAtk = false;
	}

}
