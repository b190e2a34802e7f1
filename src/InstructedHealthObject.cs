/*
 * Adds a life bar, the "LifeBar" child of the indicator UI, whose width follows a 0 to 1 health
 * fraction.
 */
using UnityEngine;

public class InstructedHealthObject : InstructedObject
{
    protected UISprite healthBar;

    public InstructedHealthObject(Transform trans, GameObject instructUI)
        : base(trans, instructUI)
    {
        healthBar = instructUI.transform.FindChild("LifeBar").GetComponent<UISprite>();
    }

    public void SetHealthPercentage(float healthPercentage)
    {
        if (healthPercentage < 0.01f)
        {
            healthBar.transform.localScale = new Vector3(1, 12f, 1); // kick the white 'no health texture' out of the hpBar
        }
        else
        {
            // Width is 60 times the fraction, so 0.5 gives 30.
            healthBar.transform.localScale = new Vector3(60 * healthPercentage, 12f, 1);
        }
    }
}
