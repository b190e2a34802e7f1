/*
 * A burrow that tints itself and drops its health bar when Life goes below zero. On destruction it
 * spawns an ExplosionDmg on dmgLayers, with damage scaled from baseDmg by map level, then plays
 * destroyAnim.
 */
using UnityEngine;
using System.Collections;

public class DamagableBurrow : DamagableItem {
	
	public AnimationClip destroyAnim;
	public GameObject effect;
	public float explosionHeight;
	public GameObject explosionPrefab;
	public LayerMask dmgLayers;
	public float baseDmg;
	
	public override float Life {
		get {return base.Life;}
		set {
			base.Life = value;
			if(Life < 0) {
				if(mainRender) mainRender.material.color = DamagedColor;
				if(healthBar) Destroy(healthBar.gameObject);
			}
		}
	}

	private void OnItemDestroyed(GameObject applier) {
		if(effect) Destroy(effect);
		if(explosionPrefab) StartCoroutine(PlayExplosionAnimation(applier));
		PlayDestroySound();
	}
	
	IEnumerator PlayExplosionAnimation (GameObject applier) {
		GameObject explosion = GameObject.Instantiate(explosionPrefab) as GameObject;
		explosion.transform.position = transform.position + new Vector3(0, 0.2f, 0);
		ExplosionDmg script = explosion.AddComponent<ExplosionDmg>();
		script.dmgObjectLayer = dmgLayers;
		script.dmgInfo = new BuffDmgInfo(CsConst.CalculateZombieHealth(baseDmg, StaticGameData.GetMapLevel(playerInfo.currentMapID, playerInfo.currentGameMode), 0.8f), 1, applier);
		script.delayTime = 0.5f;
		// This matches the explosion's 0.5 delayTime, so destroyAnim starts as that delay ends.
		yield return new WaitForSeconds(0.5f);
		if(destroyAnim) animation.Play(destroyAnim.name);
	}
}
