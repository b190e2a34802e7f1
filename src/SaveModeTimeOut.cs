using UnityEngine;

public class SaveModeTimeOut : MonoBehaviour {  //原先的时间限制

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }
}
