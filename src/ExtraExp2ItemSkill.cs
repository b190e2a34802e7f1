/*
 * Using the item adds an ExtraExpBuff with buffValue 2 to the caster for itemData.Duration
 * seconds. The item stays unavailable until a coroutine waiting the same time calls EndSkill. No
 * animation plays, so OnEndSkillAnimation is reported straight away.
 */
using UnityEngine;
using System.Collections;

public class ExtraExp2ItemSkill : ItemSkillBase
{   
    public ExtraExp2ItemSkill(ItemData itemData, SpecialSkillsController controller) : base(itemData, controller)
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
        buff.buffValue = 2;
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
