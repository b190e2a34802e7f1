/*
 * Casts a slowing smoke skill. StartSkill plays the skill_5016 animation, locks movement and hides
 * the gun renderers. When the animation ends, WaitForAnimEnd spawns the smoke prefab at the caster
 * with the skill's range, duration and slow rate, restores the guns and returns movement if the
 * caster is alive. A timeLeft countdown in UpdateSkill drives DurationPercentage and calls
 * EndSkill.
 */
using UnityEngine;
using System.Collections;

public class RedSmokeSkill : SkillBase
{
    private float duration,rate,range; 
    private float timeLeft; 

    public RedSmokeSkill(int level, SkillData skillData, SpecialSkillsController controller)
        : base(level, skillData, controller)
    { }

    public override float DurationPercentage
    {
        get
        {
            // Goes from 0 at cast to 1 when the countdown ends; with duration 10 and timeLeft 2.5
            // it returns 0.75. It can go slightly past 1 on the last frame.
            return 1f - timeLeft / duration;
        }
    }

    protected override void InitialParameters()
    {
        range = param[0];
        // param[1] is turned into its complement; 0.3 gives a rate of 0.7, which the smoke
        // receives as speedPer -0.7.
        rate = 1 - param[1];
        duration = param[2];
    }

    public override void StartSkill()
    {
        CharacterStatus charStatus = controller.GetComponent<CharacterStatus>();

        // Voice
        charStatus.PlayCharSoundFX(charStatus.adiSkills[1]);

        AnimationState state = controller.animation["skill_5016"];
        // Layer 8 lets the skill animation override lower layers, and time 0 restarts it from the
        // beginning.
        state.layer = 8;
        state.time = 0;
        controller.animation.Blend("skill_5016", 1f, 0.1f);

        // The caster cannot move or be pushed while casting; WaitForAnimEnd undoes this.
        controller.rigidbody.isKinematic = true;
        controller.GetComponent<PlayerMovementMoter>().IsActive = false;

        Transform[] gunTs = controller.GetComponent<Weapon>().gunTransforms;
        foreach (Transform t in gunTs)
        {
            if (t)
            {
                Renderer[] renderers = t.GetComponentsInChildren<Renderer>();
                foreach (Renderer r in renderers)
                    r.enabled = false;
            }
        }
        controller.StartCoroutine(WaitForAnimEnd());

        timeLeft = duration;
        active = true;
        avaliable = false;
    }

    public override void UpdateSkill()
    {
        base.UpdateSkill();

        if (!active)
            return;

        // Counts down once per frame while active; EndSkill runs on the first frame where timeLeft
        // is 0 or less.
        if (timeLeft > 0)
            timeLeft -= Time.deltaTime;
        else
            EndSkill();
    }

    public override void EndSkill()
    {
        active = false;
    }

    IEnumerator WaitForAnimEnd()
    {
        // Waits for the full length of the animation before the smoke appears.
        yield return new WaitForSeconds(controller.animation["skill_5016"].length);

        GameObject smokeArea = Object.Instantiate(Resources.Load("Skill/SkillFX_5016")) as GameObject;
        smokeArea.transform.position = controller.transform.position;
        smokeArea.GetComponent<RedSmokeTrigger>().duration = duration;
        smokeArea.GetComponent<RedSmokeTrigger>().range = range;
        smokeArea.GetComponent<RedSmokeTrigger>().speedPer = -rate;
        Transform[] gunTs = controller.GetComponent<Weapon>().gunTransforms;
        foreach (Transform t in gunTs)
        {
            if (t)
            {
                Renderer[] renderers = t.GetComponentsInChildren<Renderer>();
                foreach (Renderer r in renderers)
                {
                    // MuzzleFlash renderers stay hidden when the guns are shown again.
                    if(r.name != "MuzzleFlash")
                        r.enabled = true;
                }
            }
        }

        // Movement and physics come back only if the caster is still alive.
        if (controller.GetComponent<CharacterStatus>().alive)
        {
            controller.rigidbody.isKinematic = false;
            controller.GetComponent<PlayerMovementMoter>().IsActive = true;
        }

        controller.OnEndSkillAnimation();
    }
}
