/*
 * Wraps one candidate target for an enemy and derives, relative to the owner's transform, a flat
 * direction, an edge distance and a hate score. UpdateValue must be called to refresh these as
 * both objects move.
 */
using UnityEngine;

public class AvaliableTarget
{
    public DamagableObject targetInfo;
    public Transform targetTransform;
    public float accmDmg;

    //calculated field
    private float distance;
    private float hateValue;
    private Vector3 toTarget;
    private Transform self;

    public AvaliableTarget(GameObject target, Transform self)
    {
        targetInfo = target.GetComponent<DamagableObject>();
        targetTransform = target.transform;
        accmDmg = 0;
        this.self = self;
        CalcDistance();
    }

    public AvaliableTarget() { }

    public bool IsNull
    {
        get
        {
            // Unity's overloaded equality makes destroyed objects compare as null here too.
            return targetInfo == null || targetTransform == null;
        }
    }

    public float Distance
    {
        get { return distance; }
    }

    public float HateValue
    {
        get { return hateValue; }
    }

    public Vector3 toDir
    {
        get { return toTarget; }
    }

    /// <summary>
    /// Distance is computed first because the hate score subtracts it.
    /// </summary>
    public void UpdateValue()
    {
        CalcDistance();
        CalcHateValue();
    }

    private void CalcDistance()
    {
        if (targetTransform)
        {
            var dx = targetTransform.position.x - self.position.x;
            var dz = targetTransform.position.z - self.position.z;
            toTarget.x = dx;
            toTarget.z = dz;
            toTarget.Normalize();
            // Height is ignored and the result is measured to the target's edge, so it goes
            // negative inside selfRadium; toTarget's y stays 0.
            distance = Mathf.Sqrt(dx * dx + dz * dz) - targetInfo.selfRadium;
        }
        else
        {
            toTarget = Vector3.zero;
            distance = float.PositiveInfinity;
        }
    }

    private void CalcHateValue()
    {
        // Example: accmDmg 10, baseHate 5, hateCoeff 2 and distance 8 give (10 + 5) * 2 - 8 = 22.
        // hateValue stays 0 until the first UpdateValue.
        hateValue = (accmDmg + targetInfo.baseHate) * targetInfo.hateCoeff - distance;
    }
}
