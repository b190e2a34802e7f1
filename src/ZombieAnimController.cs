/*
 * Drives a zombie's legacy Animation clips. Start stops everything, zeroes and disables each clip,
 * and sets layers: movement and idle on 0, dead on 1 and birth on 2, so higher layers override
 * lower ones. Pressing B while not alive plays idle under the birth clip. Update then watches the
 * birth clip and hands off to EndBirth, which fades it out and marks the zombie alive.
 */
using UnityEngine;

public class ZombieAnimController : MonoBehaviour
{
    public AnimationClip idle;
    public AnimationClip birth;
    public AnimationClip dead;
    public AnimationClip run;
    public AnimationClip walk;
    public AnimationClip attack;

    bool alive;
    bool birthing;

    void Start()
    {
        animation.Stop();

        animation[idle.name].weight = 0f;
        animation[idle.name].enabled = false;
        animation[idle.name].layer = 0;


        animation[run.name].weight = 0f;
        animation[run.name].enabled = false;
        animation[run.name].layer = 0;

        animation[walk.name].weight = 0f;
        animation[walk.name].enabled = false;
        animation[walk.name].layer = 0;

        animation[attack.name].weight = 0f;
        animation[attack.name].enabled = false;
        animation[attack.name].layer = 0;

        animation[birth.name].weight = 0f;
        animation[birth.name].enabled = false;
        animation[birth.name].layer = 2;

        animation[dead.name].weight = 0f;
        animation[dead.name].enabled = false;
        animation[dead.name].layer = 1;
    }

    void Update()
    {
        if (!alive && Input.GetKeyUp(KeyCode.B))
        {
            OnBirth();
        }

        // Fires 0.4 s before the clip's end so that the 0.4 s fade in EndBirth finishes at the
        // clip's end; a 2 s clip triggers once its time passes 1.6 s.
        if (birthing && animation[birth.name].time > birth.length - 0.4f)
        {
            EndBirth();
        }
    }

    public void OnBirth()
    {
        birthing = true;

        animation.Play(idle.name);

        animation[birth.name].weight = 1f;
        animation[birth.name].enabled = true;
    }

    void EndBirth()
    {
        animation.Blend(birth.name, 0f, 0.4f);
        birthing = false;
        alive = true;
    }

    public void OnDead()
    {

    }

    public void Walk()
    {

    }

    public void Run()
    {

    }

    public void Idle()
    {
        animation.CrossFade(idle.name, 0.3f);
    }

    public void OnAttack()
    {

    }
}
