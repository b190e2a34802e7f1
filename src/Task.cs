/*
 * Null is 0, and Max equals 2, the count of members before it.
 */
using UnityEngine;

public enum Task
{
    Null,
    Count,
    Max,
}
