/*
 * Single-shot pistol: each OnStartShooting fires one pooled bullet and starts a reload when the
 * magazine empties. InitWeapon and ExpandSpawner size the pool from range, bullet speed and
 * cooldown.
 */
using UnityEngine;

public class SingleHandGun : Weapon 
{
	public BulletSpawner handGun = null;
		
	public override void InitWeapon(WeaponData weaponData, CharacterStatus charState,int weaponGrade)
	{
		base.InitWeapon(weaponData, charState, weaponGrade);
		
		AnimationClip clip = GetComponent<PlayerAnimation>().shoot;
		// A speed of clip.length / CDTime makes the shoot clip last one cooldown. A 1 s clip with
		// a 0.5 s cooldown plays at speed 2.
		animation[clip.name].speed = clip.length / CDTime;
		
		int handGunSize = (int)(attribute.range/(attribute.bulletSpeed*CDTime))+2;
		BulletInfo bulletInfo = new BulletInfo();
		bulletInfo.dmg = DmgPerBullet;
		bulletInfo.effect = 0;
		bulletInfo.shooter = this.gameObject;
		handGun.bulletPrefab = Resources.Load("Weapons/Weapons/Bullet/InstantBullet_" + gunName, typeof(GameObject)) as GameObject;
		// A lifetime of range / speed makes each bullet expire after it has covered the weapon's
		// range.
		handGun.InitSpawner(handGunSize, attribute.bulletSpeed, attribute.range/attribute.bulletSpeed, gunName, bulletInfo, canKillPlayer);
		handGun.flashLight = transform.GetComponentInChildren<GunFlashLight>();
		
		timeCounter = CDTime;
	}
	
	public override void OnStartShooting()
	{
		currentLoaderSize--;
		PlayFireSoundFX();
		SpawnBullet(handGun);
		
		if (CurrentLoaderSize == 0)
		{
			isReloading = true;
			PlayReloadSoundFX();
			GetComponent<PlayerAnimation>().OnStartReload();
		}
	}

	protected override void ExpandSpawner()
	{
		int handGunSize = (int)(attribute.range/(attribute.bulletSpeed*CDTime))+2;
		handGun.ExpendBulletObjAmount(handGunSize);
	}
}
