/*
 * Weapon hang side: Left is 0, Right 1, Both 2.
 */
using UnityEngine;

public enum WeaponHangType
{ 
    Left,
    Right,
    Both
}
