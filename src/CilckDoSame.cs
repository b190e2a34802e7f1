/*
 * Declares a parameterless void delegate type and an empty MonoBehaviour.
 */
using UnityEngine;

public delegate void ButtonEvent();

public class CilckDoSame : MonoBehaviour {
	
}
