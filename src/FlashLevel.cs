/*
 * Animates a UI object in a repeating cycle driven by the frame counter n. Objects named
 * Tu_Cheaping move their local position between two points, and all others pulse their scale. At
 * the end of each cycle, the Reset coroutine waits about eleven frames' worth of time and then
 * sets n back to zero.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

public class FlashLevel : MonoBehaviour {

    private int n;
    public bool isflash;
    void Start()
    {
        transform.localScale=new Vector3(70, 70, 1);
        if (name=="Tu_Cheaping"){

            isflash=true;
        }
    }


    void Update()
    {
        if (!isflash)
        {
            n++;
            // Frames 1-60 ease toward scale 110 and frames 61-120 toward 40, each frame covering
            // 5% of the remaining gap. Past 120 nothing moves until Reset zeroes n.
            if (n <= 60)
            {
                transform.localScale = Vector3.Lerp(transform.localScale, new Vector3(110,110,1), 0.05f);
            }
            else if (n <= 120)
            {
                transform.localScale = Vector3.Lerp(transform.localScale, new Vector3(40, 40, 1), 0.05f);
                if (n == 120) StartCoroutine("Reset");
            }
        }
        else
        {
            n++;
            if (n <= 70)
            {
                transform.localPosition = Vector3.Lerp(transform.localPosition, new Vector3(250,-90, -5), 0.03f);
            }
            else if (n <= 140)
            {
                transform.localPosition = Vector3.Lerp(transform.localPosition, new Vector3(250,-160, -5), 0.03f);
                if (n == 140) StartCoroutine("Reset");
            }
        }
     
    }

    private IEnumerator ResetValue()
    {
        yield return new WaitForSeconds(0.1f);

        n = 0;
    }

    private IEnumerator Reset()
    {
        yield return new WaitForSeconds(11 * Time.deltaTime);

        n = 0;
    }
}
