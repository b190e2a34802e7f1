/*
 * Box trigger that, on its first Player contact, reports its waypoint index to the destination and
 * disables itself.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class WayPointTrigger : MonoBehaviour
{
	[HideInInspector]
	public int index = 0;
	[HideInInspector]
	public DestinationTrigger destination;

	void OnTriggerEnter(Collider other)
	{
		if (other.tag != "Player")
		{
			return;
		}

		destination.SetInstructionTransform(index);
		collider.enabled = false;
	}
}
