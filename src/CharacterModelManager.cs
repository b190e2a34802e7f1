/*
 * Builds a display-only copy of a character. The model is loaded from Resources under the battle
 * path and its physics are made kinematic. Its animation, movement, input and skill components are
 * disabled and its light child is hidden. Every gun mount is then replaced with the weapon model
 * named by the weapon data. Both static methods build their Resources paths from the two prefixes.
 */
using System;
using UnityEngine;

public class CharacterModelManager
{
	public static string CharModelBasePath
	{
		get
		{
			return "Battle/";
        }
	}

	public static string GunModelBasePath
	{
		get
		{
			return "Weapons/weapon_";
        }
	}
	
	public static GameObject CreateNewCharacter(string charModelName, WeaponData weaponData)
	{
        Debug.Log("CharModelBasePath + charModelName=" + CharModelBasePath + charModelName);
        GameObject modelPrefab = Resources.Load(CharModelBasePath + charModelName) as GameObject;
		// Resources.Load yields null for a path that doesn't resolve, and Instantiate then fails
		// on it.
		GameObject player = UnityEngine.Object.Instantiate(modelPrefab) as GameObject;

        player.GetComponent<Rigidbody>().isKinematic = true;
        player.GetComponent<PlayerAnimation>().enabled = false;
		player.GetComponent<PlayerMovementMoter>().enabled = false;
		player.GetComponent<PadInput>().enabled = false;
        player.GetComponent<SpecialSkillsController>().enabled = false;
		player.tag = "Player";
		player.animation.Play();
		player.transform.FindChild("light").gameObject.SetActive(false);
		player = ChangeSameTypeGun(player, weaponData);
		player.layer = LayerMask.NameToLayer("myPlayer");
		return player;
	}

	public static GameObject ChangeSameTypeGun(GameObject player, WeaponData weaponData)
	{
		int i = 0;
		// Each new gun takes the old mount's parent and local rotation, position and scale. Its
		// transform is written back into the same gunTransforms slot through the counter i, and
		// the old object is destroyed, so the weapon keeps pointing at live mounts.
		foreach (Transform gunTransform in player.GetComponent<Weapon>().gunTransforms)
		{
			GameObject newGun = UnityEngine.Object.Instantiate(Resources.Load(GunModelBasePath + weaponData.modelName)) as GameObject;
			newGun.transform.parent = gunTransform.parent;
			newGun.transform.localRotation = gunTransform.localRotation;
			newGun.transform.localPosition = gunTransform.localPosition;
			newGun.transform.localScale = gunTransform.localScale;

            Weapon weapon = player.GetComponent<Weapon>();
            weapon.gunTransforms[i++] = newGun.transform;//保存新的transform

            UnityEngine.Object.Destroy(gunTransform.gameObject);
		}
        Debug.Log("weaponData.modelName=" + weaponData.modelName);
        // Keeps the weapon's gunName in step with the model that was just swapped in.
        player.GetComponent<Weapon>().gunName = weaponData.modelName;
		
		return player;
	}
}
