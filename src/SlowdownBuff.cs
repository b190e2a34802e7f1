/*
 * Adds buffValue to the enemy's SpeedPer on begin and subtracts the same amount on end, with a
 * slow effect attached meanwhile.
 */
using UnityEngine;

// 减速（红烟）：移动速度比例加上 buffValue（负值），离开烟雾时移除
public class SlowdownBuff : ZombieBuffBase
{
	private EnemyStatus status;
	private GameObject fx;

	public SlowdownBuff(ZombieBuffManager buffManager) : base(ZombieBuff.Slowdown, buffManager)
	{
	}

	public override void OnBuffBegin()
	{
		status = buffManager.GetComponent<EnemyStatus>();
		status.SpeedPer += buffValue;
		fx = buffManager.AttachFX("Buff/Buff_slow");
	}

	public override void OnBuffEnd()
	{
		status.SpeedPer -= buffValue;
		if (fx != null)
			Object.Destroy(fx);
	}
}
