/*
 * A barrel whose Life setter picks a damage stage and plays its clip. The thresholds are MaxLife
 * times phaseLifePercentage, computed once in Awake. At zero life it plays the next clip and marks
 * itself not alive. On destruction it drops its collider and health bar, reports to TaskModule and
 * removes itself after the clip or sound.
 */
using UnityEngine;
using System.Collections;

public class DamagableBarrel : DamagableItem {
	
	public float[] phaseLifePercentage = new float[]{0.7f, 0.4f};
	public AnimationClip[] damageAnimations;
	
	protected float[] phaseLife;
	protected int stage;
	
	public override float Life {
		get {return base.Life;}
		set {
			base.Life = value;
			if(Life <= 0) {
				stage = phaseLife.Length + 1;
				animation.Play(damageAnimations[phaseLife.Length].name);
				alive = false;
				return;
			}
			// The lowest threshold is checked first. With MaxLife 100 the thresholds are 70 and
			// 40: life 30 gives stage 2 and clip 1, 50 gives stage 1 and clip 0, and 80 stops the
			// animation.
			for(int i = phaseLife.Length - 1; i >= 0; i--) {
				if(Life < phaseLife[i]) {
					stage = i + 1;
					animation.Play(damageAnimations[i].name);
					return;
				}
			}
			stage = 0;
			animation[damageAnimations[0].name].weight = 0;
			animation.Stop();
		}
	}

	protected override void Awake () {
		base.Awake();
		phaseLife = new float[phaseLifePercentage.Length];
		for(int i = 0; i < phaseLife.Length; i++) {
			phaseLife[i] = MaxLife * phaseLifePercentage[i];
		}
	}
	
	protected virtual void OnItemDestroyed(GameObject applier) {
		Destroy(collider);
		PlayDestroySound();
		if(healthBar != null)
			Destroy(healthBar.gameObject);
		TaskModule.Instance.OnDestroyObj(objId);
		StartCoroutine(WaitForDestroyObject());
	}
	
	IEnumerator WaitForDestroyObject () {
		yield return new WaitForSeconds(Mathf.Max(damageAnimations[2].length, destroySound ? destroySound.length : 0));
		Destroy(gameObject);
	}
}
