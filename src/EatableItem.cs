/*
 * Lets a player pick up an item by touching it. The first player contact marks it eaten, removes
 * its collider and sends OnEaten. Subclasses extend OnEaten to apply their effect, then the base
 * spawns a pickup effect and destroys the item.
 */
using UnityEngine;


public class EatableItem : MonoBehaviour {
    public GameObject eatenEffect;
    public AudioClip eatenSoundFx;
    GameObject effect;

    bool eaten;
    public int itemID = 2101;

    protected virtual void OnTriggerEnter(Collider other) {
        // The eaten flag blocks a second pickup from contacts that arrive before the collider is
        // gone.
        if(other.gameObject.tag != "Player" || eaten)
            return;
        eaten = true;

        SendMessage("OnEaten", other.gameObject);
        Destroy(GetComponent<Collider>());
    }
    protected virtual void OnEaten(GameObject eater) {
        if(eatenEffect != null) {
            effect = Instantiate(eatenEffect, transform.position, Quaternion.identity) as GameObject;
            effect.GetComponent<SoundFXController>().PlayOneShot(eatenSoundFx);
        }
        // Destroys the parent object when there is one; with no parent the access throws and only
        // this object is destroyed.
        try {
            //아이템을 먹으면 지운다
            Destroy(transform.parent.gameObject);
        } catch(System.Exception ) {
            Destroy(gameObject);
        }
    }
}
