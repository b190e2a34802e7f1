/*
 * A pickup that spins about its Y axis and, when eaten, counts the pickup and restores addHp to
 * the player before the base removes it.
 */
using UnityEngine;

public class HealPackItem : EatableItem {
    public int addHp;
    public float rotSpeed;

    void Update() {
        transform.localEulerAngles = new Vector3(0, transform.localEulerAngles.y + Time.deltaTime * rotSpeed, 0);
    }
    protected override void OnEaten(GameObject eater) {
        Counter.OnGetItem(itemID);
        eater.GetComponent<PlayerController>().OnTryHpRecovery(addHp);
        base.OnEaten(eater);
    }
}
