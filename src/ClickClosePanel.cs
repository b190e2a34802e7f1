/*
 * Waits 1.5 seconds after Start, then calls UseAdditionalNum on the LuckyWheelController of the
 * object named "Wheel" and destroys this panel.
 */
using UnityEngine;
using System.Collections;

public class ClickClosePanel : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        StartCoroutine("waitKillMe");
    }

    IEnumerator waitKillMe()
    {
        yield return new WaitForSeconds(1.5f);
        ClickClose();
    }

    void ClickClose()
    {
        GameObject.Find("Wheel").GetComponent<LuckyWheelController>().UseAdditionalNum();
        Destroy(gameObject);
    }
}
