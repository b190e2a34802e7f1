/*
 * A spinning pickup that, when eaten, counts the pickup and gives the player the damage-absorb
 * buff for duration seconds with a value of 10000.
 */
using UnityEngine;

public class ShieldItem : EatableItem {
    public float rotSpeed;
    public float duration;

    void Update() {
        transform.localEulerAngles = new Vector3(0, transform.localEulerAngles.y + Time.deltaTime * rotSpeed, 0);
    }
    protected override void OnEaten(GameObject eater) {
        Counter.OnGetItem(itemID);
        eater.GetComponent<PlayerController>().OnTryAddBuff(PlayerBuff.DmgAbsorb, duration, 10000f);
        base.OnEaten(eater);
    }
}
