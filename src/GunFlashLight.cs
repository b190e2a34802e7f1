/*
 * Shows a brief muzzle flash. Flash turns on the light and the muzzle renderer with a random roll
 * and size, and Update turns both off once flashTime has passed. Start and OnEnable begin with
 * both off and record the muzzle's current scale as the base for the random sizes.
 */
using UnityEngine;

public class GunFlashLight : MonoBehaviour
{
    public Transform muzzleFlash;
    public float flashTime = 0.05f;
    public float sizeChange = 0.2f;
    float timeCouter;
    Vector3 defaultScale;

    void Start()
    {
        light.enabled = false;
        if (muzzleFlash)
        {
            muzzleFlash.renderer.enabled = false;
            defaultScale = muzzleFlash.localScale;
        }
    }

    void OnEnable()
    {
        light.enabled = false;
        if (muzzleFlash)
        {
            muzzleFlash.renderer.enabled = false;
            defaultScale = muzzleFlash.localScale;
        }
    }

    public void Flash()
    {
        try
        {
            light.enabled = true;
        }
        catch { 
        }
        if (muzzleFlash)
        {
            muzzleFlash.renderer.enabled = true;
            Vector3 eularAngle = muzzleFlash.localEulerAngles;
            eularAngle.z = Random.Range(-180f, 180f);
            // Only x and z vary, each within ±sizeChange of the base, while y stays at its base.
            // For example, a base of 1 with sizeChange 0.2 gives values from 0.8 to 1.2.
            Vector3 scale = new Vector3(
                Random.Range(defaultScale.x - sizeChange, defaultScale.x + sizeChange), defaultScale.y,
                Random.Range(defaultScale.z - sizeChange, defaultScale.z + sizeChange));

            muzzleFlash.localEulerAngles = eularAngle;
            muzzleFlash.localScale = scale;
        }

        timeCouter = 0;
    }

    void Update()
    {
        if (light.enabled)
        {
            timeCouter += Time.deltaTime;
            if (timeCouter > flashTime)
            {
                light.enabled = false;
                if (muzzleFlash)
                {
                    muzzleFlash.renderer.enabled = false;
                }
            }
        }
    }
}
