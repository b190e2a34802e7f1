/*
 * Stat modifiers that skills raise and lower; the exp, cooldown and gold multipliers start at 1 so
 * they leave values unchanged.
 */
using UnityEngine;

public class BuffAttribute {
	public int hp;
	public float hpPer;
	public int atk;
	public float def;
	public float defPer;
	public float mSpeedPer;
	public float aSpeed;
	public float aSpeedPer;
	public float loaderPer;
	public float rangePer;
	public float critProb;
	public float critRate;
	public float expPer = 1;
	
	public float cdTimePer = 1;
	
	public float goldGainPer = 1;
}
