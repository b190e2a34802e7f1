using UnityEngine;
using System.Collections;

/// <summary>
/// Freezes the character by making its rigidbody kinematic, disabling its movement motor and
/// spawning an ice model with its animation stopped; the base effect hooks are not called.
/// </summary>
public class FrozenBuff  : BuffBase
{

	private GameObject iceModel;
	
	public FrozenBuff(CharacterStatus charState) : base(PlayerBuff.Frozen, charState) {
		auto = true;
	}
	
	public override void OnBuffBegin()
	{
		charState.rigidbody.isKinematic = true;
		charState.GetComponent<PlayerMovementMoter>().IsActive = false;
		
		iceModel = GameObject.Instantiate(Resources.Load("Buff/ICE3B_B"), charState.transform.position, charState.transform.rotation) as GameObject;
		iceModel.animation.Stop();
	}
	
	public override void OnBuffEnd()
	{
		
		iceModel.animation.Play();
		// Movement comes back only if the character is still alive.
		if(charState.alive) {
			charState.rigidbody.isKinematic = false;
			charState.GetComponent<PlayerMovementMoter>().IsActive = true;
		}
		
		// The ice model stays to play its animation and is destroyed a second later by a coroutine
		// run on the character.
		charState.StartCoroutine(DestroyBuffEffect(iceModel));
	}
	
	IEnumerator DestroyBuffEffect(GameObject buff)
	{
		yield return new WaitForSeconds(1f);
		GameObject.Destroy(buff);
	}
}
