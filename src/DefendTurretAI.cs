/*
 * Adapts the auto turret for defend mode by scaling bullet damage with map level and playing an
 * attack animation when it opens fire.
 */
using UnityEngine;

public class DefendTurretAI : AutoTurretAI {
    public AnimationClip atkAnim;
    private float actualDmg;
    protected override float DmgPerBullet {
        get {
            if(actualDmg == 0) {
                GlobalPlayerInfo g = GameObject.Find("GlobalData").GetComponent<GlobalPlayerInfo>();
                // Cached after the first read; e.g. level 10 gives exp(1.1), about 3.0, so a base
                // of 10 deals about 30.
                actualDmg = dmgPerBullet * Mathf.Exp(StaticGameData.GetMapLevel(g.currentMapID, g.currentGameMode) * 0.11f);
            }
            return actualDmg;
        }
    }

    // Use this for initialization
    void Start () {
        InitBulletSpawner();
    }

    protected override void OnOpenFire() {
        animation.Play(atkAnim.name);
    }

        
}
