/*
 * Plays a particle effect above the "DefendTurret" object while its turretCurrState is false and
 * removes the effect once the state turns true. CameraAnimationManager enables this component on
 * Defend maps.
 */
using UnityEngine;

public class DefendMapTypeCheck : MonoBehaviour {

	private GameObject showPoint;
	public GameObject xiaoGuo;
	private GameObject cloneXiaoGuo;
	private bool isPlay;
	private ParticleSystem[] particles;
	
	private DefendTurret defendTurret;
	private GameObject TurretPoint;
	
	
	private int n;
	
	public GameObject CloneXiaoGuo {
		get {
			if (cloneXiaoGuo == null) {
				// The getter never returns null; when no effect exists it creates an empty
				// GameObject, so StopXiaoGuo always has something to destroy.
				cloneXiaoGuo = new GameObject();			
			} 
			return cloneXiaoGuo;
		}
		set {
			cloneXiaoGuo = value;			
		}
	}
	
	
	// Use this for initialization
	void Start () {
		n = 0;
		TurretPoint = GameObject.Find("DefendTurret");
		defendTurret = TurretPoint.GetComponent<DefendTurret>();
	}
	
	// Update is called once per frame
	void Update () {
		if (defendTurret.turretCurrState == false) {  //如果炮台是禁用状态
			isPlay = true;
		} else {
			isPlay = false;
			StopXiaoGuo();
			n = 0;
		}
		
		// n counts spawns and returns to 0 only while the turret is active, so one effect is
		// spawned each time the turret becomes disabled.
		if (isPlay == true && n == 0) {
			PlayXiaoGuo();	
			n++;
		}
		
	}
	
	
	
	private void PlayXiaoGuo() {
		Vector3 turretPos = TurretPoint.transform.position;  //获取炮台的位置
		
		CloneXiaoGuo = Instantiate(xiaoGuo) as GameObject;  //实例化特效
		
		CloneXiaoGuo.transform.rotation = Quaternion.Euler(270,0,0);
		CloneXiaoGuo.transform.position = new Vector3(turretPos.x, turretPos.y + 1.5f, turretPos.z);
		
        particles = CloneXiaoGuo.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem particle in particles) {
            particle.Play();
        }
	}
	
	private void StopXiaoGuo() {
		Destroy(CloneXiaoGuo);
	}
	
}
