/*
 * Keeps a UI indicator pointing at a world object while it is off screen. Each instance owns one
 * UI object with a "Frame" child. Update, which the owner must call each frame, projects the
 * target to screen space and hides the UI when the point lies inside CsConst.ScreenRect, unless
 * permanent is set. Otherwise it slides the point to the rectangle's edge along the line toward
 * the screen centre and turns the frame to face it. RemoveInstructor destroys the UI.
 */
using UnityEngine;

public class InstructedObject
{
    /// <summary>
    /// Shared by all instances; each constructor raises z by 0.01, so the first indicator sits at
    /// depth 1.01, the second at 1.02.
    /// </summary>
    protected static Vector3 localPosition = new Vector3(0.0f, 0.0f, 1.0f);
    protected static Vector3 NextLocalPosition
    {
          get
          {
               localPosition.z += 0.01f;
               return localPosition;
          }
    }
    
    public Transform trans;
    public GameObject instructUI;
    public bool permanent = false;
	
    protected UISprite frameSprite;
    protected Camera camera;

    public InstructedObject(Transform trans, GameObject instructUI)
    {
        this.trans = trans;
        this.instructUI = instructUI;

        frameSprite = instructUI.transform.FindChild("Frame").GetComponent<UISprite>();
		
		instructUI.transform.localPosition = NextLocalPosition;
		
		camera = Camera.mainCamera;
    }

    protected Vector2 Position
    {
         set
         {
              // Divides by the CsGUI rates and flips y, keeping the depth assigned at
              // construction.
              instructUI.transform.localPosition =
                new Vector3(value.x / CsGUI.XRate, -value.y / CsGUI.YRate, instructUI.transform.localPosition.z);
         }
    }
    protected float Angle { set { frameSprite.transform.localEulerAngles = new Vector3(0, 0, -value * Mathf.Rad2Deg); } }

    public void RemoveInstructor()
    {
        Object.Destroy(instructUI);
    }

    public void Update()
    {
        Vector3 screenPos = camera.WorldToScreenPoint(trans.position);
        // Negative z means the target is behind the camera; the whole vector is negated, flipping
        // x and y as well.
        if (screenPos.z < 0f)
        {
            screenPos = -screenPos;
        }
        // Screen space has a bottom-left origin; this flips y to a top-left origin.
        screenPos.y = Screen.height - screenPos.y;

        if (permanent || !CsConst.ScreenRect.Contains(screenPos))
        {
            if (!instructUI.activeSelf)
            {
                instructUI.SetActive(true);
            }

            // An x beyond the edge is moved onto it and y slides along the line to the centre:
            // with centre (500,300), xMax 1000 and point (1200,500), the offset is 200 and y
            // becomes 500 − (−200)·200/(−700) ≈ 442.9.
            float clampedX = Mathf.Clamp(screenPos.x, CsConst.ScreenRect.xMin, CsConst.ScreenRect.xMax);
            float offsetX = screenPos.x - clampedX;
            if (!Mathf.Approximately(offsetX, 0f))
            {
                Vector2 toCenter = new Vector2(Screen.width * 0.5f - screenPos.x, Screen.height * 0.5f - screenPos.y);
                screenPos.x = clampedX;
                screenPos.y = screenPos.y - toCenter.y * offsetX / toCenter.x;
            }

            // Runs after the x step, so a corner point is clamped on both axes.
            float clampedY = Mathf.Clamp(screenPos.y, CsConst.ScreenRect.yMin, CsConst.ScreenRect.yMax);
            float offsetY = screenPos.y - clampedY;
            if (!Mathf.Approximately(offsetY, 0f))
            {
                Vector2 toCenter = new Vector2(Screen.width * 0.5f - screenPos.x, Screen.height * 0.5f - screenPos.y);
                screenPos.y = clampedY;
                screenPos.x = screenPos.x - toCenter.x * offsetY / toCenter.y;
            }

            Angle = Mathf.Atan2(-screenPos.x + Screen.width * 0.5f, -Screen.height * 0.5f + screenPos.y);
            Position = screenPos;
        }
        else
        {
            instructUI.SetActive(false);
        }
    }
}
