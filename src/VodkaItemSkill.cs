/*
 * Item skill that adds an ExtraHpBuff with value 0.3 for itemData.Duration seconds when started.
 * It stays unavailable until a coroutine on the controller waits that long and calls EndSkill.
 */
using UnityEngine;
using System.Collections;

public class VodkaItemSkill : ItemSkillBase
{
    public VodkaItemSkill(ItemData itemData, SpecialSkillsController controller)
        : base(itemData, controller)
    {
    }

    protected override void InitialParameters()
    {
    }

    public override void StartSkill()
    {
        base.StartSkill();
        
        ExtraHpBuff buff = new ExtraHpBuff(controller.GetComponent<CharacterStatus>());
        buff.duration = itemData.Duration;
        buff.buffValue = 0.3f;

        controller.GetComponent<PlayerBuffManager>().AddBuff(buff);

        // StartCoroutine belongs to MonoBehaviour, so the controller hosts the timer that ends the
        // skill after itemData.Duration seconds.
        controller.StartCoroutine(WaitForBuffEnd());

        // set skill status
        avaliable = false;

        // end animation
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
