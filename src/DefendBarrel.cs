/*
 * Makes a defended barricade that only zombies can damage and that players repair by standing in
 * its trigger, with maximum life scaled by the zombie attack formula. The first zombie hit on any
 * such barricade shows a mission message, and that barricade clears the flag on every
 * DefendModeFence. Destruction disables the collider, plays the third damage animation and hides
 * the health bar; a repair that lifts life above zero brings them back. An instructor marker
 * hooked to HealthChange can mirror its health.
 */
using UnityEngine;
using System.Collections;

public class DefendBarrel : DamagableBarrel {

    // Time m에 M%의 체력을 회복한다. (M / m) 비율
    public float healHpPercentPerSec = 0.1f; // 10초에 100%

    float healHpPerSec;
    GameObject repairFx;

    bool isFrist;
    int n;

    protected override int CalculateMaxLife(int level) {
        return CsConst.CalculateZombieAtkDmg(baseLife, level);
    }

    protected override void Awake() {
        base.Awake();
        isFrist = true;
        // Heal rate in life per second, e.g. MaxLife 500 at 0.1 heals 50 per second.
        healHpPerSec = MaxLife * healHpPercentPerSec;
        repairFx = Instantiate(Resources.Load("Item/fx_repair fence"), healthBarAnchor.position + new Vector3(0, 1, 0),
            Quaternion.identity) as GameObject;
        repairFx.particleSystem.Stop();
    }

    public override void OnDamageApplying(int dmg, GameObject applier) {
        if(applier.tag != "Zombie" || Life < 0)
            return;

        // The message is meant to show once across all barricades: the first one hit clears its
        // own flag and the flag on every barricade named DefendModeFence.
        if(isFrist) {
            n += 1;
            if(n == 1) {
                string descript = StaticGameScripts.GetSceneScript("LoadingDescribe").GetScript("defendRoadBlock");
                Camera.mainCamera.GetComponent<BattleSceneNGUI>().ShowMissionInfo(descript, 3);
                isFrist = false;
                GameObject[] TargetsObj = GameObject.FindGameObjectsWithTag("ZombieTarget");
                foreach(GameObject obj in TargetsObj) {
                    if(obj.name == "DefendModeFence") {
                        obj.GetComponent<DefendBarrel>().FristBruiseDone();
                    }
                }

            }
        }

        Life -= dmg;
        // As in the base, destruction needs Life below zero; the flash below still runs on the
        // fatal hit.
        if(Life < 0) {
            SendMessage("OnItemDestroyed", applier, SendMessageOptions.DontRequireReceiver);
        }

        StartCoroutine(OnHitChangeColor());
    }

    protected override void OnItemDestroyed(GameObject applier) {
        collider.enabled = false;
        animation.Play(damageAnimations[2].name);
        PlayDestroySound();
        if(healthBar != null)
            healthBar.gameObject.SetActive(false);
    }

    void OnTriggerStay(Collider other) {
        if(other.gameObject.tag == "Player") {
            if(!repairFx.particleSystem.isPlaying) {
                repairFx.particleSystem.Play();
            }
            // Healing runs on each physics step while a player stays inside and is clamped to
            // MaxLife; e.g. 50 per second at the default 0.02 s step adds 1 per step, and each
            // step also raises HealthChange.
            Life += healHpPerSec * Time.deltaTime;
            if(Life > MaxLife)
                Life = MaxLife;
            // Undoes the destroyed state once repair lifts Life above zero, so the barricade can
            // be hit again.
            if(!alive && Life > 0) { // 복구중
                alive = true;
                collider.enabled = true;
                healthBar.gameObject.SetActive(true);
            }
        }
    }

    void OnTriggerExit(Collider other) {
        if(other.gameObject.tag == "Player") {
            if(repairFx.particleSystem.isPlaying) {
                repairFx.particleSystem.Stop();
            }
        }
    }

    //------------- LOADING INSTRUCTOR-------------//
    void OnInitializeInstructor() {
        StartCoroutine(InstructorShow());
        
        // The instructor is marked permanent and follows every Life change through HealthChange.
        InstructedHealthObject obj = Camera.mainCamera.GetComponent<BattleSceneNGUI>().
            AddHealthInstructor(transform.Find("Header"), "bg_Zombie_instructions_targ");

        if(obj != null) {
            obj.permanent = true;
            HealthChange += obj.SetHealthPercentage;
        }
    }

    IEnumerator InstructorShow() {
        CameraAnimationManager animationManager = Camera.mainCamera.GetComponent<CameraAnimationManager>();
        if(animationManager != null) {
            if(animationManager.length != 0)
                yield return new WaitForSeconds(animationManager.length);
        } else {
            yield return null;
        }
    }

    public void FristBruiseDone() {
        isFrist = false;
    }
}
