/*
 * Flashes the first-recharge label: the frame counter turns it red at 40 and green at 80, then
 * restarts, so timing follows frame rate.
 */
using UnityEngine;

public class FirstButtonFlash : MonoBehaviour 
{
    public UILabel firstChongZhiStr;

    private int n = 0;
	// Use this for initialization
	void Start () 
    {
        firstChongZhiStr.color = Color.green;
	}

    void Update()
    {
        n++;
        if(n == 40)
        {
            firstChongZhiStr.color = Color.red;
        }
        if(n ==80)
        {
            firstChongZhiStr.color = Color.green;
            n =0 ;
        }
    }
	
}
