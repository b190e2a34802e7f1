/*
 * Shotgun that fires a fan of pellets on each trigger pull through a MultiBulletSpwaner.
 * InitWeapon matches the shoot animation to one cooldown, sets up the fan and fills the pellet
 * pool. Each OnStartShooting spends one shell, and the last shell starts the reload sound and
 * animation.
 */
using UnityEngine;

public class ShotGun : Weapon 
{
	public MultiBulletSpwaner shotGun = null;
		
	public override void InitWeapon(WeaponData weaponData,CharacterStatus charState, int weaponGrade)
	{
		base.InitWeapon(weaponData, charState, weaponGrade);
		AnimationClip clip = GetComponent<PlayerAnimation>().shoot;
		animation[clip.name].speed = clip.length / CDTime;
		
		// 初始化霰弹枪
		shotGun.angleRange = weaponData.angle;
		shotGun.bulletNumPerRound = weaponData.roundSize;
		
		// The pool holds every pellet that can be in flight plus two rounds of slack. Range 30,
		// speed 20 and cooldown 0.5 give 3 + 2 = 5 rounds, and 5 pellets per round make 25
		// objects.
		int shotGunSize = ((int)(attribute.range/(attribute.bulletSpeed*CDTime))+2) * shotGun.bulletNumPerRound;
		BulletInfo bulletInfo = new BulletInfo();
		bulletInfo.dmg = attribute.dmgPerBullet;
		bulletInfo.effect = 0;
		bulletInfo.shooter = this.gameObject;
		shotGun.bulletPrefab = Resources.Load("Weapons/Weapons/Bullet/InstantBullet_" + gunName, typeof(GameObject)) as GameObject;
		shotGun.InitSpawner(shotGunSize, attribute.bulletSpeed, attribute.range/attribute.bulletSpeed, "shotGun", bulletInfo, canKillPlayer);
		shotGun.flashLight = transform.GetComponentInChildren<GunFlashLight>();
		
		timeCounter = CDTime;
	}
	
	public override void OnStartShooting()
	{
		currentLoaderSize--;
		PlayFireSoundFX();
		SpawnBullet(shotGun);
		
		if (CurrentLoaderSize == 0)
		{
			isReloading = true;
			PlayReloadSoundFX();
			GetComponent<PlayerAnimation>().OnStartReload();
		}
	}
	
	protected override void ExpandSpawner()
	{
		int shotGunSize = ((int)(attribute.range/(attribute.bulletSpeed*CDTime))+2) * shotGun.bulletNumPerRound;
		shotGun.ExpendBulletObjAmount(shotGunSize);
	}
}
