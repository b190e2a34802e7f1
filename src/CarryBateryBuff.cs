/*
 * Raises the carrier's baseHate by buffValue and shows the slow effect under it, and end subtracts
 * the same amount. Because it is not auto, it lasts until it is removed.
 */
using UnityEngine;

public class CarryBateryBuff : BuffBase{
	private GameObject fx;
	public CarryBateryBuff(CharacterStatus charState): base(PlayerBuff.CarryBatery, charState){
		auto = false;
	}
	public override void OnBuffBegin(){
		fx = Resources.Load("Buff/Buff_slow") as GameObject;
		fx = GameObject.Instantiate(fx) as GameObject;
		fx.transform.parent = (charState).transform;
		fx.transform.localPosition = new Vector3(0, 0.1f, 0);
		fx.transform.localRotation = Quaternion.identity;
		charState.baseHate += buffValue;
	}
	
	public override void OnBuffEnd(){
		charState.baseHate -= buffValue;
		GameObject.Destroy(fx);
	}
}
