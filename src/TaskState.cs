/*
 * Started and Unfinished alias Active, so only two distinct values exist.
 */
using UnityEngine;

public enum TaskState {
    Active,
    Finished,
    Started = Active, Unfinished = Active // 进行中
}
