/*
 * Turns a turret toward zombies and fires from every muzzle in fireTrans on one shared cooldown.
 * InitBulletSpawner builds one BulletSpawner per muzzle. It has to run before any shot and before
 * the turret is destroyed, because both of those walk that array. Each ActiveUpdate call drops a
 * dead target, picks a new one, turns toward it and fires only when the turn leaves the turret
 * facing the target. Distances use the XZ plane only, against sqrRange cached in Awake.
 */
using UnityEngine;

public class AutoTurretAI : MonoBehaviour {
	public GameObject atkApplier;
	public float alertRange = 10;
	public Transform[] fireTrans;
	public Transform rotateTransform;
	public float rotateAnglePerSec = 180;
	public float cdTime = 0.1f;
	public GameObject bulletPrefab;
	public float bulletSpeed = 20f;
	public float dmgPerBullet = 1;

	protected Transform target;
	private BulletSpawner[] bulletSpawner;
	private float durationTimeCount;
	private float cdTimeCount;
	private float aimTimeCount;
	private float sqrRange;
	private bool aimAtTarget;
	private ZombieSpawnManager zombieSpawnManager;


	/// <summary>
	/// Found by tag on first use and cached, so an object tagged ZombieSpawner must exist by the
	/// first target search.
	/// </summary>
	private ZombieSpawnManager ZombieManager {
		get {
			if(zombieSpawnManager == null) {
				zombieSpawnManager = GameObject.FindGameObjectWithTag("ZombieSpawner").GetComponent<ZombieSpawnManager>();
			}
			return zombieSpawnManager;
		}	
	}

	protected virtual float DmgPerBullet{
		get {return dmgPerBullet;}
	}

	protected virtual void Awake() {
		sqrRange = alertRange * alertRange;
	}
	
	protected void OnDestroy () {
		foreach(BulletSpawner spawner in bulletSpawner) {
			spawner.Destroy();
		}
	}

	public void InitBulletSpawner() {
		bulletSpawner = new BulletSpawner[fireTrans.Length];
		int i = 0;
		foreach(Transform trans in fireTrans) {
			bulletSpawner[i] = new BulletSpawner();
			bulletSpawner[i].bulletPrefab = bulletPrefab;
			bulletSpawner[i].spawnTrans = trans;
			BulletInfo info = new BulletInfo();
			info.dmg = DmgPerBullet;
			info.shooter = atkApplier;
			info.effect = 0;
			// This is the time to cover alertRange plus two units; with the defaults it is (10 +
			// 2) / 20 = 0.6 s. With four muzzles and cdTime 0.1, the first InitSpawner argument is
			// (int)(0.6 / 0.4 + 1) = 2.
			float lifeSpan = (alertRange + 2) / bulletSpeed;
			bulletSpawner[i].InitSpawner((int)(lifeSpan / (cdTime * fireTrans.Length) + 1), bulletSpeed, lifeSpan, "AutoTurret", info, false);
			i++;
		}
	}
	
	protected void ActiveUpdate () {
		if(!HasTarget()) {
			OnDetermineTarget();
			DetermineTarget();
		}
		if(target){
			RotateTowardsTarget();
			// aimAtTarget is set by the rotation call just above, so shots wait until the turret
			// faces the target. cdTimeCount holds the last shot time, so all muzzles fire together
			// at most once per cdTime.
			if(aimAtTarget && Time.time - cdTimeCount > cdTime){
				OnOpenFire();
				cdTimeCount = Time.time;
				foreach(BulletSpawner spawner in bulletSpawner) {
					spawner.Spawn(-1f, 0f, 0f);
				}
			}
			
		}
		
	}

	protected virtual void OnDetermineTarget() {}
	protected virtual void OnOpenFire() {}

	private void DetermineTarget() {
		if(InRange(atkApplier.transform.position)) {
			// With the owner in range, zombies are ranked 0 for other states, 1 chasing, 2
			// attacking and 3 attacking the owner. A higher rank wins at any distance and equal
			// ranks go to the nearer one. For example, a chaser at squared distance 4 loses to an
			// attacker at 64.
			int highestPriorty = 0;
			float nearestSqrDist = float.PositiveInfinity;
			foreach(GameObject zombie in ZombieManager.aliveZombies) {
				ZombieAIStateController FSM = zombie.GetComponent<ZombieAIStateController>();
				int zPriorty = 0;
				if(FSM.CurrentState == ZombieState.Chasing) {
					zPriorty = 1;
				} else if (FSM.CurrentState == ZombieState.Attacking) {
					zPriorty = 2;
					if(zombie.GetComponent<EnemyController> ().Target.targetTransform == atkApplier.transform) {
						zPriorty = 3;
					}
				}
				if(zPriorty < highestPriorty) continue;
				float sqrDist = SqrDist(zombie.transform.position);
				// Only in this branch are zombies nearer than squared distance 2 (about 1.41
				// units) skipped.
				if(sqrDist > sqrRange  || sqrDist < 2) continue;
				if(zPriorty > highestPriorty || sqrDist < nearestSqrDist) {
					highestPriorty = zPriorty;
					nearestSqrDist = sqrDist;
					target = zombie.transform;
				}
				
				
			}
		} else {
			float nearestSqrDist = float.PositiveInfinity;
			foreach(GameObject zombie in ZombieManager.aliveZombies) {
				float sqrDist = SqrDist(zombie.transform.position);
				if(sqrDist > sqrRange) continue;
				if(sqrDist < nearestSqrDist) {
					nearestSqrDist = sqrDist;
					target = zombie.transform;
				}
			}
		}
	}
	
	private void RotateTowardsTarget() {
		Vector3 targetDir = rotateTransform.InverseTransformPoint(target.transform.position);
		targetDir.y = 0;
		// A normalized forward part below 0.9 means the target is more than about 26 degrees off.
		// The turret then steps its yaw toward the target's side; at 180 degrees a second and 60
		// fps that is 3 degrees a frame. Once inside that cone it snaps on with LookAt.
		if(targetDir.normalized.z < 0.9f) {
			aimAtTarget = false;
			Vector3 rot = rotateTransform.localEulerAngles;
			if(targetDir.x < 0) {
				rotateTransform.localEulerAngles = rot - new Vector3(0, rotateAnglePerSec * Time.deltaTime, 0);
			} else {
				rotateTransform.localEulerAngles = rot + new Vector3(0, rotateAnglePerSec * Time.deltaTime, 0);
			}
		} else {
			aimAtTarget = true;
			Vector3 lookAt = target.transform.position;
			lookAt.y = rotateTransform.position.y;
			rotateTransform.LookAt(lookAt);
		}
	}
	
	private bool InRange(Vector3 pos) {
		float x = pos.x - transform.position.x;
		float z = pos.z - transform.position.z;
		return x*x+z*z < sqrRange;
	}

	private float SqrDist(Vector3 pos) {
		float x = pos.x - transform.position.x;
		float z = pos.z - transform.position.z;
		return x*x+z*z;
	}
	
	private bool HasTarget() {
		if(target) {
			if(!target.GetComponent<EnemyStatus>().alive) {
				target = null;
				return false;
			}
			return true;
		}
		return false;
	}
}
