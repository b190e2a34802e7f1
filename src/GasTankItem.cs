/*
 * Makes a gas tank explode when destroyed. It reports the destruction to the task module, spawns
 * an explosion above itself that deals damage scaled by map level to the chosen layers, and hides
 * itself at once. With a destroy sound the whole object is removed after the clip ends; without
 * one it stays, hidden and without a collider.
 */
using UnityEngine;
using System.Collections;

public class GasTankItem : DamagableItem{
    
    public float explosionHeight;
    public GameObject explosionPrefab;
    public LayerMask dmgLayers;
    public float baseDmg;

    void OnItemDestroyed(GameObject applier) {
        if(destroySound != null)
            StartCoroutine(WaitForSoundEnd());
        TaskModule.Instance.OnDestroyObj(objId);


        GameObject explosion = Instantiate(explosionPrefab) as GameObject;
        explosion.transform.position = transform.position + new Vector3(0, explosionHeight, 0);

        ExplosionDmg exDmg = explosion.AddComponent<ExplosionDmg>();

        exDmg.dmgObjectLayer = dmgLayers;
        exDmg.dmgInfo = new BuffDmgInfo(
            CsConst.CalculateZombieHealth(baseDmg, StaticGameData.GetMapLevel(playerInfo.currentMapID, playerInfo.currentGameMode), 0.8f), 1, applier, DamageType.SceneObj);

        renderer.enabled = false;
        Destroy(collider);
    }

    IEnumerator WaitForSoundEnd() {
        GetComponent<SoundFXController>().PlayOneShot(destroySound);
        yield return new WaitForSeconds(destroySound.length);
        Destroy(gameObject);
    }
}
