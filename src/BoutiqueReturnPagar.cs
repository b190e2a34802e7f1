using UnityEngine;

/// <summary>
/// 轮盘的返还提示页（预设 LuckyFabs/ReturnPageTip 里的 "bg_ReturnBack"）：
/// 抽到的东西已有或已满级时显示返还的金币/钻石，或显示积分奖励
/// </summary>
public class BoutiqueReturnPagar : MonoBehaviour
{
	public UITexture target;    //抽到的东西
	public UITexture token;     //返还的货币
	public UILabel IsMax;       //已拥有/已满级的说明
	public UILabel youget;
	public UILabel getNum;
	public GameObject sureBtnLab;

	// 关闭整个提示页
	public void ClosePanel()
	{
		Destroy(transform.parent.gameObject);
	}
}
