/*
 * Turns player input into network protocols instead of acting on it locally. The move and face
 * setters only store a direction; a repeating call every 0.2 seconds, started in Start and
 * cancelled in OnDestroy, sends each direction only when it differs from the last one sent. Item,
 * skill and resurrection requests are sent at once, each tagged with the ViewID of the
 * WNetworkViewBase on the same GameObject.
 */
using UnityEngine;

/// <summary>
/// 客户端玩家控制器。
/// </summary>
public class ClientPlayerController : PlayerController {
	protected WNetworkViewBase netView;
	
	/// <summary>
	/// Fetched with GetComponent on first use and kept in netView for later calls.
	/// </summary>
	protected WNetworkViewBase NetView {
		get {
			if (netView == null) {
				netView = GetComponent<WNetworkViewBase>();
			}
			return netView;
		}
	}

	/// <summary>
	/// The last* fields hold what was last sent, so a direction is resent only after it changes.
	/// Both start at zero, so a zero direction is not sent until some other direction has been sent
	/// first.
	/// </summary>
	private Vector2 lastMoveDir = Vector2.zero;
	private Vector2 lastFaceDir = Vector2.zero;
	private Vector2 moveDir = Vector2.zero;
	private Vector2 faceDir = Vector2.zero;

	protected void Start() {
		InvokeRepeating("InvokeSyncInputProtocol", 0, 0.2f);
	}

	protected void OnDestroy() {
		CancelInvoke("InvokeSyncInputProtocol");
	}
	
	/// <summary>
	/// Runs every 0.2 s and samples only the current values. Example: if the stick goes from (0,1)
	/// to (1,0) and back to (0,1) within one interval, nothing is sent, because moveDir again
	/// equals lastMoveDir.
	/// </summary>
	protected void InvokeSyncInputProtocol() {
		if (lastMoveDir != moveDir) {
			NetworkManager.Instance.SendProtocol(new PlayerMoveSync(NetView.ViewID, 0, new WitVector2(moveDir.x, moveDir.y)), 0u);
			lastMoveDir = moveDir;
		}

		if (lastFaceDir != faceDir) {
			NetworkManager.Instance.SendProtocol(new PlayerShootSync(NetView.ViewID, 0, new WitVector2(faceDir.x, faceDir.y)), 0u);
			lastFaceDir = faceDir;
		}
	}

	public override void SetMoveDir(Vector2 dir) {
		moveDir = dir;
	}

	public override void SetFaceDir(Vector2 dir) {
		faceDir = dir;
	}

	public override void TryUseItem (int itemID) {
		NetworkManager.Instance.SendProtocol(new PlayerUseItem(NetView.ViewID, 0, itemID), 0u);
	}

	public override void TryUseSkill (int skillID) {
		// The level is read from the selected character's stored skill and cast to byte for the
		// protocol.
		Debug.Log("Use Skill : " + skillID + " | level : " + (byte) PlayerStoreData.Instance.SelectedChar.GetSkill(skillID).skillLevel);
		NetworkManager.Instance.SendProtocol(new PlayerUseSkill(NetView.ViewID, 0, skillID, (byte)PlayerStoreData.Instance.SelectedChar.GetSkill(skillID).skillLevel), 0u);
	}

	public override void OnTryResurrection () {
		NetworkManager.Instance.SendProtocol(new PlayerResurrection(NetView.ViewID, 0), 0u);
	}
}
