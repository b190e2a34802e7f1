/*
 * Wandering state: the zombie walks at target speed 1 with the walk animation. It switches to
 * Chasing once the current target's edge distance falls under the alert range from monster data.
 */
using UnityEngine;

public class ZombieAIWonderState : ZombieAIState
{
    #region Fields

    public float   walkSpeed   = 1.0f;
    public  float   alertDist    = 6.0f;
	public float minTurnTime = 4.0f;
	public float maxTurnTime = 3.0f;

    #endregion

    #region Properties

    public float AlertRange {
        get {
            return alertDist;
        }
        set {
            alertDist = value;
        }
    }

    #endregion

    void Awake()
    {
        Init(ZombieState.Wondering);
    }

    void OnEnable()
    {
        animation.CrossFade(aiController.walkAnim.name);
        var status = GetComponent<EnemyStatus>();
        status.TargetSpeed = 1;
        // The alert range is overwritten from data on every entry, so the inspector's alertDist
        // only applies before the first entry.
        AlertRange = status.data.AlertRange;
    }

    void OnDisable()
    {
        animation.Blend(aiController.walkAnim.name, 0);
    }

    #region Methods

    protected override void OnStateDecision()
    {
        if (Controller.Target != null && AlertRange > Controller.Target.Distance) {
            Controller.SetState(ZombieState.Chasing);
        } 
    }

    void Update() {
        OnStateDecision();
        // Each frame asks the controller for a wander direction, then moves along the current
        // forward.
        Controller.SetWonderDir();
        aiController.motionController.MoveDir = transform.forward;
    }

    #endregion
}
