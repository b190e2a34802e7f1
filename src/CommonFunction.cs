/*
 * Answers whether an endless challenge is the player's first ever or first today, from counters
 * kept on the stored player data.
 */
using System;

public static class CommonFunction
{
    /// <summary>
    /// 生涯中第一次无尽挑战
    /// </summary>
    public static bool CheckFirstTimeInCareer()
    {
        return PlayerStoreData.Instance.ChallengeEndlessTimes == 0;
    }

    /// <summary>
    /// 今天第一次无尽挑战；新的一天（凌晨3点为界，同签到）时今日次数清零
    /// </summary>
    public static bool CheckFirstTimeToday()
    {
        PlayerStoreData store = PlayerStoreData.Instance;
        // Shifted back three hours, so 02:30 on the 5th still counts as the 4th; a rollover only
        // changes memory and is not saved here.
        string today = DateTime.Now.AddHours(-3).ToString("yyyy-MM-dd");
        if (store.EndlessDay != today)
        {
            store.EndlessDay = today;
            store.EndlessTimesToday = 0;
        }
        return store.EndlessTimesToday == 0;
    }
}
