/*
 * Object pool of bullets for one gun. InitSpawner builds a fixed number of inactive bullets that
 * share speed, lifetime and damage info. Spawn activates the first inactive one at the muzzle, and
 * ExpendBulletObjAmount grows the pool when the fire rate rises. No bullets are created during
 * firing, so a shot with no free bullet does nothing.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class BulletSpawner  
{
	[HideInInspector]
	public string gunName;
	
	public GameObject	    	bulletPrefab 	= null;
	public Transform	    	spawnTrans		= null;
	
	public GunFlashLight		flashLight		= null;
	
	public List<GameObject>		bulletInstanceList;
	
	/// <summary>
	/// Rebuilding destroys any earlier pool before creating size new objects. With no prefab it
	/// only warns and keeps the current list.
	/// </summary>
	public virtual void InitSpawner(int size, float bulletSpeed, float bulletLifeTime, string gunName, BulletInfo bulletInfo, bool canKillPlayer)
	{
		Debug.Log("初始化子弹对象池");
		this.gunName 		= gunName;
		if (bulletPrefab == null)
		{
			Debug.LogWarning("No Bullet Prefab Attached" + gunName);
			return;
		}
		
		if (bulletInstanceList != null)
		{
			Debug.Log("子弹池 不是Null");
			foreach (GameObject obj in bulletInstanceList)
			{
				MonoBehaviour.Destroy(obj);
			}
			Debug.Log("子弹池初始化");
			bulletInstanceList.Clear();
		}
		
		bulletInstanceList = new List<GameObject>();
		for (int i = 0; i < size; i++)
		{
			GameObject bulletObj 	= (GameObject)MonoBehaviour.Instantiate(bulletPrefab);
			bulletObj.transform.position 	= spawnTrans.position;
			bulletObj.transform.rotation 	= spawnTrans.rotation;
			bulletObj.name				= gunName + "-bullet-" + i;
			
			Bullet bullet			= bulletObj.GetComponent<Bullet>();
			bullet.speed 			= bulletSpeed;
		    bullet.lifeTime 		= bulletLifeTime;
		    bullet.canKillPlayer	= canKillPlayer;
			
			bullet.bulletInfo.effect		= bulletInfo.effect;
		    bullet.bulletInfo.dmg 			= bulletInfo.dmg;
			bullet.bulletInfo.shooter 		= bulletInfo.shooter;
		    
		    // Objects start inactive, because Spawn treats an inactive object as free.
		    bulletObj.SetActive(false);
		    bulletInstanceList.Add(bulletObj.gameObject);
	    }
	}
	
	/// <summary>
	/// warmUpTime places the bullet as if it had already flown that long. Speed 20 and 0.05 s put
	/// it 1 unit ahead of the muzzle.
	/// </summary>
	public virtual void Spawn(float dmg, float randomRange = 0, float warmUpTime = 0)
	{
		foreach (GameObject bulletObj in bulletInstanceList)
		{
			if (bulletObj.activeSelf == false)
			{
				bulletObj.transform.rotation 		= spawnTrans.rotation;
				// Spread is a uniform yaw in [-randomRange, randomRange] degrees about the up
				// axis. Zero keeps the exact muzzle rotation.
				if (randomRange > 0)
					bulletObj.transform.rotation 	*= Quaternion.AngleAxis(Random.Range(-randomRange, randomRange), Vector3.up);
				bulletObj.SetActive(true);
				Bullet bullet = bulletObj.GetComponent<Bullet>();
				// The position is set after the rotation, so the warm-up offset follows the spread
				// direction.
				bulletObj.transform.position		= spawnTrans.position + bulletObj.transform.forward * bullet.speed * warmUpTime;
				bullet.enabled 					= true;
				// A damage of zero or less keeps the value the bullet already carries.
				if (dmg > 0)
					bullet.bulletInfo.dmg		= dmg;
				if ((bool)flashLight)
				{
					flashLight.Flash();
				}
				return;
			}
		}
	}
	
	/// <summary>
	/// This only grows the pool. New bullets copy speed, lifetime and info from the first pooled
	/// bullet, so the pool must already hold one.
	/// </summary>
	public void ExpendBulletObjAmount(int newSize)
	{
		if (newSize > bulletInstanceList.Count)
		{
			int more = newSize - bulletInstanceList.Count;
			Bullet bullet = bulletInstanceList[0].GetComponent<Bullet>();
			for (int i = 0; i < more; i++)
			{
				GameObject bulletObj 	= (GameObject)MonoBehaviour.Instantiate(bulletPrefab);
				bulletObj.transform.position 	= spawnTrans.position;
				bulletObj.transform.rotation 	= spawnTrans.rotation;
				bulletObj.name			= gunName + "-bullet-" + bulletInstanceList.Count;
			    Bullet b = bulletObj.GetComponent<Bullet>();
				b.speed 				= bullet.speed;
		        b.lifeTime 				= bullet.lifeTime;
		        b.canKillPlayer			= bullet.canKillPlayer;
				
				b.bulletInfo.effect		= bullet.bulletInfo.effect;
		        b.bulletInfo.dmg 			= bullet.bulletInfo.dmg;
				b.bulletInfo.shooter 		= bullet.bulletInfo.shooter;
				
				bulletObj.SetActive(false);
				bulletInstanceList.Add(bulletObj);
			}
		}
	}
	
	public void Destroy()
	{
		if (bulletInstanceList != null)
		{
			foreach (GameObject obj in bulletInstanceList)
			{
				GameObject.Destroy(obj);
			}
		}
	}
}
