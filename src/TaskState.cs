using UnityEngine;

public enum TaskState {
    Active,
    Finished
}
