/*
 * Drives a skill button's look: the cooldown and duration masks fill from 1 down to 0 as progress
 * grows, and IsEnable switches clicks and both masks together.
 */
using UnityEngine;

public class SkillButton : MonoBehaviour {

    public int skillID;
    public UISprite skillIcon; //技能图标
    public UISprite cdMask; //冷却时间遮罩 从1-0
    public UISprite durationMask;//持续时间遮罩，从1-0

    public float CD
    {
        set
        {
            // The value is inverted, so CD 0.25 gives a fill of 0.75 and CD 1 clears the mask.
            cdMask.fillAmount = 1-value;
        }
    }

    public float Duration
    {
        set
        {
            durationMask.fillAmount = 1 - value;
        }
    }

    public bool IsEnable
    {
        set
        {
            // Enabling clears both masks and turns the collider on; disabling fills them fully and
            // turns clicks off. Null checks let a button lack any of these parts.
            if (value)
            {
                if (collider)
                {
                    collider.enabled = true;
                }

                if (cdMask)
                {
                    cdMask.fillAmount = 0;
                }

                if(durationMask)
                {
                    durationMask.fillAmount = 0;
                }
            }
            else
            {
                if (collider)
                {
                    collider.enabled = false;
                }

                if (cdMask)
                {
                    cdMask.fillAmount = 1;
                }

                if(durationMask)
                {
                    durationMask.fillAmount = 1;
                }
            }
        }
    }
}
