/*
 * Burning buff: attaches a fire effect on begin, counts three seconds down each update, then asks
 * the manager to remove it; the effect is destroyed on end.
 */
using UnityEngine;

// 燃烧：被火焰（效果码2）击中后身上着火 burnTime 秒；
// 持续伤害由火焰自己按时间施加（FireBurn 的第二次 ApplyDamage 带 duration）
public class BurnBuff : ZombieBuffBase
{
	private float burnTime = 3f;
	private GameObject fx;

	public BurnBuff(ZombieBuffManager buffManager) : base(ZombieBuff.Burning, buffManager)
	{
		auto = true;
	}

	public override void OnBuffBegin()
	{
		fx = buffManager.AttachFX("Buff/Buff_Burning");
	}

	public override void OnBuffUpdate()
	{
		burnTime -= Time.deltaTime;
		if (burnTime <= 0)
			buffManager.RemoveBuff(buffType);
	}

	public override void OnBuffEnd()
	{
		if (fx != null)
			Object.Destroy(fx);
	}
}
