using UnityEngine;

/// <summary>
/// 提示框（FunctionPanel/TishiPanel，实例名 "tishi"）：只有一个确定按钮
/// </summary>
public class TishiPanelCenter : MonoBehaviour
{
	// 确定：关闭提示框
	public void ClickSure()
	{
		Destroy(gameObject);
	}
}
