/*
 * Using the item adds an ExtraAttackBuff of 0.3 to the caster for itemData.Duration seconds. The
 * item stays unavailable until a coroutine waiting the same time calls EndSkill. No animation
 * plays, so OnEndSkillAnimation is reported at once.
 */
using UnityEngine;
using System.Collections;

public class CigarItemSkill : ItemSkillBase
{   
    public CigarItemSkill(ItemData itemData, SpecialSkillsController controller) : base(itemData, controller)
    {
    }

    protected override void InitialParameters()
    {
    }

    public override void StartSkill()
    {
        base.StartSkill();
        ExtraAttackBuff buff = new ExtraAttackBuff(controller.GetComponent<CharacterStatus>());
        buff.duration = itemData.Duration;
        buff.buffValue = 0.3f;
        controller.GetComponent<PlayerBuffManager>().AddBuff(buff);
        
        controller.StartCoroutine(WaitForBuffEnd());
        
        avaliable = false;
		
		controller.OnEndSkillAnimation();
    }

    public override void EndSkill()
    {
        avaliable = true;
    }

    IEnumerator WaitForBuffEnd()
    {
        yield return new WaitForSeconds(itemData.Duration);
        EndSkill();
    }
}
