/*
 * Base class for guns. InitWeapon derives damage, cooldown and magazine size from weapon data and
 * character stats, then fills the magazine. Derived guns fire through SpawnBullet, which rolls a
 * critical hit and hands the damage to a bullet pool. Buffs scale the stats through the computed
 * properties.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(Animation))]
public class Weapon : MonoBehaviour
{
	public string						gunName;
	public bool							canKillPlayer;
	public Transform[]				    gunTransforms 		= null;
	public WeaponAttribute 				attribute;
	[HideInInspector]
	public WeaponBuffAttribute			buffAttribute = new WeaponBuffAttribute();
	public SoundFXController			soundFX				= null;
	
	protected bool						isOpenFire			= false;
	protected bool						isReloading			= false;
	protected int						currentLoaderSize	= 0;
	protected float						timeCounter;
	
	protected float CritProb
	{
		get
		{
			return attribute.critProb;
		}
	}
	
	protected float CritRate
	{
		get
		{
			return attribute.critRate * (1f + buffAttribute.critScalePer);
		}
	}
	
	protected float DmgPerBullet
	{
		get
		{
			return attribute.dmgPerBullet * (1f + buffAttribute.dmgPerBulletPer);
		}
	}
	
	protected float CDTime
	{
		get
		{
			// A positive cdTimePer shortens the cooldown: 0.5 s with 0.25 becomes 0.4 s.
			return attribute.cdTime / (1f + buffAttribute.cdTimePer);
		}
	}
	
	public bool IsShooting
	{
		set
		{
			isOpenFire = value;
		}
		get
		{
			return isOpenFire;
		}
	}
	
	public int LoaderSize
	{
		get
		{
			// The buff and innate bonuses are added before truncating: 20 rounds with a 0.5 bonus
			// gives 30.
			return (int)(attribute.loaderSize * (1f + buffAttribute.loaderSizePer + InnateManager.Load));
		}
	}

	public int CurrentLoaderSize
	{
		get
		{
			return currentLoaderSize;
		}
	}
	
	public virtual void ChangeCDTime()
	{
		AnimationClip clip = GetComponent<PlayerAnimation>().shoot;
		animation[clip.name].speed = clip.length / CDTime;
		// A shorter cooldown keeps more bullets in flight at once, so the derived class grows its
		// pool.
		ExpandSpawner();
	}
	
	public virtual void InitWeapon(WeaponData weaponData,CharacterStatus charState, int weaponGrade)
	{
		attribute.cdTime 			= weaponData.atkRate[weaponGrade];
		// The same atkRate entry sets both the cooldown and the attack multiplier. dmg 50, Atk 100
		// and atkRate 0.5 give 100.
		attribute.dmgPerBullet 		= weaponData.dmg[weaponGrade] + charState.Atk * weaponData.atkRate[weaponGrade];
		attribute.loaderSize 		= weaponData.loaderSize[weaponGrade];
		attribute.critProb			= charState.CritProb;
		attribute.critRate			= charState.CritRate;
		OnReloadComplete();
	}
	
	public virtual void OnReloadComplete()
	{
		isReloading = false;
		currentLoaderSize = LoaderSize;
	}
	
	public virtual void OnStartShooting()
	{
		// ShotGun and SingleHandGun override this without calling it, while SubmachineGun relies
		// on it to set isOpenFire.
		isOpenFire = true;
		foreach (Transform part in gunTransforms)
		{
			if (part.animation)
			{
				part.animation.Play();
			}
		}
	}
	
	public virtual void OnStopShooting()
	{
		isOpenFire = false;
		foreach (Transform part in gunTransforms)
		{
			if (part.animation)
			{
				part.animation.Stop();
			}
		}
	}
	
	protected void SpawnBullet(BulletSpawner spawner, float randomRange = 0, float warmUpTime = 0)
	{
		// A critProb of 0.2 crits on about one shot in five. With critRate 1.5, 100 damage then
		// becomes 150.
		if (UnityEngine.Random.value < CritProb)
		{
			spawner.Spawn(DmgPerBullet * CritRate, randomRange, warmUpTime);
		}
		else
		{
			spawner.Spawn(DmgPerBullet, randomRange, warmUpTime);
		}
	}

	protected virtual void ExpandSpawner()
	{

	}
	
	protected void PlayFireSoundFX()
	{
		// The first gun transform must carry two AudioSources: index 0 for firing and index 1 for
		// reloading. Only their clips are used.
		AudioSource fireSource 				= gunTransforms[0].GetComponents<AudioSource>()[0];
		if (fireSource.clip)
		{
			soundFX.PlayOneShot(fireSource.clip);
		}
	}
	
	protected void PlayReloadSoundFX()
	{
		AudioSource reloadSource 			= gunTransforms[0].GetComponents<AudioSource>()[1];
		if (reloadSource.clip)
		{
			soundFX.PlayOneShot(reloadSource.clip);
		}
	}
}
