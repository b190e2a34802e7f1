/*
 * Breaks a wooden box. On destruction it plays its default animation, counts the destroyed object
 * and requests a drop. It then tints every child renderer with the damaged colour and removes its
 * collider so it takes no further hits.
 */
using UnityEngine;
using System.Collections;

public class WoodenBoxItem : DamagableItem {
    
    void OnItemDestroyed() {
        animation.Play();
        Counter.OnDestoryObj(objId);
        SendMessage("OnDropItem", SendMessageOptions.DontRequireReceiver);
        SetMainColor(DamagedColor);
        // 충돌체 제거
        Destroy(collider);
    }

    /// <summary>
    /// Tints all child renderers instead of only mainRender, so the flash works even when
    /// mainRender is unset.
    /// </summary>
    protected override IEnumerator OnHitChangeColor() {
        SetMainColor(onHitColor);
        yield return new WaitForSeconds(0.1f);
        
        SetMainColor(mainColor);
    }

    void SetMainColor(Color color) {
        foreach(Renderer r in GetComponentsInChildren<Renderer>()) {
            r.material.color = color;
        }
    }
}
