/*
 * Weapon stats: bulletSpeed and range are set in the inspector, and the hidden fields are filled
 * by Weapon.InitWeapon. WeaponBuffAttribute holds fractional bonuses that Weapon applies as one
 * plus the bonus.
 */
using UnityEngine;


[System.Serializable]
public class WeaponAttribute
{
    public float bulletSpeed = 20.0f;
    [HideInInspector]
    public float cdTime;

    public float range;

    [HideInInspector]
    public int loaderSize;
    [HideInInspector]
    public float dmgPerBullet;
    [HideInInspector]
    public float critProb;
    [HideInInspector]
    public float critRate;
}

public class WeaponBuffAttribute
{
    public float cdTimePer;
    public float rangePer;
    public float loaderSizePer;
    public float dmgPerBulletPer;
    public float critScalePer;
    public float critProbPer;
}
