/*
 * A car with three looks driven by Life: below 90% of MaxLife it plays damage1, below 50% damage2
 * with fire and the broken texture, and below zero the destroy clip and texture. On destruction it
 * counts itself, offers a drop, explodes with SceneObj damage and strips this component.
 */
using UnityEngine;

public class DamagableCar : DamagableItem {
	
	public float dmg;
	public LayerMask dmgMask;

	private int stage;
	public Texture2D brokenTex;
	public Texture2D destroyTex;
	public GameObject brokenFirePrefab;
	public GameObject explosionPrefab;
	
	public override float Life {
		get {return base.Life;}
		set {
			base.Life = value;
			
			// The checks run in order in one set, so a single hit from 100 to 40 on MaxLife 100
			// passes stage 1 and ends on damage2.
			if(stage == 0 && Life < MaxLife * 0.9f) {
				stage = 1;
				animation.Play("damage1");
			}
			if(stage == 1 && Life < MaxLife * 0.5f) {
				animation.Play("damage2");
				if(brokenFirePrefab) {
					GameObject.Instantiate(brokenFirePrefab, transform.position, Quaternion.identity);
				}
				mainRender.material.mainTexture = brokenTex;
				stage = 2;
			}
			if(stage == 2 && Life < 0) {
				animation.Play("destroy");
				mainRender.material.mainTexture = destroyTex;
				mainColor = DamagedColor;
				mainRender.material.color = DamagedColor;
			}
			
		}
	}
	
	void OnItemDestroyed(GameObject applier) {
		Counter.OnDestoryObj(objId);
		SendMessage("OnDropItem", SendMessageOptions.DontRequireReceiver);
		if(explosionPrefab) {
			PlayDestroySound();
			GameObject explosion = GameObject.Instantiate(explosionPrefab, transform.position, Quaternion.identity) as GameObject;
			ExplosionDmg script = explosion.AddComponent<ExplosionDmg>();
			script.dmgObjectLayer = dmgMask;
			script.dmgInfo = new BuffDmgInfo(CsConst.CalculateZombieHealth(dmg, StaticGameData.GetMapLevel(playerInfo.currentMapID, playerInfo.currentGameMode), 0.8f), 1, applier, DamageType.SceneObj);
		}
		
		// Only this component is removed; the car's object and its destroyed look stay in the
		// scene.
		Destroy(this);
	}
}
