/*
 * Whether position, size or both are relative; AllRelative is 0.
 */
using UnityEngine;

public enum  UIRelative
{
    AllRelative,
    PositionRelative,
    SizeRelative
}
