/*
 * Turret that spins about its local up axis while it has no target, and plays its animation only
 * while firing.
 */
using UnityEngine;

public class AutoMachineGun : AutoTurretAI {
	

	void Start(){
		InitBulletSpawner();
		rotateTransform = transform;
	}
	
	void Update(){
		ActiveUpdate();
		if(!target){
			transform.RotateAroundLocal(Vector3.up, Time.deltaTime);
		}
	}
	
	protected override void OnDetermineTarget(){
		animation.Stop();
	}
	
	protected override void OnOpenFire(){
		animation.Play();
	}
}
