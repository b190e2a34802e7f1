/*
 * Runs a defence turret that only zombies can damage and that a player powers up by entering its
 * trigger while carrying the battery buff. Activation uses up the buff, disables the trigger and
 * has the turret AI call ActiveUpdate repeatedly. This lasts until a timer of activeLength seconds
 * ends or the turret is destroyed. Deactivation shows a warning and re-enables the trigger.
 * Destruction plays its animation, hides the health bar and notifies the observer.
 */
using UnityEngine;
using System.Collections;

public class DefendTurret : DamagableItem {

    public AnimationClip destroyAnim;
    public float activeLength;
    public GameObject onActiveFxPrefab;
    public GameObject activeFX;
    public Collider activeTrigger;

    private bool isActive;
    public bool turretCurrState;

    public DefendTurretAI turretAI;
    public GameObject observer;
    public DefendTurret() {
    }

    protected override int CalculateMaxLife(int level) {
        Debug.Log("Barrel Max Life " + CsConst.CalculateZombieAtkDmg(baseLife, level) + " | baselife : " + baseLife + " | level : " + level);
        return CsConst.CalculateZombieAtkDmg(baseLife, level);
    }
    public override void OnDamageApplying(int dmg, GameObject applier) {
        if(applier.tag != "Zombie" || Life < 0)
            return;

        // Unlike DamagableItem, the flash starts before the destruction check, so it also runs on
        // the fatal hit.
        Life -= dmg;
        StartCoroutine(OnHitChangeColor());

        if(Life < 0) {
            SendMessage("OnItemDestroyed", applier, SendMessageOptions.DontRequireReceiver);
        }
    }

    protected void OnItemDestroyed(GameObject applier) {
        alive = false;
        animation.Play(destroyAnim.name);
        PlayDestroySound();
        if(healthBar != null)
            healthBar.gameObject.SetActive(false);
        // The timer was started by name so it can be stopped here; deactivating at once stops the
        // AI's ActiveUpdate calls when the turret is destroyed.
        if (isActive) {
            StopCoroutine("WaitForDisactive");
            OnDisactive();
        }
        if(observer != null) {
            observer.SendMessage("OnDefendObjectDestroyed");
        }

    }
    private void OnActive() {
        isActive = true;
        // With the trigger off, no other battery can be used while the turret is active.
        activeTrigger.enabled = false;
        turretCurrState = true;
        if(onActiveFxPrefab != null) {
            Instantiate(onActiveFxPrefab, transform.position + new Vector3(0, 0.1f, 0), onActiveFxPrefab.transform.rotation);
        }
        // A 0.04 s interval means 25 ActiveUpdate calls per second.
        turretAI.InvokeRepeating("ActiveUpdate", 0, 0.04f);
        StartCoroutine("WaitForDisactive");
    }

    private void OnDisactive() {
        isActive = false;
        turretCurrState = false;
        string warning = StaticGameScripts.GetSceneScript("LoadingDescribe").GetScript("defendTurretWarn01");
        Camera.mainCamera.GetComponent<BattleSceneNGUI>().ShowMissionInfo(warning, 3);
        activeTrigger.enabled = true;
        turretAI.CancelInvoke("ActiveUpdate");
    }

    void OnTriggerEnter(Collider other) {
        if(other.tag == "Player") {
            PlayerBuffManager manager = other.GetComponent<PlayerBuffManager>();
            // The entering player must have a PlayerBuffManager.
            if(manager.HasBuff(PlayerBuff.CarryBatery)) {
                manager.RemoveBuff(PlayerBuff.CarryBatery);
                OnActive();
            } 
        }
    }

    IEnumerator WaitForDisactive() {
        yield return new WaitForSeconds(activeLength);
        if(isActive) {
            OnDisactive();
        }
    }

}
