/*
 * Pool variant that fires a whole round at once, spreading bulletNumPerRound bullets evenly across
 * angleRange degrees around the muzzle direction.
 */
using UnityEngine;

[System.Serializable]
public class MultiBulletSpwaner : BulletSpawner {
	
	public int bulletNumPerRound;
	public float angleRange;
	
	private float angleInterval;
	
	public override void InitSpawner(int size, float bulletSpeed, float bulletLifeTime, string gunName, BulletInfo bulletInfo, bool canKillPlayer)
	{
		// At least two bullets are needed so that the division by count minus one is defined.
		if (bulletNumPerRound < 2)
		{
			bulletNumPerRound = 2;
		}
		angleInterval = angleRange / (bulletNumPerRound - 1);
		base.InitSpawner(size, bulletSpeed, bulletLifeTime, gunName, bulletInfo, canKillPlayer);
	}
	
	public override void Spawn(float dmg, float randomRange = 0, float warmUpTime = 0)
	{
		int count = 0;
		// With 30 degrees and 4 bullets the interval is 10, giving angles -15, -5, 5 and 15.
		float angle = -angleRange * 0.5f;

		foreach (GameObject bulletObj in bulletInstanceList)
		{
			if (bulletObj.activeSelf == false)
			{
				bulletObj.transform.position 	= spawnTrans.position;
				Quaternion rotate 				= Quaternion.AngleAxis(angle, Vector3.up);
				bulletObj.transform.rotation 	= spawnTrans.rotation * rotate;
				bulletObj.transform.position 	+= rotate * spawnTrans.forward;
				bulletObj.SetActive(true);
				Bullet bullet = bulletObj.GetComponent<Bullet>();
				bullet.enabled 					= true;
				if (dmg > 0)
					bullet.bulletInfo.dmg		= dmg;
				flashLight.Flash();
				count++;
				angle += angleInterval;
			}
			// If the pool has fewer free bullets than a round needs, the round fires only those.
			if (count == bulletNumPerRound) return;
		}
	}
}
