/*
 * Runs a state machine whose states are separate ZombieAIState components registered under their
 * ZombieState key. At most one state script is enabled at a time, and SetState switches by
 * disabling the old script and enabling the new one. States register themselves, disabled, before
 * use, and the controller disables itself in Start if none did. It also sets legacy animation
 * layers, plays sounds and reports kills to the spawner.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

[RequireComponent(typeof(Animation))]
[RequireComponent(typeof(PlayerMovementMoter))]
public class ZombieAIStateController : MonoBehaviour
{
    public ZombieState defaultState;
    public SoundFXController soundFx;

    [HideInInspector]
    public ZombieSpawnManager spawner;

    //sound
    public AudioClip attackSound;
    public AudioClip dieSound;
    public AudioClip woundSound;

    //animation
    public AnimationClip idleAnim;
    public AnimationClip birthAnim;
    public AnimationClip deadAnim;
    public AnimationClip runAnim;
    public AnimationClip walkAnim;
    public AnimationClip attackAnim;
    public AnimationClip woundAnim;

    public PlayerMovementMoter motionController;
    private Dictionary<ZombieState, ZombieAIState> states;

    private ZombieAIState activeStateScript;
    public ZombieState CurrentState
    {
        get
        {
            if (!activeStateScript)
            {
                // Before any SetState, the configured default state is reported.
                return defaultState;
            }
            return activeStateScript.State;
        }
    }

    void Awake()
    {
        motionController = GetComponent<PlayerMovementMoter>();
        InitAnimationState();
    }

    void Start()
    {
        if (states == null || states.Count == 0)
        {
            enabled = false;
        }
    }

    public void RegisterState(ZombieAIState stateScript)
    {
        if (states == null)
        {
            states = new Dictionary<ZombieState, ZombieAIState>();
        }
        // Duplicate registrations keep the first script for a state, but the later script is still
        // disabled.
        if (!states.ContainsKey(stateScript.State))
        {
            states.Add(stateScript.State, stateScript);
        }
        stateScript.enabled = false;
    }

    public void SetState(ZombieState state)
    {
        if (activeStateScript != null)
        {
            if (activeStateScript.State == state)
            {
                // Setting the current state again does nothing, so its OnEnable is not rerun.
                return;
            }
            activeStateScript.enabled = false;
        }

        if (!states.ContainsKey(state))
        {
            Debug.LogWarning(name + " No " + state + " script attached");
            // An unknown state falls back to defaultState, which must itself be registered.
            activeStateScript = states[defaultState];
        }
        else
        {
            if (state == ZombieState.HitBack)
            {
                ((ZombieAIOnHitState)states[state]).lastState = activeStateScript.State;
            }
            if (state == ZombieState.Dying || state == ZombieState.DieBlasting)
            {
                // Both Dying and DieBlasting schedule the kill report to the spawner.
                StartCoroutine(SendDelayKilledInfo());
            }
            activeStateScript = states[state];
        }

        activeStateScript.enabled = true;
    }

    public bool HasState(ZombieState checkState)
    {
        foreach (var state in states.Keys)
        {
            if (state == checkState)
            {
                return true;
            }
        }
        return false;
    }

    public void PlayZombieSound(AudioClip clip)
    {
        // A new clip is dropped while another is playing, so zombie sounds do not overlap.
        if (!soundFx.IsPlaying)
        {
            soundFx.PlayOneShot(clip, 0);
        }
    }

    IEnumerator SendDelayKilledInfo()
    {
        GetComponent<EnemyStatus>().ShowHealthBar = false;
        // The bar hides immediately; the spawner's OnZombieKilled message is sent half a second
        // later.
        yield return new WaitForSeconds(0.5f);
        spawner.SendMessage("OnZombieKilled", gameObject);
    }

    private void InitAnimationState()
    {
        var anim = animation;
        anim.Stop();
        if (attackAnim)
        {
            // Legacy animation gives higher layers precedence, so death (4) overrides birth (3),
            // wound (2) and attack (1), and all of these override base-layer locomotion.
            anim[attackAnim.name].layer = 1;
        }
        if (woundAnim)
        {
            anim[woundAnim.name].layer = 2;
        }
        if (birthAnim)
        {
            anim[birthAnim.name].layer = 3;
        }
        if (deadAnim)
        {
            anim[deadAnim.name].layer = 4;
        }
    }
}
