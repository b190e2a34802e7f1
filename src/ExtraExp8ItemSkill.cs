/*
 * Using the item adds an ExtraExpBuff with buffValue 8 to the caster for itemData.Duration
 * seconds. The item stays unavailable until a coroutine of the same length calls EndSkill. No
 * animation plays, so OnEndSkillAnimation is reported immediately.
 */
using UnityEngine;
using System.Collections;

public class ExtraExp8ItemSkill : ItemSkillBase
{   
    public ExtraExp8ItemSkill(ItemData itemData, SpecialSkillsController controller) : base(itemData, controller)
    {
    }

    protected override void InitialParameters()
    {
    }

    public override void StartSkill()
    {
        base.StartSkill();
        ExtraExpBuff buff = new ExtraExpBuff(controller.GetComponent<CharacterStatus>());
        buff.duration = itemData.Duration;
        buff.buffValue = 8;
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
