/*
 * Using the item gives the caster a ShieldBuff of value 100000 for itemData.Duration seconds. The
 * item stays unavailable until WaitForEffectEnd, waiting the same time, calls EndSkill. Nothing is
 * animated, so OnEndSkillAnimation is reported at once.
 */
using UnityEngine;

using System.Collections;

public class ShieldItemSkill : ItemSkillBase
{   
    private CharacterStatus status;

    public ShieldItemSkill(ItemData itemData, SpecialSkillsController controller) : base(itemData, controller)
    {
    }

    protected override void InitialParameters()
    {
    }

    public override void StartSkill()
    {
        base.StartSkill();
        
        status = controller.GetComponent<CharacterStatus>();
        ShieldBuff buff = new ShieldBuff(status);
        buff.buffValue = 100000;
        buff.duration = itemData.Duration;
        status.buffManager.AddBuff(buff);
        controller.StartCoroutine(WaitForEffectEnd());
        
        avaliable = false;
		
		controller.OnEndSkillAnimation();
    }
    
    IEnumerator WaitForEffectEnd()
    {
        yield return new WaitForSeconds(itemData.Duration);
        
        EndSkill();
    }

    public override void EndSkill()
    {
        avaliable = true;
    }
}
