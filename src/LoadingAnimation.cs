/*
 * Drives a loading indicator: on start it fills the LabLoading label with the wait text or the
 * loading text, chosen by isPay, and each frame it spins two images in place in opposite
 * directions.
 */
using UnityEngine;

public class LoadingAnimation : MonoBehaviour {

    public GameObject bigTu;
    public GameObject samllTu;
	
    public bool isPay;
    public float speed = 45;
	// Use this for initialization
	void Start () {
        if (isPay)
        {
            GameObject.Find("LabLoading").GetComponent<UILabel>().text = StaticGameScripts.GetSceneScript(SceneList.MainMenu.ToString()).GetScript(ScriptList.WaitOne.ToString());
        }
        else
        {
            GameObject.Find("LabLoading").GetComponent<UILabel>().text = StaticGameScripts.GetSceneScript(SceneList.MainMenu.ToString()).GetScript(ScriptList.Loading.ToString());
        }
	}
	
	// Update is called once per frame
	void Update () {
        // The angle is in degrees, so with speed 45 the small image turns 90 degrees per second
        // backward and the big one 45 forward.
        samllTu.transform.RotateAround(samllTu.transform.position, Vector3.back, Time.deltaTime * speed *2);
        bigTu.transform.RotateAround(bigTu.transform.position, Vector3.forward, Time.deltaTime * speed);
	}
}
