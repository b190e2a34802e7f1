/*
 * Stuns by borrowing the idle state: on begin it swaps idleTime for buffValue and forces Idle,
 * each update counts buffValue down, and on end it restores the saved idle time.
 */
using UnityEngine;

// 眩晕：僵尸原地停 buffValue 秒（进入 Idle 状态，Idle 时间设为眩晕时间）
public class StunBuff : ZombieBuffBase
{
	private ZombieAIIdleState idleState;
	private float normalIdleTime;
	private GameObject fx;

	public StunBuff(ZombieBuffManager buffManager) : base(ZombieBuff.Stun, buffManager)
	{
		// auto makes ZombieBuffManager call OnBuffUpdate on every frame.
		auto = true;
	}

	public override void OnBuffBegin()
	{
		idleState = buffManager.GetComponent<ZombieAIIdleState>();
		normalIdleTime = idleState.idleTime;
		idleState.idleTime = buffValue;
		buffManager.GetComponent<EnemyController>().SetState(ZombieState.Idle);
		fx = buffManager.AttachFX("Buff/Buff_Stun");
	}

	public override void OnBuffUpdate()
	{
		buffValue -= Time.deltaTime;
		if (buffValue <= 0)
			buffManager.RemoveBuff(buffType);
	}

	public override void OnBuffEnd()
	{
		idleState.idleTime = normalIdleTime;
		if (fx != null)
			Object.Destroy(fx);
	}
}
