/*
 * Relays Back to the scene object named "Network Peer" through SendMessage.
 */
using UnityEngine;

public class MultiPlayerBattleGUI : MonoBehaviour
{
	void Back()
	{
		Debug.Log("Send Back Message to Network Peer");
		GameObject.Find("Network Peer").SendMessage("Back");
	}
}
