/*
 * Holds one hit's damage, buff id, type, dealing object and duration. When they are left out, the
 * type defaults to Other and the duration to 0.
 */
using UnityEngine;

public class BuffDmgInfo {
	
	public float dmg;
	public int buff;
	public DamageType dmgType;
	public GameObject applier;
	public float duration;
	public BuffDmgInfo(float dmg, int buff, GameObject applier, DamageType dmgType = DamageType.Other, float duration = 0) {
		this.dmg = dmg;
		this.dmgType = dmgType;
		this.buff = buff;
		this.applier =  applier;
		this.duration = duration;
	}
}
