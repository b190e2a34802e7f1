/*
 * Adds buffValue to EnemyStatus.SpeedPer on begin and subtracts it on end, using the status cached
 * at begin, so begin must come first.
 */
using UnityEngine;

// 狂暴：移动速度比例增加 buffValue，直到死亡
public class MadBuff : ZombieBuffBase
{
	private EnemyStatus status;

	public MadBuff(ZombieBuffManager buffManager) : base(ZombieBuff.Mad, buffManager)
	{
	}

	public override void OnBuffBegin()
	{
		status = buffManager.GetComponent<EnemyStatus>();
		status.SpeedPer += buffValue;
	}

	public override void OnBuffEnd()
	{
		status.SpeedPer -= buffValue;
	}
}
