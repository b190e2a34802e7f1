/*
 * Marks a destroy-mode target. Its instructor is anchored at the DamagableItem's health bar
 * anchor. When the item is destroyed, the instructor is removed and the DestroyModeController is
 * notified.
 */
using UnityEngine;

public class DestroyTargetObj : MonoBehaviour
{
	public Texture2D instructFrame;
	public Texture2D icon;
	
	DamagableItem itemScript;

	void Start()
	{
		itemScript = GetComponent<DamagableItem>();
	}

	/// <summary>
	/// This reads itemScript, which Start sets, so it must run after this object's Start.
	/// </summary>
	public void InitInstructor()
	{
		Camera.mainCamera.GetComponent<BattleSceneNGUI>().AddInstructor(itemScript.healthBarAnchor,"bg_Zombie_instructions_targ");
	}
	
	/// <summary>
	/// This is a message handler with no direct caller in this code. It removes this target's
	/// instructor, then tells the controller on BattleSceneManager to count the destroyed target.
	/// </summary>
	void OnItemDestroyed()
	{
		Camera.mainCamera.GetComponent<BattleSceneNGUI>().RemoveInstructor(itemScript.healthBarAnchor);
		GameObject.Find("BattleSceneManager").GetComponent<DestroyModeController>().OnTargetDestroyed();
	}
}
