/*
 * Runs two on-screen virtual joysticks from touches: the left stick sets the player's move
 * direction and the right stick its face direction. OnGUI claims a touch for a stick when it
 * begins within that stick's active radius. It then follows the same fingerId until the touch ends
 * or is cancelled, and keeps the drawn knob within the move radius. Stick directions are turned
 * into ground-plane directions relative to the main camera, and the face direction snaps toward
 * the live zombie whose direction is closest to it. Start must run before OnGUI so that centres
 * and squared radii are scaled to the screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PadInput : MonoBehaviour {
	public Texture2D leftCtrlBG, rightCtrlBG;
	public GUISkin mySkin;
	[HideInInspector]
	public UISprite leftJoystick, rightJoystick;
	[HideInInspector]
	public GameObject leftJoystickBg, rightJoystickBg;

	//position and range
	public Vector2 leftCenterPos = new Vector2(148, 632);
	public Vector2 rightCenterPos = new Vector2(872, 632);
	/// <summary>
	/// Both radii are scaled by YRate alone in Start, so they stay circular when the X and Y rates
	/// differ.
	/// </summary>
	public float ctrlButtonActiveRange = 150f;
	public float ctrlButtonMoveRange = 100f;
	/// <summary>
	/// Full cone width in degrees. Start stores the cosine of half of it: 90 gives cos 45° ≈ 0.707,
	/// so targets up to 45° either side of the stick qualify.
	/// </summary>
	public float autoAimAngleRange = 90f;
	/// <summary>
	/// Measured on the XZ plane and compared squared against each zombie's offset.
	/// </summary>
	public float autoAimDistanceRange = 10f;

	//internal
	private Vector2 rightButtonPos;
	private Vector2 leftButtonPos;
	private float actualButtonMoveRange;
	private float sqrActualButtonMoveRange;
	private float sqrActualButtonActiveRange;
	private float autoAimAngleRangeInCos;
	private float sqrAutoAimDistanceRange;
	private bool leftDrag = false;
	private bool rightDrag = false;
	private PlayerController playerController;
	/// <summary>
	/// -1 means no finger is tracking that stick.
	/// </summary>
	private int leftFingerID = -1;
	private int rightFingerID = -1;

	/// <summary>
	/// The background objects are used without a check, so both must be assigned before this is
	/// set.
	/// </summary>
	public bool ShowUI {
		set {
			if (leftJoystick) {
				leftJoystick.gameObject.SetActive(value);
			}
			if (rightJoystick) {
				rightJoystick.gameObject.SetActive(value);
			}
			leftJoystickBg.SetActive(value);
			rightJoystickBg.SetActive(value);
		}
	}
	
	/// <summary>
	/// Resolved on first use from the GameObject tagged Player, then cached.
	/// </summary>
	private PlayerController PlayerController {
		get {
			if (playerController == null) {
				playerController = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
			}
			return playerController;
		}
	}

	/// <summary>
	/// Each set converts the screen direction and passes it to the controller at once.
	/// </summary>
	private Vector2 LeftStickDir {
		set {
			PlayerController.SetMoveDir(ScreenMoveDir2World(value));
		}
	}

	private Vector2 RightStickDir {
		set {
			PlayerController.SetFaceDir(ScreenShootDir2World(value));
		}
	}


	/// <summary>
	/// Example with YRate 1.5: move range 100 becomes 150 (squared 22500) and active range 150
	/// becomes 225 (squared 50625).
	/// </summary>
	void Start () {
		leftCenterPos.x *= CsGUI.XRate;	
		leftCenterPos.y *= CsGUI.YRate;
		rightCenterPos.x *= CsGUI.XRate;
		rightCenterPos.y *= CsGUI.YRate;
		
		rightButtonPos = rightCenterPos;
		leftButtonPos = leftCenterPos;
		actualButtonMoveRange = ctrlButtonMoveRange * CsGUI.YRate;
		sqrActualButtonMoveRange = actualButtonMoveRange * actualButtonMoveRange;
		sqrActualButtonActiveRange = ctrlButtonActiveRange * CsGUI.YRate * ctrlButtonActiveRange * CsGUI.YRate;
		autoAimAngleRangeInCos = Mathf.Cos(0.5f * autoAimAngleRange * Mathf.Deg2Rad);
		sqrAutoAimDistanceRange = autoAimDistanceRange * autoAimDistanceRange;
		Input.multiTouchEnabled = true;
	}

	/// <summary>
	/// Touch positions have their origin at the bottom-left, so flipping y puts them in the same
	/// top-left frame as the centres.
	/// </summary>
	private static Vector2 ConvertInputPos(Vector2 inputPos) {
		return new Vector2(inputPos.x, Screen.height - inputPos.y);
	}

	/// <summary>
	/// Sends zero move and face directions so the player does not keep moving or aiming while the
	/// pad is disabled.
	/// </summary>
	private void OnDisable() {
		leftDrag = false;
		rightDrag = false;
		rightButtonPos = rightCenterPos;
		leftButtonPos = leftCenterPos;
		LeftStickDir = Vector2.zero;
		RightStickDir = Vector2.zero;

		leftFingerID = -1;
		rightFingerID = -1;
	} 

	void OnGUI() {
		// Zero means the stick got no new position from any touch this call.
		Vector2 currentLeftPos = Vector2.zero;
		Vector2 currentRightPos = Vector2.zero;

		foreach (Touch t in Input.touches) {
			// The left and right checks run independently, so if the two active circles
			// overlapped, one touch could claim both sticks.
			if (t.phase == TouchPhase.Began) {
				if (!leftDrag) {   
					float sqrDist = new Vector2(t.position.x - leftCenterPos.x, Screen.height - t.position.y - leftCenterPos.y).sqrMagnitude;
					if (sqrDist < sqrActualButtonActiveRange) {
						leftDrag = true;
						leftFingerID = t.fingerId;
						currentLeftPos = ConvertInputPos(t.position);
					}
				}
				if (!rightDrag) {
					float sqrDist = new Vector2(t.position.x - rightCenterPos.x, Screen.height - t.position.y - rightCenterPos.y).sqrMagnitude;
					if (sqrDist < sqrActualButtonActiveRange) {    
						rightDrag = true;
						rightFingerID = t.fingerId;
						currentRightPos = ConvertInputPos(t.position);
					} 
				}
			} else if (leftDrag && t.fingerId == leftFingerID) {
				if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) {
					leftFingerID = -1;
					leftDrag = false;
					currentLeftPos = leftCenterPos;
					leftButtonPos = leftCenterPos;
					LeftStickDir = Vector2.zero;
				} else {
					currentLeftPos = ConvertInputPos(t.position);
				}
			} else if (rightDrag && t.fingerId == rightFingerID) {
				if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) {
					rightFingerID = -1;
					rightDrag = false;
					rightButtonPos = rightCenterPos;
					currentRightPos = rightCenterPos;
					RightStickDir = Vector2.zero;
				} else {
					currentRightPos = ConvertInputPos(t.position);
				}
			}
		}

		// The direction is unit length, while the knob follows the finger inside the move radius
		// and stays on its rim outside it. Example: centre (0,0), radius 100 and finger at (0,300)
		// put the knob at (0,100).
		if (leftDrag && currentLeftPos != Vector2.zero) {
			Vector2 unitizedDir = (currentLeftPos - leftCenterPos).normalized;
			LeftStickDir = unitizedDir;
			if (Vector2.SqrMagnitude(currentLeftPos - leftCenterPos) < sqrActualButtonMoveRange) {
				leftButtonPos = currentLeftPos;
			} else {
				leftButtonPos = unitizedDir * actualButtonMoveRange + leftCenterPos;
			}
			// A left-stick drag completes the battle operation guide's phase 0, and a right-stick
			// drag completes its phase 1.
			GuideProcessBase gp = GuideManager.Instance.GetGuide(GuideIdentifier.BattlePlayOperation);
			if (gp != null && gp.Phase == 0) {
				StartCoroutine(WaitToCompleteGuide(gp));
			}
		} 

		if (rightDrag && currentRightPos != Vector2.zero) {
			Vector2 unitizedDir = (currentRightPos - rightCenterPos).normalized;
			RightStickDir = unitizedDir;
			if (Vector2.SqrMagnitude(currentRightPos - rightCenterPos) < sqrActualButtonMoveRange) {
				rightButtonPos = currentRightPos;
			} else {
				rightButtonPos = unitizedDir * actualButtonMoveRange + rightCenterPos;
			}
			GuideProcessBase gp = GuideManager.Instance.GetGuide(GuideIdentifier.BattlePlayOperation);
			if (gp != null && gp.Phase == 1) {
				StartCoroutine(WaitToCompleteGuide(gp));
			}
		} else {
			RightStickDir = Vector2.zero;
		}

		if (leftJoystick) {
			// Converts the knob from scaled GUI pixels back to unscaled local space, negating y
			// because GUI y grows downward.
			leftJoystick.transform.localPosition = new Vector3(leftButtonPos.x / CsGUI.XRate, - leftButtonPos.y/ CsGUI.YRate, leftJoystick.transform.localPosition.z);
		}
		if (rightJoystick) {
			rightJoystick.transform.localPosition = new Vector3(rightButtonPos.x / CsGUI.XRate, - rightButtonPos.y/ CsGUI.YRate, rightJoystick.transform.localPosition.z);
		}
	} 

	/// <summary>
	/// Reports completion, then after one second reports it again with false.
	/// </summary>
	private IEnumerator WaitToCompleteGuide(GuideProcessBase guide) {
		guide.OnOperationComplete(true);
		yield return new WaitForSeconds(1);
		guide.OnOperationComplete(false);
	}

	private Vector2 ScreenMoveDir2World(Vector2 leftStickDir) {
		if (leftStickDir == Vector2.zero) {
			return Vector2.zero;
		} else {
			// Pushing the stick up gives a negative GUI y, so negating camera forward makes up
			// mean away from the camera. The result is not renormalized, so its length depends on
			// camera pitch.
			Vector3 move = -Camera.mainCamera.transform.forward * leftStickDir.y + Camera.mainCamera.transform.right * leftStickDir.x;
			return new Vector2(move.x, move.z);
		}
	}
	
	private Vector2 ScreenShootDir2World(Vector2 rightStickDir) {
		if (rightStickDir == Vector2.zero) {
			return Vector2.zero;
		} else {
			Vector3 light = -Camera.mainCamera.transform.forward * rightStickDir.y + Camera.mainCamera.transform.right * rightStickDir.x;
			// Height is dropped so that aiming works on the ground plane only.
			light.y = 0;
			return ShootDirectionAdjustment(light);
		}
	}

	/// <summary>
	/// Among live zombies within range and inside the cone, picks the one whose direction is
	/// closest to the stick's and returns the unit direction to it. With none, it returns the
	/// normalized stick direction. Distance is measured from this component's own transform, and
	/// every Zombie-tagged object must have an EnemyStatus.
	/// </summary>
	private Vector2 ShootDirectionAdjustment(Vector3 operateDirection) {
		GameObject[] zombies = GameObject.FindGameObjectsWithTag("Zombie");
		List<ShootTarget> targets = new List<ShootTarget>();

		Vector2 operateDir = new Vector2(operateDirection.x, operateDirection.z).normalized;
		foreach (GameObject zombie in zombies) {
			if (zombie.GetComponent<EnemyStatus>().alive) {
				Vector3 offset = zombie.transform.position - transform.position;
				Vector2 toZombie = new Vector2(offset.x, offset.z);
				if (toZombie.sqrMagnitude > sqrAutoAimDistanceRange) {
					continue;
				}
				toZombie.Normalize();
				float cosAngle = Vector2.Dot(operateDir, toZombie);
				if (cosAngle > autoAimAngleRangeInCos) {
					targets.Add(new ShootTarget(zombie, toZombie, cosAngle));
				}
			}
		}

		ShootTarget selected = null;

		foreach (ShootTarget target in targets) {
			// The strict > keeps the first of several targets at equal angles. Example: cosines
			// 0.8 and 0.95 select the 0.95 target.
			if (selected == null || target.cosAngle > selected.cosAngle) {
				selected = target;
			} 
		}

		if (selected == null) {
			return new Vector2(operateDir.x, operateDir.y);
		} else {
			return new Vector2(selected.toDir.x, selected.toDir.y);
		} 
	}

	/// <summary>
	/// Auto-aim candidate: the unit XZ direction to the zombie and its cosine to the stick
	/// direction.
	/// </summary>
	private class ShootTarget {
		public GameObject target;
		public Vector2 toDir;
		public float cosAngle;

		public ShootTarget(GameObject t, Vector2 dir, float a) {
			target = t;
			toDir = dir;
			cosAngle = a;
		}
	}
}
