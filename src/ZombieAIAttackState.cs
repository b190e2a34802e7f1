/*
 * Melee attack state built on the base attack state. When the base starts an attack, a coroutine
 * blends in the attack clip and switches both hit FX components on between startFXTime and
 * endFXTime. It then clears animateAtk once the clip's length has passed, so the base can attack
 * again. While enabled, DirectFaceDir runs every 0.1 s to keep the aim vector current.
 */
using UnityEngine;
using System.Collections;

public class ZombieAIAttackState : ZombieAIBaseAtkState
{
	public ZombieAttackFX fxScript;
	public ZombieAttackFX fxScriptExtra;
	public float startFXTime = 0.35f;
	public float endFXTime = 0.6f;
	
	/// <summary>
	/// Only the main FX gets the new damage; fxScriptExtra is not updated here.
	/// </summary>
	protected override void OnAtkDmgSet()
	{
		if(fxScript)
			fxScript.AtkDmg = AtkDmg;
	}
	
	protected override void Awake()
	{
		base.Awake();
		
		if(fxScript)
			fxScript.enabled = false;
		
		if(fxScriptExtra)
			fxScriptExtra.enabled = false;
	}

	protected override void OnEnable()
	{
		base.OnEnable();
				
		InvokeRepeating("DirectFaceDir", 0f, 0.1f);
	}
	
	protected override void OnDisable()
	{
		//set the fx script disable
		if(fxScript)
			fxScript.enabled = false;
		
		if(fxScriptExtra)
			fxScriptExtra.enabled = false;
		
		animation.Stop(aiController.attackAnim.name);
		
		CancelInvoke("DirectFaceDir");
		
		base.OnDisable();
	}
	
	protected override void OnStartAttack()
	{
		base.OnStartAttack();

		//apply the attack animation
		StartCoroutine(ApplyMeleeAttack());
	}
	
	IEnumerator ApplyMeleeAttack()
	{
		animation.Blend(aiController.attackAnim.name, 1f, 0.1f);
		
		float animTime = aiController.attackAnim.length;
		yield return new WaitForSeconds(startFXTime);
		
		// Each wait is followed by an enabled check, so a state left mid-swing stops touching FX
		// and animateAtk.
		if(!enabled)
			yield break;
		
		if(fxScript)
			fxScript.enabled = true;
		if(fxScriptExtra)
			fxScriptExtra.enabled = true;
		
		aiController.PlayZombieSound(aiController.attackSound);
	
		yield return new WaitForSeconds(endFXTime - startFXTime);
		
		if(!enabled)
			yield break;
		
		//turn off the attack fx collider
		if(fxScript)
			fxScript.enabled = false;
		if(fxScriptExtra)
			fxScriptExtra.enabled = false;
		
		// With the defaults 0.35 and 0.6, the waits of 0.35, 0.25 and length minus 0.6 add up to
		// the clip length.
		yield return new WaitForSeconds(animTime - endFXTime);
		
		if(!enabled)
			yield break;
		
		animateAtk = false;
	}
}
