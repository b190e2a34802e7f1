using System;

public class CsGUI {
    static float xRate = 0;
    public static float XRate{
        get
        {
            if (xRate <= 0.0f)
            {
                xRate = UnityEngine.Screen.width/1024.0f;
            }
            return xRate;
        } 
    }
    static float yRate;
    public static float YRate{
        get{
            if (yRate <= 0.0f )
            {
                yRate = UnityEngine.Screen.height/768.0f;
            }
            return yRate;
        }
    }
    public static void Reset()
    {
        xRate = UnityEngine.Screen.width/1024.0f;
        yRate = UnityEngine.Screen.height/768.0f;
    }
    /// <summary>
    /// Cs the rect.
    /// </summary>
    /// <param name='rect'>
    /// Rect.
    /// </param>
    /// <param name='relative'>
    /// Relative.
    /// </param>
    public static UnityEngine.Rect CRect(UnityEngine.Rect rect, UIRelative relative = UIRelative.AllRelative){
        return CRect(rect.x, rect.y, rect.width, rect.height, relative);
    }
    public static UnityEngine.Vector3 CVector3(UnityEngine.Vector3 vector3)
    {
        return new UnityEngine.Vector3(CX(vector3.x),CY(vector3.y), vector3.z);
    }
	
	/// <summary>
	/// 按照传入的标准来计算坐标
	/// </summary>
    /// <param name='x'>
    /// X.
    /// </param>
    /// <param name='y'>
    /// Y.
    /// </param>
    /// <param name='width'>
    /// Width.
    /// </param>
    /// <param name='height'>
    /// Height.
    /// </param>
    /// <param name='relative'>
    /// Relative.
    /// </param>
    public static UnityEngine.Rect CRect(float x, float y, float width, float height, UIRelative relative = UIRelative.AllRelative){
        if (relative == UIRelative.AllRelative)
            return new UnityEngine.Rect(x * XRate, y * YRate, width * XRate, height * YRate);
        else if (relative == UIRelative.PositionRelative)
            return new UnityEngine.Rect(x * XRate, y * YRate, width,height);
        else if (relative == UIRelative.SizeRelative)
            return new UnityEngine.Rect(x, y,width* XRate, height * YRate );
        else
            return new UnityEngine.Rect();
    }
	
	/// <summary>
	/// CX
	/// </summary>
	/// <param name='x'>
	/// 1024标准坐标
	/// </param>
    public static float CX(float x)
    {
        return x*XRate;
    }
    /// <summary>
    /// CY
    /// </summary>
    /// <param name='y'>
    /// 768标准坐标
    /// </param>
    public static float CY(float y)
    {
        return y*YRate;
    } 


	/// <summary>
	/// 根据值位置和目标位置，得到下一个值
	/// </summary>
	/// <param name='pos'>
	/// Position.
	/// </param>
	/// <param name='target'>
	/// Target.
	/// </param>
    public static bool SlideIntoPosition(ref float pos, float target)
    {
        if ( pos == target )
        {
            return true;
        }else
        {
            float offset = (target-pos);
            float speed = offset * 50;
            if ( speed >0 )
                speed = UnityEngine.Mathf.Clamp(speed, 300,1200);
            else if ( speed < 0 )
                    speed = UnityEngine.Mathf.Clamp(speed,-1200,-300);
            pos += speed * UnityEngine.Time.deltaTime;
            if ( (target-pos)*offset < 0) // over edge
            {
                pos = target;
                return true;
            }
                
            return false;
        }
    }

/// <summary>
/// Lerps the rect.
/// </summary>
/// <returns>
/// The rect.
/// </returns>
/// <param name='startRect'>
/// Start rect.
/// </param>
/// <param name='targetRect'>
/// Target rect.
/// </param>
/// <param name='lerp'>
/// 0 - 1 
/// </param>
    public static UnityEngine.Rect LerpRect(UnityEngine.Rect startRect, UnityEngine.Rect targetRect, float lerp)
    {
        return new UnityEngine.Rect(
        UnityEngine.Mathf.Lerp(startRect.x, targetRect.x, lerp),
        UnityEngine.Mathf.Lerp(startRect.y, targetRect.y, lerp),
        UnityEngine.Mathf.Lerp(startRect.width, targetRect.width, lerp),
        UnityEngine.Mathf.Lerp(startRect.height, targetRect.height, lerp));
    }
	
	/// <summary>
	/// 支持多点触控的button
	/// </summary>
	/// <returns>
	/// The touch button.
	/// </returns>
	/// <param name='rect'>
	/// Rect.
	/// </param>
	/// <param name='content'>
	/// Content.
	/// </param>
	/// <param name='style'>
	/// Style.
	/// </param>
    public static bool MultiTouchButton(UnityEngine.Rect rect, string content, UnityEngine.GUIStyle style)
    {
        UnityEngine.GUI.Label(rect, content, style);
        foreach (UnityEngine.Touch t in UnityEngine.Input.touches)
        {
            if( t.phase != UnityEngine.TouchPhase.Began )
                continue;
            if (rect.Contains(new UnityEngine.Vector2(t.position.x, UnityEngine.Screen.height - t.position.y) ))
                return true;
        }

        return false;
    }
    public static UnityEngine.Vector3 MousePosition
    {
        get { return new UnityEngine.Vector3(
                UnityEngine.Input.mousePosition.x, 
                UnityEngine.Screen.height - UnityEngine.Input.mousePosition.y,
                UnityEngine.Input.mousePosition.z
            ); 
        }
    }

}
