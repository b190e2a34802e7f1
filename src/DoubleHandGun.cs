/*
 * A weapon that fires one bullet per cooldown, alternating between two BulletSpawners. It restarts
 * from the side chosen by startFromLeftGun at every start of shooting and after every reload.
 * InitWeapon builds the shared BulletInfo, loads the bullet prefab by gun name and sizes both
 * pools. Update handles cooldown, ammo, reload start and alternation.
 */
using UnityEngine;

public class DoubleHandGun : Weapon
{
    public BulletSpawner leftGun;
    public BulletSpawner rightGun;
    public bool startFromLeftGun;
    bool isLeftTurn;


    void Start()
    {
        isLeftTurn = startFromLeftGun;
    }

    public override void ChangeCDTime()
    {
        AnimationClip _clip = GetComponent<PlayerAnimation>().shoot;
        // Halving the ratio makes one shoot clip span two shots, one per hand. For example, a 0.5
        // s clip with a CDTime of 0.25 plays at speed 1, so one clip covers each left-right pair.
        animation[_clip.name].speed = _clip.length / CDTime*0.5f;
        ExpandSpawner();
    }

    public override void InitWeapon(WeaponData weaponData, CharacterStatus charState,int weaponGrade)
    {
        base.InitWeapon(weaponData, charState,weaponGrade);
        AnimationClip clip = GetComponent<PlayerAnimation>().shoot;
        animation[clip.name].speed = clip.length / CDTime*0.5f;
        // Each gun fires every 2 × CDTime and a bullet lives range / bulletSpeed, so this counts
        // the bullets in flight per gun plus two spares. For example, range 100, speed 50 and
        // CDTime 0.25 give 100 / 25 + 2 = 6.
        int initSpawnCount = (int)(attribute.range / (attribute.bulletSpeed * CDTime * 2f)) + 2;
        BulletInfo bulletInfo = new BulletInfo();
        bulletInfo.dmg = attribute.dmgPerBullet;
		bulletInfo.effect = 0;
        bulletInfo.shooter = gameObject;
        GameObject bulletPrefab = (GameObject)Resources.Load("Weapons/Weapons/Bullet/InstantBullet_" + gunName, typeof(GameObject));
        leftGun.bulletPrefab = bulletPrefab;
        rightGun.bulletPrefab = bulletPrefab;
        leftGun.InitSpawner(initSpawnCount, attribute.bulletSpeed, attribute.range / attribute.bulletSpeed, "left", bulletInfo,canKillPlayer);
        rightGun.InitSpawner(initSpawnCount, attribute.bulletSpeed, attribute.range / attribute.bulletSpeed, "right", bulletInfo,canKillPlayer);
        // The lights are picked by their position in child order: the second one goes to the left
        // gun and the first to the right.
        leftGun.flashLight = transform.GetComponentsInChildren<GunFlashLight>()[1];
        rightGun.flashLight = transform.GetComponentsInChildren<GunFlashLight>()[0];
        timeCounter = CDTime;
    }

    public override void OnStartShooting()
    {
        isLeftTurn = startFromLeftGun;
        base.OnStartShooting();
    }

    public override void OnReloadComplete()
    {
        isLeftTurn = startFromLeftGun;
        base.OnReloadComplete();
    }
	// Update is called once per frame
	void Update ()
	{
	    if (isReloading)
	    {
	        return;
	    }
        if (timeCounter < attribute.cdTime)
        {
            timeCounter += Time.deltaTime;
        }

        if (!isOpenFire)
        {
            return;
        }

        if (CurrentLoaderSize == 0)
        {
            isReloading = true;
            PlayReloadSoundFX();
            GetComponent<PlayerAnimation>().OnStartReload();
            return;
        }

        if (timeCounter >= CDTime)
        {
            // Subtracting instead of resetting keeps the leftover time, so the fire rate does not
            // drift with frame length.
            timeCounter -= CDTime;
            currentLoaderSize--;
            PlayFireSoundFX();
            if (isLeftTurn)
            {
                SpawnBullet(leftGun, 0, 0);
            }
            else
            {
                SpawnBullet(rightGun, 0, 0);
            }
            isLeftTurn = !isLeftTurn;
        }
	}

    protected override void ExpandSpawner()
    {
        int spawnCount = (int)(attribute.range / (attribute.bulletSpeed * CDTime * 2f)) + 2;
        leftGun.ExpendBulletObjAmount(spawnCount);
        rightGun.ExpendBulletObjAmount(spawnCount);
    }

}
