/*
 * Maps weapon type names to hang-point info and attaches weapon models under a left and/or right
 * hang-point Transform. The lookup dictionary is built from the weaponNotes list once, on first
 * access, so later edits to the list are not reflected in it. BindWeaponModel instantiates the
 * prefab under the side or sides named by the note's hang type and passes each instance to the
 * note. GetGunTransform reads back the first child of those same hang points.
 */
using UnityEngine;
using System.Collections.Generic;

public class HangPointNotes : MonoBehaviour {
	
	public List<WeaponHangPointInfo> weaponNotes = new List<WeaponHangPointInfo>(4);
	public Transform leftWeaponHangPoint;
	public Transform rightWeaponHangPoint;
	private Dictionary<string, WeaponHangPointInfo> weaponNotesMap;

	/// <summary>
	/// Add throws if two entries in weaponNotes share a weaponType. Both public methods index this
	/// map directly, so an unknown type throws KeyNotFoundException.
	/// </summary>
	public Dictionary<string, WeaponHangPointInfo> WeaponNotesMap{
		get {
			if (weaponNotesMap == null) {
				weaponNotesMap = new Dictionary<string, WeaponHangPointInfo>();
				foreach (var note in weaponNotes) {
					weaponNotesMap.Add(note.weaponType, note);
				}
			}
			return weaponNotesMap;
		}
	}

	/// <summary>
	/// Returns zero, one or two Transforms. For Both, left comes before right, and a side with no
	/// children is skipped, so an empty list means nothing is attached. Only child 0 of each hang
	/// point is used.
	/// </summary>
	public List<Transform> GetGunTransform(string weaponType) {
		WeaponHangPointInfo note = WeaponNotesMap[weaponType];
		List<Transform> trans = new List<Transform>();

		switch(note.hangType) {
		case WeaponHangType.Left:
			if (leftWeaponHangPoint.GetChildCount() > 0) {
				trans.Add(leftWeaponHangPoint.GetChild(0));
			}
			break;
		case WeaponHangType.Right:
			if (rightWeaponHangPoint.GetChildCount() > 0) {
				trans.Add(rightWeaponHangPoint.GetChild(0));
			}
			break;
		case WeaponHangType.Both:
			if (leftWeaponHangPoint.GetChildCount() > 0) {
				trans.Add(leftWeaponHangPoint.GetChild(0));
			}
			if (rightWeaponHangPoint.GetChildCount() > 0) {
				trans.Add(rightWeaponHangPoint.GetChild(0));
			}
			break;
		}
		return trans;
	}

	public void BindWeaponModel(string weaponType, Object weaponPrefab) {
		// A null prefab leaves the hang points and the note untouched.
		if (weaponPrefab == null) {
			return;
		}
		WeaponHangPointInfo note = WeaponNotesMap[weaponType];
		switch(note.hangType) {
		case WeaponHangType.Left:
			{
				// The 'as GameObject' cast gives null when the prefab is not a GameObject, and the
				// next line then throws.
				GameObject nGO = Object.Instantiate(weaponPrefab) as GameObject;
				nGO.transform.parent = leftWeaponHangPoint;
				note.SetTransform(nGO.transform); 
			}
			break;
		case WeaponHangType.Right:
			{
				GameObject nGO = Object.Instantiate(weaponPrefab) as GameObject;
				nGO.transform.parent = rightWeaponHangPoint;
				note.SetTransform(nGO.transform);
			}
			break;
		case WeaponHangType.Both:
			{
				GameObject nGO = Object.Instantiate(weaponPrefab) as GameObject;
				nGO.transform.parent = leftWeaponHangPoint;
				note.SetTransform(nGO.transform);
				// Each side gets its own instance, and SetTransform is called once per instance on
				// the same note.
				nGO = Object.Instantiate(weaponPrefab) as GameObject;
				nGO.transform.parent = rightWeaponHangPoint;
				note.SetTransform(nGO.transform);
			}
			break;
		}
	}
}
