/*
 * Answers yes/no questions about the stored player's diamonds, gold, guns and level, and whether
 * the wheel list saved at ProductionBoutiques' path on the same object dates from an earlier day.
 */
using UnityEngine;
using System;
using System.IO;

/// <summary>
/// 幸运轮盘（及选英雄界面）的检查：钻石、金币够不够，是否已有武器，等级是否已满，
/// 轮盘列表是否存过、是否已过了一天（以凌晨3点为界）
/// </summary>
public class BoutiqueChecker : MonoBehaviour
{
	private bool? isNewDay = null;

	public bool CheckCurrorDFI(int num)
	{
		return PlayerStoreData.Instance.Diamond >= num;
	}

	public bool CheckCurrorMoney(int num)
	{
		return PlayerStoreData.Instance.Gold >= num;
	}

	public bool CheckHasWeapon(int weaponID)
	{
		return PlayerStoreData.Instance.HasGun(weaponID);
	}

	// 等级已满（不再加经验）
	public bool CheckCharacterLevel()
	{
		return PlayerStoreData.Instance.Level >= CsConst.MaxLevel;
	}

	// 存下的轮盘列表不是今天生成的；进入场景时判断一次，本场景内答案不变
	public bool CheckUpdateTime()
	{
		if (isNewDay == null)
		{
			// Both times move back three hours before their dates are compared. A file written at
			// 02:00 on the 5th counts as the 4th, and at 10:00 on the 5th "now" counts as the 5th,
			// so the result is true. A missing file also gives true.
			isNewDay = !IsHasSaveList() ||
				File.GetLastWriteTime(SaveListPath).AddHours(-3).Date != DateTime.Now.AddHours(-3).Date;
		}
		return isNewDay.Value;
	}

	public bool IsHasSaveList()
	{
		return File.Exists(SaveListPath);
	}

	private string SaveListPath
	{
		get { return GetComponent<ProductionBoutiques>().FliePath; }
	}
}
