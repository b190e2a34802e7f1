/*
 * Item skill that adds an ExtraGoldBuff with value 1.0 for itemData.Duration seconds when started.
 * It then marks itself unavailable and becomes available again when a coroutine's wait of the same
 * duration ends.
 */
using System.Collections;
using UnityEngine;

public class ExtraGold2ItemSkill : ItemSkillBase
{
    public ExtraGold2ItemSkill(ItemData itemData, SpecialSkillsController controller)
        : base(itemData, controller)
    {
    }

    protected override void InitialParameters()
    {
    }

    public override void StartSkill()
    {
        base.StartSkill();
        
        ExtraGoldBuff buff = new ExtraGoldBuff(controller.GetComponent<CharacterStatus>());
        buff.buffValue = 1.0f;
        buff.duration = itemData.Duration;

        controller.GetComponent<PlayerBuffManager>().AddBuff( buff );

        // StartCoroutine is a MonoBehaviour method, so the timer runs on the controller. Its wait
        // uses the same itemData.Duration as the buff.
        controller.StartCoroutine(WaitForBuffEnd());

        avaliable = false;

        // done with activating the item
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
