/*
 * A spinning pickup that, when eaten, counts the pickup and gives the player a speed-up buff of
 * addSpeedPer, 0.3 by default, for duration seconds, 10 by default.
 */
using UnityEngine;

public class ShoesItem : EatableItem {
    public float rotSpeed;
    public float addSpeedPer = 0.3f;
    public float duration = 10;

    void Update() {
        transform.localEulerAngles = new Vector3(0, transform.localEulerAngles.y + Time.deltaTime * rotSpeed, 0);
    }
    protected override void OnEaten(GameObject eater) {
        Counter.OnGetItem(itemID);
        eater.GetComponent<PlayerController>().OnTryAddBuff(PlayerBuff.SpeedUp, duration, addSpeedPer);
        base.OnEaten(eater);
    }
}
