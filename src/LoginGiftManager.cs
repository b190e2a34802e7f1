/*
 * Lays out a week of daily gifts and grants the next one when the button is pressed. Progress is
 * specSignCount, wrapped by the gift table's length, plus the day of the last claim. A claim adds
 * gold, diamonds and items, bumps the count, stamps the day and saves, all before the labels and
 * button are refreshed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using NetTime;

/// <summary>
/// 每日签到礼包面板（FunctionPanel/MasterSignPanel）：DailyGain1 表的 DailyGainS 行是逐日的礼包，每周七天；
/// 按周显示礼包，领取今天的礼包。以网络时间凌晨3点为一天的开始，同一天只能领一次。
/// </summary>
public class LoginGiftManager : MonoBehaviour
{
	// 一周七天礼包格子上的文字
	public UILabel[] bagLabels;
	// 领取按钮
	public GameObject getGainBtn;

	private DateTime today;

	private List<DailyGainS> Rows
	{
		get { return StaticGameData.SignRewardS.DailyGainS; }
	}

	// 下一次领取的是第几天（从0起）
	private int NextDay
	{
		// With 14 rows and a count of 16, the next gift is day 2, shown in week 0.
		get { return PlayerStoreData.Instance.specSignCount % Rows.Count; }
	}

	void Start()
	{
		// Taken once at Start and shifted three hours back, so a claim at 02:00 counts toward the
		// previous day.
		today = NTPTimeClient.GetInternetTime().AddHours(-3);
		InitAllBagShowUI(NextDay / 7);
	}

	private bool SignedToday()
	{
		string last = PlayerStoreData.Instance.lastSignTime;
		return !string.IsNullOrEmpty(last) && DateTime.Parse(last).Date == today.Date;
	}

	/// <summary>
	/// 领取今天的礼包：金币、钻石和道具
	/// </summary>
	public void CilckGetGain()
	{
		if (SignedToday())
		{
			return;
		}
		PlayerStoreData store = PlayerStoreData.Instance;
		DailyGainS gain = Rows[NextDay];
		store.Gold += gain.GainGold;
		store.Diamond += gain.GainMoney;
		foreach (DailyGainS.ItemUnit item in gain.ItemList)
		{
			store.BuyItem(item.ItemId, item.ItemNum);
		}
		store.specSignCount++;
		store.lastSignTime = today.ToString();
		store.SaveData();
		CommonTools.UpdateToken();
		InitAllBagShowUI(NextDay / 7);
	}

	/// <summary>
	/// 显示第 week 周（从0起）七天的礼包
	/// </summary>
	public void InitAllBagShowUI(int week)
	{
		for (int i = 0; i < bagLabels.Length; i++)
		{
			int day = week * 7 + i;
			bagLabels[i].text = day < Rows.Count ? "x" + Rows[day].GainGold + "  x" + Rows[day].GainMoney : string.Empty;
		}
		if (getGainBtn != null)
		{
			getGainBtn.SetActive(!SignedToday());
		}
	}
}
