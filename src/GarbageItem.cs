/*
 * Plays damage and broken animations on a destructible prop as its life changes.
 */
using UnityEngine;

public class GarbageItem : DamagableItem{

    public override float Life {
        get {
            return base.Life;
        }
        set {
            base.Life = value;
            // Breaks at zero or below, darkening and disabling the component; any life still above
            // zero but under the maximum replays the damage animation on each change.
            if(Life <= 0) {
                animation.Play("broken");
                mainRender.material.color = DamagedColor;
                enabled = false;
            } else if(Life < MaxLife) {
                animation.Play("damage");
            }
        }
    }
}
