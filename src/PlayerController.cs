/*
 * Base for routing player actions: input and game events arrive through virtual methods that do
 * nothing here. Subclasses either forward them to a PlayerControllerImp or send them over the
 * network. SetUse must be called before UnlockSkill, OnFinishResurrection or OnDeath, which call
 * the implementation directly.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour {
	private PlayerControllerImp impController;

	public PlayerControllerImp Controller {
		get { return impController; }
	}

	private CharacterStatus charState;
	protected CharacterStatus CharState {
		get {
			// Unity's bool check also fetches the component again if the cached one was destroyed.
			if (!charState) {
				charState = GetComponent<CharacterStatus>();
			}
			return charState;
		}
	}

	public virtual void SetUse(PlayerControllerImp controller) {
		impController = controller;
	}

	public virtual void SetMoveDir(Vector2 dir) {
	}
	public virtual void SetFaceDir(Vector2 dir) {
	}

	public virtual void TryUseSkill(int skillID) {

	}

	public virtual void TryUseItem(int itemID) {
	}

	public void UnlockSkill() {
		impController.OnUnlockSkill();
	}

	public virtual void OnTryResurrection() {

	}


	public void OnFinishResurrection() {
		impController.OnFinishResurrection();
	}

	public virtual void OnTryAddBuff(PlayerBuff buffID, float duration, float buffValue) {
		
	}

	public virtual void OnTryCollectGold(int gold) {

	}

	public virtual void OnTryHpRecovery(int recoverHp) {
		
	}

	public virtual void OnLevelUp(int lv) {
		
	}
	protected virtual void ApplyDamage(BuffDmgInfo atkInfo) {

	}
	protected virtual void ApplyDamage(BulletInfo bullet) {
		
	}
	public virtual void OnKilledEnemy(int exp) {
		
	}
	public virtual void OnStartDying() {
	}

	/// <summary>
	/// Unlike the other virtual hooks, this one forwards to the implementation, so subclasses that
	/// don't override it still report death locally.
	/// </summary>
	public virtual void OnDeath () {
		impController.OnDeath();
	}
}
