/*
 * Drives the player's legacy Animation component through a small hierarchy of states: an Alive
 * machine runs a Move layer and a Shoot layer side by side every frame, and a Die state plays the
 * death clip and reports the death once it has run. Every state reaches the shared PlayerAnimation
 * through animController and reaches its siblings through superState. MoveAnimState reads
 * ShootAnimState.Active to choose between a directional clip and the generic run, so Shoot must be
 * registered in the same parent. OnEnterState sets up each clip's enabled flag and weight,
 * StateUpdate blends the weights each frame, and OnExitState resets them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


[Serializable]
public class MoveAnimation
{
    /// <summary>
    /// Clip played when the player's movement matches this entry's speed and heading.
    /// </summary>
    public AnimationClip clip;
    /// <summary>
    /// Reference velocity of the clip; Init flattens it to the horizontal plane.
    /// </summary>
    public Vector3 velocity;
    [HideInInspector]
    public float weight;
    [HideInInspector]
    public bool currentBest;
    /// <summary>
    /// Horizontal speed set by Init and compared with animController.speed when choosing the best
    /// clip.
    /// </summary>
    [HideInInspector]
    public float speed;
    /// <summary>
    /// Horizontal heading set by Init and compared with animController.angle when choosing the best
    /// clip.
    /// </summary>
    [HideInInspector]
    public float angle;

    /// <summary>
    /// Must run before MoveAnimState reads speed and angle, or both stay 0. Example: velocity (3,
    /// 5, 4) becomes (3, 0, 4), which gives speed 5.
    /// </summary>
    public void Init()
    {
        velocity.y = 0;
        speed = velocity.magnitude;
        angle = PlayerAnimation.HorizontalAngle(velocity);
    }
}

/// <summary>
/// Base for leaf states: holds the name, the shared PlayerAnimation and the parent machine, and its
/// lifecycle methods do nothing unless overridden.
/// </summary>
public class AnimStateBase : IState
{
    protected StateName stateName;
    protected PlayerAnimation animController;
    protected AnimStateMachineBase superState;
    protected AnimStateBase(PlayerAnimation anim, StateName stateName)
    {
        animController = anim;
        this.stateName = stateName;
    }

    #region IState Members

    public StateName Name
    {
        get
        {
            return stateName;
        }
    }


    public IStateMachine SuperState
    {
        get { return superState; }
        // The cast yields null for any parent that is not an AnimStateMachineBase, so such a leaf
        // loses its parent link.
        set { superState = value as AnimStateMachineBase; }
    }

    public virtual void OnEnterState()
    {
    }

    public virtual void StateUpdate()
    {
    }

    public virtual void OnExitState()
    {
    }

    #endregion

}

/// <summary>
/// A state that also owns child states keyed by name, so machines can be nested inside other
/// machines.
/// </summary>
public class AnimStateMachineBase : IState, IStateMachine
{

    protected StateName stateName;
    protected PlayerAnimation animController;
    protected AnimStateMachineBase superState;
    public Dictionary<StateName, IState> states;
    protected AnimStateMachineBase(PlayerAnimation anim, StateName name)
    {
        animController = anim;
        stateName = name;
        states = new Dictionary<StateName, IState>();
    }

    #region IState Members

    public StateName Name
    {
        get
        {
            return stateName;
        }
    }

    public IStateMachine SuperState
    {
        get { return superState; }
        set { superState = value as AnimStateMachineBase; }
    }

    #endregion

    #region IStateMachine Members

    /// <summary>
    /// Duplicate names are ignored: the first state registered under a name keeps the slot, and a
    /// later one gets no parent.
    /// </summary>
    public void RegisterState(IState state)
    {
        if (!states.ContainsKey(state.Name))
        {
            states.Add(state.Name, state);
            state.SuperState = this;
        }
    }

    /// <summary>
    /// Empty here, and AliveAnimStateMachine does not override it because it runs all of its
    /// children at once.
    /// </summary>
    public virtual void SetState(StateName stateName)
    {
    }

    /// <summary>
    /// Throws KeyNotFoundException for an unregistered name; MoveAnimState depends on Shoot being
    /// registered in the same machine.
    /// </summary>
    public virtual IState GetState(StateName stateName)
    {
        return states[stateName];
    }

    public virtual void OnEnterState()
    {
    }

    public virtual void StateUpdate()
    {
    }

    public virtual void OnExitState()
    {
    }

    #endregion
}

public class MoveAnimState : AnimStateBase
{
    public MoveAnimState(PlayerAnimation playerAnim)
        : base(playerAnim, StateName.Move)
    {
    }

    /// <summary>
    /// Smoothed idle weight in the range 0..1, reset to 0 on enter.
    /// </summary>
    float idleWeight;
    /// <summary>
    /// Seconds spent standing still while not shooting, used to trigger the rest clip.
    /// </summary>
    float restTime;

    /// <summary>
    /// The walk factor ramps from 0 at speed 0.5 to 1 at speed 2; idle is fully on below 0.5 and
    /// fully off above 2.
    /// </summary>
    float minWalkSpeed = 0.5f;
    float maxIdleSpeed = 2;
    /// <summary>
    /// Directional clip chosen on the last update, kept so the next choice can favour it.
    /// </summary>
    MoveAnimation bestAnimation;

    public override void OnEnterState()
    {
        idleWeight = 0;
        bestAnimation = null;
        foreach (MoveAnimation moveAnim in animController.moveAnimations)
        {
            animController.animation[moveAnim.clip.name].enabled = true;
        }
        animController.animation[animController.run.name].enabled = true;
        animController.animation[animController.run.name].weight = 0;
        animController.animation[animController.idle.name].enabled = true;
        // The idle weight starts at 1 here, but the first update replaces it with the smoothed
        // idleWeight, which starts from 0.
        animController.animation[animController.idle.name].weight = 1;
    }

    public override void StateUpdate()
    {
        // While shooting, the rest clip is stopped outright so it never overlaps the shoot pose.
        if (((ShootAnimState)superState.GetState(StateName.Shoot)).Active)
        {
            animController.animation.Stop(animController.rest.name);
        }

        // Each call moves the walk factor (1 - idleWeight) 10% of the way toward InverseLerp(0.5,
        // 2, speed), so the smoothing happens per call, not per second. Example: speed 1.25 gives
        // a target of 0.5; from idleWeight 1 the walk factor becomes 0.05, so idleWeight becomes
        // 0.95.
        idleWeight = 1-Mathf.Lerp(1-idleWeight, Mathf.InverseLerp(minWalkSpeed, maxIdleSpeed, animController.speed), 0.1f);
        animController.animation[animController.idle.name].weight = idleWeight;

        if (animController.speed > 0)
        {
            restTime = 0;
            // While shooting and moving, the generic run is muted and the directional clip closest
            // to the current motion is played instead.
            if (((ShootAnimState)superState.GetState(StateName.Shoot)).Active)
            {
                //从射击转到移动
                animController.animation[animController.run.name].weight = 0f;

                float min = Mathf.Infinity;
                foreach (MoveAnimation moveAnim in animController.moveAnimations)
                {
                    float angleDelta = Mathf.Abs(Mathf.DeltaAngle(animController.angle, moveAnim.angle));
                    float speedDelta = Mathf.Abs(animController.speed- moveAnim.speed);

                    // The score adds the heading difference in degrees to the speed difference.
                    // Example: 20 degrees off plus 1 unit of speed off gives 21.
                    float delta = angleDelta + speedDelta;
                    if (moveAnim == bestAnimation)
                    {
                        // The current best gets a 10% discount (21 becomes 18.9), so near-equal
                        // clips don't flicker back and forth from frame to frame.
                        delta *= 0.9f;
                    }

                    if (delta < min)
                    {
                        bestAnimation = moveAnim;
                        min = delta;
                    }
                }
                // moveAnimations must not be empty, or bestAnimation stays null and this line
                // throws. StopSameLayer stops the other clips on the same layer while this clip
                // fades in over 0.2 s.
                animController.animation.CrossFade(bestAnimation.clip.name,0.2f, PlayMode.StopSameLayer);
                // Playback rate follows the real speed. Example: player speed 3 with a clip
                // velocity of magnitude 2 plays the clip at 1.5x.
                animController.animation[bestAnimation.clip.name].speed = animController.speed / bestAnimation.velocity.magnitude;
            }else//从站立转到移动
            {
                // When not shooting, run takes whatever weight idle leaves (idleWeight 0.3 gives
                // run 0.7), and any rest clip still playing fades out.
                animController.animation[animController.run.name].weight = 1 - idleWeight;
                if (animController.animation[animController.rest.name].weight > 0)
                {
                    animController.animation.Blend(animController.rest.name, 0, 0.2f);
                }
            }
        }else
        {
            // Standing still: run fades out over 0.2 s.
            animController.animation.Blend(animController.run.name, 0, 0.2f);
            if (((ShootAnimState)superState.GetState(StateName.Shoot)).Active)
            {
                // While shooting in place, the idle clip is held at its first frame, and restTime
                // does not grow.
                animController.animation[animController.idle.name].time = 0;
            }else
            {
                restTime += Time.deltaTime;
            }
            // Cleared so the next time the player moves, the choice starts fresh without the 10%
            // bonus.
            bestAnimation = null;
        }
        // Rest starts after standing for more than twice its length. Example: a 3 s rest clip
        // starts after more than 6 s, and the timer restarts so the rest repeats.
        if (restTime >animController.rest.length*2)
        {
            animController.animation.Blend(animController.rest.name, 1);
            restTime = 0;
        }
    }

    /// <summary>
    /// Leaves the move and run clips enabled at weight 0 and disables idle, with idle's weight set
    /// back to 1 for the next enter.
    /// </summary>
    public override void OnExitState()
    {
        foreach (MoveAnimation moveAnim in animController.moveAnimations)
        {
            animController.animation[moveAnim.clip.name].enabled = true;
            animController.animation[moveAnim.clip.name].weight = 0;
        }
        animController.animation[animController.run.name].enabled = true;
        animController.animation[animController.run.name].weight = 0;
        animController.animation[animController.idle.name].enabled = false;
        animController.animation[animController.idle.name].weight = 1;
    }
}

public class ShootAnimState : AnimStateBase
{
    /// <summary>
    /// True from the start of a shot until the shot or reload ends; MoveAnimState reads it through
    /// Active.
    /// </summary>
    public bool active;
    /// <summary>
    /// True while the reload clip plays; weapon.OnReloadComplete is called when it clears.
    /// </summary>
    public bool reloading;
    /// <summary>
    /// Set by OnNeedReload. In Once mode it is used up when the current shot clip finishes;
    /// otherwise it is used up on the next update.
    /// </summary>
    public bool needReload;
    /// <summary>
    /// True while a shot is in progress.
    /// </summary>
    public bool shoot;

    public ShootAnimState(PlayerAnimation playerAnim)
        : base(playerAnim, StateName.Shoot)
    {
    }

    public bool Active
    {
        get { return active; }
    }

    public override void OnEnterState()
    {
        active = false;
        // A reload left unfinished is completed on re-entry, so the weapon is not left mid-reload.
        if (reloading)
        {
            reloading = false;
            animController.weapon.OnReloadComplete();
        }
        needReload = false;
        shoot = false;

        animController.animation[animController.shoot.name].enabled = true;
        animController.animation[animController.reload.name].enabled = true;
        animController.animation[animController.shoot.name].weight = 0;
        animController.animation[animController.reload.name].weight = 0;
    }

    public override void StateUpdate()//射击状态处理
    {
        if (reloading)//换弹
        {
            // If the stick is released, the reload ends once less than 0.2 s of the clip remains.
            // Example: a 2 s clip ends past 1.8 s.
            if (!animController.rightJoystickActive && animController.animation[animController.reload.name].time > animController.reload.length-0.2f)
            {
                reloading = false;
                animController.weapon.OnReloadComplete();
                animController.animation.Blend(animController.reload.name, 0, 0.3f);
                active = false;
            }
            
            // A reload clip that has stopped by itself also counts as complete; active stays true
            // while the stick is held, so the next update can fire again.
            if (!animController.animation[animController.reload.name].enabled)
            {
                reloading = false;
                animController.weapon.OnReloadComplete();
                if (!animController.rightJoystickActive)
                {
                    active = false;
                }
            }
        }
        else//不换弹
        {
            // A shot starts only when the right stick is held, no shot or reload is pending, and
            // the facing dot the aim direction exceeds 0.9, which for unit vectors means within
            // about 26 degrees.
            if (!shoot && !needReload && animController.rightJoystickActive && Vector3.Dot((animController.transform.forward),animController.GetComponent<PlayerMovementMoter>().FaceDir) > 0.9f)//射击动作开始
            {
                //Attack action start.
                shoot = true;
                active = true;
                animController.weapon.OnStartShooting();
                animController.animation[animController.shoot.name].time = 0;
                animController.animation.Blend(animController.shoot.name, 1, 0.2f);
            }
            else//OnGoing
            {
                // In Once mode each shot clip plays to its end, and the checks below then choose
                // between a reload, a stop or another shot. Other wrap modes leave the clip
                // running until it is stopped here.
                if (animController.shoot.wrapMode == WrapMode.Once)
                {
                    // Releasing the stick ends the shot once less than 0.2 s of the clip remains.
                    if (!animController.rightJoystickActive && shoot && animController.animation[animController.shoot.name].time > animController.shoot.length-0.2f)//Attack action stop
                    {
                        active = false;
                        shoot = false;
                        animController.animation.Blend(animController.shoot.name, 0, 0.2f);
                    }

                    // A disabled shoot clip means the clip has finished playing.
                    if (!animController.animation[animController.shoot.name].enabled)//Attack action end
                    {
                        // A pending reload takes priority over firing again.
                        if (needReload)
                        {
                            reloading = true;
                            needReload = false;
                            shoot = false;
                            animController.animation.Blend(animController.reload.name, 1, 0.2f);
                        }else if(!animController.rightJoystickActive)
                        {
                            active = false;
                            shoot = false;
                        }else if(shoot)
                        {
                            animController.weapon.OnStartShooting();
                            animController.animation.Play(animController.shoot.name);
                        }
                    }
                }
                else
                {
                    // In the non-Once modes a reload interrupts the shot at once and stops the
                    // weapon firing.
                    if (needReload)//需要换弹
                    {
                        reloading = true;
                        needReload = false;
                        animController.animation.Blend(animController.reload.name, 1, 0.2f);
                        animController.animation.Blend(animController.shoot.name, 0, 0.2f);
                        animController.weapon.OnStopShooting();
                        shoot = false;
                    }else if(shoot && !animController.rightJoystickActive && animController.animation[animController.shoot.name].time > animController.shoot.length-0.2f)
                    {
                        shoot = false;
                        active = false;
                        animController.animation.Blend(animController.shoot.name, 0, 0.2f);
                        animController.weapon.OnStopShooting();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Always calls OnStopShooting, whether or not a shot was in progress.
    /// </summary>
    public override void OnExitState()
    {
        active = false;
        animController.animation[animController.shoot.name].weight = 0;
        animController.animation[animController.reload.name].weight = 0;
        animController.weapon.OnStopShooting();
    }

    /// <summary>
    /// Only raises the flag; StateUpdate starts the reload when the shot logic reaches it.
    /// </summary>
    public void OnNeedReload()
    {
        needReload = true;
    }
}
/// <summary>
/// Runs Move and then Shoot on every update instead of switching between them, so Move sees the
/// Active value left by the previous Shoot update.
/// </summary>
public class AliveAnimStateMachine : AnimStateMachineBase
{
    public AliveAnimStateMachine(PlayerAnimation anim)
        : base(anim, StateName.Alive)
    {
        RegisterState(new MoveAnimState(anim));
        RegisterState(new ShootAnimState(anim));
    }

    public override void OnEnterState()
    {
        // Move is entered before Shoot, and OnExitState keeps the same order.
        states[StateName.Move].OnEnterState();
        states[StateName.Shoot].OnEnterState();
    }

    public override void StateUpdate()
    {
        states[StateName.Move].StateUpdate();
        states[StateName.Shoot].StateUpdate();
    }

    public override void OnExitState()
    {
        states[StateName.Move].OnExitState();
        states[StateName.Shoot].OnExitState();
    }
}

public class DieAnimState : AnimStateBase
{
    public DieAnimState(PlayerAnimation anim)
        : base(anim, StateName.Die)
    {
    }

    public override void OnEnterState()
    {
        // Mutes the rebirth clip so it can't blend into the death animation.
        animController.animation[animController.rebirth.name].enabled = false;
        animController.animation[animController.rebirth.name].weight = 0;
        animController.animation[animController.dead.name].time = 0;
        animController.animation.Play(animController.dead.name);
        dead = false;
    }
    /// <summary>
    /// Makes OnDeath fire only once per entry; OnEnterState clears it.
    /// </summary>
    bool dead;
    public override void StateUpdate()
    {
        if (dead) return;
        // OnDeath is reported on the first update where the dead clip's time passes its length.
        if (animController.animation[animController.dead.name].time > animController.dead.length)
        {
            animController.GetComponent<PlayerController>().OnDeath();
            dead = true;
        }
    }

    public override void OnExitState()
    {
        // Mutes the dead clip so a later state starts from a clean pose.
        animController.animation[animController.dead.name].enabled = false;
        animController.animation[animController.dead.name].weight = 0;
    }
}
