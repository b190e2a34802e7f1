/*
 * Serializable placement for a weapon type; SetTransform copies the stored local position and
 * rotation onto a gun and applies a uniform scale.
 */
using UnityEngine;

[System.Serializable]
public class WeaponHangPointInfo {
	public string weaponType;
	public WeaponHangType hangType;
	public float scale = 1;
	public Vector3 localPosition = Vector3.zero;
	public Vector3 localEulerAngles = Vector3.zero;
	
	public void SetTransform(Transform gunTrans)
	{
		gunTrans.localPosition = localPosition;
		gunTrans.localEulerAngles = localEulerAngles;
		gunTrans.localScale = new Vector3(scale,scale,scale);
	}
}
