/*
 * A spinning pickup that, when eaten, counts the pickup and gives the player the extra-HP buff at
 * extraHpRate for duration seconds.
 */
using UnityEngine;

public class WineItem : EatableItem {
    public float extraHpRate;
    public float duration;
    public float rotSpeed;

    void Update() {
        transform.localEulerAngles = new Vector3(0, transform.localEulerAngles.y + Time.deltaTime * rotSpeed, 0);
    }
    protected override void OnEaten(GameObject eater) {
        Counter.OnGetItem(itemID);
        eater.GetComponent<PlayerController>().OnTryAddBuff(PlayerBuff.ExtraHp, duration, extraHpRate);
        base.OnEaten(eater);
    }
}
