/*
 * Automatic gun that fires from Update while the base OnStartShooting has set isOpenFire. It
 * spends one round per elapsed cooldown, adds random yaw spread, and starts a reload once the
 * magazine is empty.
 */
using UnityEngine;

public class SubmachineGun : Weapon 
{
	public BulletSpawner handGun = null;
	public float randomRange = 5f;
		
	public override void InitWeapon(WeaponData weaponData,CharacterStatus charState, int weaponGrade)
	{
		base.InitWeapon(weaponData, charState, weaponGrade);
		
		AnimationClip clip = GetComponent<PlayerAnimation>().shoot;
		animation[clip.name].speed = clip.length / CDTime;
		
		int pistolSize = (int)(attribute.range / (attribute.bulletSpeed * CDTime))+2;
		BulletInfo bulletInfo = new BulletInfo();
		bulletInfo.dmg = DmgPerBullet;
		bulletInfo.effect = 0;
		bulletInfo.shooter = this.gameObject;
		handGun.bulletPrefab = Resources.Load("Weapons/Weapons/Bullet/InstantBullet_" + gunName, typeof(GameObject)) as GameObject;
		handGun.InitSpawner(pistolSize, attribute.bulletSpeed, attribute.range/attribute.bulletSpeed, gunName, bulletInfo, canKillPlayer);
		handGun.flashLight = transform.GetComponentInChildren<GunFlashLight>();
		
		timeCounter = CDTime;
	}
	
	void Update()
	{
		if (isReloading) return;
		// The timer grows only to just past one cooldown. An idle gun is therefore ready at once
		// but cannot bank several shots.
		if (timeCounter <= CDTime) timeCounter += Time.deltaTime;
		if (isOpenFire == false)	return;
		
		if (CurrentLoaderSize <= 0) {
			isReloading = true;
			PlayReloadSoundFX();
			GetComponent<PlayerAnimation>().OnStartReload();
			return;
		}
	
		// With cooldown 0.1 and a timer of 0.25, two bullets fire. They are pushed ahead by 0.15 s
		// and 0.05 s of travel, which keeps shots within a long frame spaced apart.
		while (timeCounter > CDTime && currentLoaderSize > 0) {
			timeCounter -= CDTime;
			currentLoaderSize--;
			PlayFireSoundFX();
			SpawnBullet(handGun, randomRange, timeCounter);
		}
	}

	protected override void ExpandSpawner()
	{
		int handGunSize = (int)(attribute.range/(attribute.bulletSpeed*CDTime))+2;
		handGun.ExpendBulletObjAmount(handGunSize);
	}
}
