/*
 * Plays the weapon-change cover animation by frame count: for 45 frames it grows weaponInfo toward
 * scale 5 and spins effect, and on frame 80 it restores time scale 1 and destroys itself.
 */
using UnityEngine;

public class ShowChangeGun : MonoBehaviour
{
    public GameObject weaponInfo;
    public UITexture effect;
    int timeflag = 0;
    public float RotateSpeed = 10.0f;
    public float ScaleSpeed = 0.05f;

    // Use this for initialization
    void Start()
    {
        weaponInfo.transform.localScale = new Vector3(0.3f, 0.3f, 1.0f);
    }

    // Update is called once per frame
    void Update()
    {
        // Counting frames with a fixed Lerp factor keeps the animation moving while Time.timeScale
        // is near zero.
        timeflag++;
        if (timeflag <= 45)
        {
            weaponInfo.transform.localScale = Vector3.Lerp(weaponInfo.transform.localScale, new Vector3(5.0f, 5.0f, 1.0f), ScaleSpeed);
            effect.transform.Rotate(Vector3.forward, RotateSpeed * 0.02f);
        }

        if (timeflag == 80)
        {
            TimeOutClose();
        }
    }


    
    void TimeOutClose()
    {
        Time.timeScale = 1.0f;
        Destroy(gameObject);
    }
}
