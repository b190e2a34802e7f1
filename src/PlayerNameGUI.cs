/*
 * Each frame moves this object to the viewport coordinates of a point two units above its parent.
 */
using UnityEngine;

public class PlayerNameGUI : MonoBehaviour 
{
	void Start () 
    {
	    
	}
	
	void Update () 
    {
        Vector3 stayUpPos = transform.parent.position + new Vector3(0, 2, 0);
        transform.position = Camera.main.WorldToViewportPoint(stayUpPos);
	}
}
