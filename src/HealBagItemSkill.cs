/*
 * Heals the caster by 999 HP, capped at MaxHp, and shows an effect 1 unit above the caster.
 * WaitForCD makes the item available again at the end of the frame, then removes the effect 2 s
 * later.
 */
using UnityEngine;

using System.Collections;

public class HealBagItemSkill : ItemSkillBase
{   
    private int healHp;

    private GameObject fx;

    public HealBagItemSkill(ItemData itemData, SpecialSkillsController controller) : base(itemData, controller)
    {
    }

    protected override void InitialParameters()
    {
        healHp = 999;
    }

    public override void StartSkill()
    {
        base.StartSkill();
        
		fx = Object.Instantiate(Resources.Load("Skill/SkillFX_5015")) as GameObject;
        fx.transform.parent = controller.transform;
        fx.transform.localPosition = new Vector3(0,1,0);
        
        controller.StartCoroutine(WaitForCD());
        
        CharacterStatus status = controller.GetComponent<CharacterStatus>();
         
        status.CurrentHp += healHp;
        
        // Clamp: CurrentHp 50 with MaxHp 300 becomes 1049, then 300.
        if (status.CurrentHp > status.MaxHp)
            status.CurrentHp = status.MaxHp;
        
        avaliable = false;
		
		controller.OnEndSkillAnimation();
    }

    public override void EndSkill()
    {
        avaliable = true;
    }

    IEnumerator WaitForCD()
    {
        yield return new WaitForEndOfFrame();
        EndSkill();
        
        yield return new WaitForSeconds(2);
        
        // Checked because the effect may already be destroyed by the time the wait ends.
        if (fx)
        {
            Object.Destroy(fx);   
        }
    }
}
