using UnityEngine;

/// <summary>
/// Adjust the local scale, 4/3  is a metric standard, any other ratio uses this scale
/// </summary>
public class SizeAdjustment : MonoBehaviour 
{
	void Awake()
	{
		Vector3 scale = transform.localScale;
		//1.333333f is for ratio 4:3
		//for both ideal and common situations, apply a balanced scale to x
		scale.x *= Screen.height * 1.333333f / (float)Screen.width;
		transform.localScale = scale;
	}
}
