/*
 * Holds a reference to the battle scene's NGUI script, hidden from the Inspector.
 */
using UnityEngine;

public class CharStateGUI : MonoBehaviour {
	[HideInInspector]
	public BattleSceneNGUI nguiScript;
}
