/*
 * An explosion variant that gives zombies a StunBuff with buffValue 3 unless they are underground
 * or dying, then damages them. Nothing happens while player is unset.
 */
using UnityEngine;

public class RebirthAOE : ExplosionDmg {
  
	public GameObject player;
	public float dmg = 200.0f;
	private GameObject colliderObj;
	
	void Awake() {
		dmgInfo = new BuffDmgInfo(dmg, 1, player, DamageType.Other, 0);
	}
	
	/// <summary>
	/// Replaces the base Start, so the lifetime is fixed at 1.5 s and DestroyTrigger never runs.
	/// dmgInfo is rebuilt here in case player was assigned after Awake.
	/// </summary>
	protected override void Start() {
		time = 1.5f;
		dmgInfo = new BuffDmgInfo(dmg, 1, player, DamageType.Other, 0);
		
		Debug.Log("[RebirthAOE] Start Rebirth");
	}
	
	protected override void AffectZombie(GameObject zombie)
	{
		if(!player)
			return;
		
		Debug.Log("[RebirthAOE] Affect " + zombie.name);
        ZombieState zombieCurrState = zombie.GetComponent<ZombieAIStateController>().CurrentState;
        if (zombieCurrState != ZombieState.UnderGround && zombieCurrState != ZombieState.Dying 
            && zombieCurrState != ZombieState.DieBlasting) {   //如果不是死了或将死状态
			StunBuff buff = new StunBuff(zombie.GetComponent<ZombieBuffManager>());  //设置buff
			buff.buffValue = 3.0f;
			zombie.GetComponent<ZombieBuffManager>().AddBuff(buff);
		}
		
		base.AffectZombie(zombie);
	}
}
