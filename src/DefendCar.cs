/*
 * Turns a defended vehicle into a two-stage target that only zombies can damage. Falling under 60%
 * of maximum life switches it to its damaged look; dropping below zero plays the destroy animation
 * and texture. On destruction it also spawns an explosion with ExplosionDmg attached and tells the
 * observer that a defended object was lost.
 */
using UnityEngine;

public class DefendCar : DamagableItem {

    public AnimationClip damagedAnim;
    public AnimationClip destroyAnim;
    public Texture2D destroyTex;

    public GameObject brokenFirePrefab;
    public GameObject explosionPrefab;
    public GameObject observer;

    private int stage;

    public override float Life {
        get {
            return base.Life;
        }
        set {
            base.Life = value;
            // Stage 0 to 1 happens once; updating mainColor makes later hit flashes return to the
            // damaged colour. E.g. with MaxLife 1000 it switches below 600, and a hit from full to
            // below zero runs both blocks in the same set.
            if(stage == 0 && Life < MaxLife * 0.6f) {
                stage = 1;
                mainColor = DamagedColor;
                mainRender.material.color = DamagedColor;
                if(brokenFirePrefab)
                    Instantiate(brokenFirePrefab, transform.position, Quaternion.identity);
                animation.Play(damagedAnim.name);
            }
            if(stage == 1 && Life < 0) {
                animation.Play(destroyAnim.name);
                mainRender.material.mainTexture = destroyTex;
            }
        }
    }
    protected override int CalculateMaxLife(int level) {
        return CsConst.CalculateZombieAtkDmg(baseLife, level);
    }
    public override void OnDamageApplying(int dmg, GameObject applier) {
        if(applier.tag != "Zombie" || Life < 0 )
            return;

        Life -= dmg;
        if(Life < 0) {
            SendMessage("OnItemDestroyed", applier, SendMessageOptions.DontRequireReceiver);
        } else {
            StartCoroutine(OnHitChangeColor());
        }
    }

    protected void OnItemDestroyed(GameObject applier) {
        alive = false;
        animation.Play(destroyAnim.name);
        PlayDestroySound();
        if(healthBar != null)
            healthBar.gameObject.SetActive(false);

        if(explosionPrefab != null) {
            GameObject explosion = Instantiate(explosionPrefab, transform.position, Quaternion.identity) as GameObject;
            ExplosionDmg explosionDmg = explosion.AddComponent<ExplosionDmg>();
            explosionDmg.dmgObjectLayer = 0;
            explosionDmg.dmgInfo = new BuffDmgInfo(0, 1, applier, DamageType.SceneObj, 0);
        }
        // This SendMessage requires a receiver, so the observer needs an OnDefendObjectDestroyed
        // method.
        if(observer != null) {
            observer.SendMessage("OnDefendObjectDestroyed");
        }

    }
}
