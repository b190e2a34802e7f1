/*
 * Offline counterpart of the networked controllers: each action and event goes straight to the
 * PlayerControllerImp set through SetUse, with no protocol in between. Controller must therefore
 * be set before any of these methods run. Each override maps to one implementation call, for
 * example TryUseSkill to OnUseSkill and OnStartDying to OnProcessDying.
 */
using UnityEngine;

public class SinglePlayerController : PlayerController {

	public override void SetMoveDir(Vector2 dir) {
		Controller.SyncMoveDir(dir);
	}
	
	public override void SetFaceDir(Vector2 dir) {
		Controller.SyncShootDir(dir);
	}

	public override void TryUseSkill(int skillID) {
		// The level comes from the selected character's stored skill, as in the networked version,
		// but is passed without the byte cast.
		Controller.OnUseSkill(skillID, PlayerStoreData.Instance.SelectedChar.GetSkill(skillID).skillLevel);
	}

	public override void TryUseItem(int itemID) {
		Controller.OnUseItem(itemID);
	}

	public override void OnTryResurrection() {
		Controller.OnResurrection();
	}
	
	protected override void ApplyDamage(BuffDmgInfo atkInfo) {
		Controller.OnGetHurt(atkInfo.dmg, atkInfo.buff, atkInfo.applier);
	}
	
	protected override void ApplyDamage(BulletInfo bullet) {
		Controller.OnGetHurt(bullet.dmg, bullet.effect, bullet.shooter);
	}
	
	public override void OnStartDying () {
		Controller.OnProcessDying();
	}
	
	public override void OnDeath () {
		Controller.OnDeath();
	}
	
	public override void OnKilledEnemy (int exp) {
		Controller.OnKillZombie(exp);
	}
	
	public override void OnLevelUp (int lv) {
		Controller.OnPlayerLevelUp(lv);
	}

	public override void OnTryAddBuff(PlayerBuff buffID, float duration, float buffValue) {
		Controller.OnGetBuff(buffID, duration, buffValue);
	}
	
	public override void OnTryCollectGold (int gold) {
		Controller.OnGetGold(gold);
	}
	public override void OnTryHpRecovery (int recoverHp) {
		Controller.OnGetHeal(recoverHp);
	}
}
