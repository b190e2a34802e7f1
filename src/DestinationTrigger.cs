/*
 * Marks the escape-mode destination. InitInstructor numbers the child WayPointTrigger components
 * and points the on-screen instructor at the first one. SetInstructionTransform moves the
 * instructor to the next waypoint, or to this object after the last one. A Player entering the
 * trigger reports arrival to the EscapeModeController.
 */
using UnityEngine;

public class DestinationTrigger : MonoBehaviour
{
	public float timeLimit;
	public Texture2D instructFrame;
	public Texture2D icon;
	
	Transform instructionTrans;
	/// <summary>
	/// The previous instructor is removed before the new one is added, so only one marker is shown
	/// at a time.
	/// </summary>
	Transform InstructionTrans
	{
		set
		{
			BattleSceneNGUI uiScript = Camera.mainCamera.GetComponent<BattleSceneNGUI>();
			if(instructionTrans)
			{
				uiScript.RemoveInstructor(instructionTrans);
			}
			instructionTrans = value;
			uiScript.AddInstructor(instructionTrans,"bg_Zombie_instructions_targ");
		}
	}
	
	WayPointTrigger[] wayPoints;
	public void InitInstructor()
	{
		wayPoints = GetComponentsInChildren<WayPointTrigger>();
		// With no waypoints, the instructor points straight at the destination.
		if(wayPoints == null || wayPoints.Length == 0)
		{
			InstructionTrans = transform;
			return;
		}
		
		int index=0;
		foreach(WayPointTrigger wayPoint in wayPoints)
		{
			// Indexes follow the order returned by GetComponentsInChildren, starting at 0.
			wayPoint.index = index++;
			wayPoint.destination = this;
		}
		InstructionTrans = wayPoints[0].transform;
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(other.tag == "Player")
		{
			GameObject.Find("BattleSceneManager").GetComponent<EscapeModeController>().OnReachDestination();
		}
	}
	
	public void SetInstructionTransform(int currentIndex)
	{
		// With 3 waypoints, index 1 moves the instructor to waypoint 2, and index 2 moves it to
		// the destination.
		if(currentIndex+1 < wayPoints.Length)
		{
			InstructionTrans = wayPoints[currentIndex+1].transform;
		}
		else
		{
			InstructionTrans = transform;
		}
	}
}
