/*
 * Runs once in Start, undoing the handle point's local rotation and offset so the gun's grip sits
 * at the mount point.
 */
using UnityEngine;

public class WeaponBonding : MonoBehaviour
{
	public Transform	gunHandlePoint = null;
	
	// Use this for initialization
	void Start ()
	{
		transform.localRotation = Quaternion.Inverse(gunHandlePoint.localRotation);
		transform.localPosition = -gunHandlePoint.TransformDirection(gunHandlePoint.localPosition);
	}
}
