/*
 * Extends the client controller so that game events, as well as input, go out as network protocols
 * tagged with this player's ViewID: gold, buffs, healing, damage, dying, kills and level-ups. None
 * of these methods change local state. OnDeath keeps the base behaviour of calling the
 * implementation.
 */
using UnityEngine;

public class ServerPlayerController : ClientPlayerController {

	public override void OnTryCollectGold (int gold) {
		NetworkManager.Instance.SendProtocol(new PlayerGetGold(NetView.ViewID, 0, gold), 0u);
	}

	public override void OnTryAddBuff(PlayerBuff buffID, float duration, float buffValue) {
		// The buff enum is sent as its int value.
		NetworkManager.Instance.SendProtocol(new PlayerGetBuff(NetView.ViewID, 0, (int)buffID, duration, buffValue), 0u);
	}

	public override void OnTryHpRecovery (int recoverHp) {
		NetworkManager.Instance.SendProtocol(new PlayerGetHeal(NetView.ViewID, 0, recoverHp), 0u);
	}

	protected override void ApplyDamage(BuffDmgInfo atkInfo) {
		// The attacker is identified by the ViewID of the WNetworkViewBase on the applier, so
		// every damage applier must carry one.
		NetworkManager.Instance.SendProtocol(new PlayerHurt(NetView.ViewID, 0, atkInfo.dmg, atkInfo.buff, atkInfo.applier.GetComponent<WNetworkViewBase>().ViewID), 0u);
	}
	protected override void ApplyDamage(BulletInfo bullet) {
		// Bullet damage identifies its source the same way, through the shooter's network view.
		NetworkManager.Instance.SendProtocol(new PlayerHurt(NetView.ViewID, 0, bullet.dmg, bullet.effect, bullet.shooter.GetComponent<WNetworkViewBase>().ViewID), 0u);
	}

	public override void OnStartDying () {
		NetworkManager.Instance.SendProtocol(new PlayerStartDying(NetView.ViewID, 0), 0u);
	}

	public override void OnKilledEnemy (int exp) {
		NetworkManager.Instance.SendProtocol(new PlayerKillZombie(NetView.ViewID, 0, exp), 0u);
	}
	

	public override void OnLevelUp (int lv) {
		NetworkManager.Instance.SendProtocol(new PlayerLevelUp(NetView.ViewID, 0, lv), 0u);
	}


}
