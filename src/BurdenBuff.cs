/*
 * Slows a carrier: begin lowers mSpeedPer by buffValue and attaches the slow effect, and end adds
 * the same amount back. buffValue must not change in between. Because it is not auto, the manager
 * never counts its duration down.
 */
using UnityEngine;

public class BurdenBuff : BuffBase{
	private GameObject fx;

	public BurdenBuff(CharacterStatus charState): base(PlayerBuff.CarryBurden, charState){
		auto = false;
	}

	public override void OnBuffBegin(){
		fx = Resources.Load("Buff/Buff_slow") as GameObject;

		fx = GameObject.Instantiate(fx) as GameObject;
		fx.transform.parent = (charState).transform;
		fx.transform.localPosition = new Vector3(0, 0.1f, 0);
		fx.transform.localRotation = Quaternion.identity;
		charState.buffAttribute.mSpeedPer -= buffValue;
	}

	public override void OnBuffEnd(){
		charState.buffAttribute.mSpeedPer += buffValue;
		GameObject.Destroy(fx);
	}

}
