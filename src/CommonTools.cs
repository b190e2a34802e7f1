/*
 * Writes the stored gold and diamond counts into labels found by object name, skipping whichever
 * object is absent.
 */
using UnityEngine;

public static class CommonTools
{
    /// <summary>
    /// 实时更新界面上的金币、钻石数（没有这两个标签的界面不做事）
    /// </summary>
    public static void UpdateToken()
    {
        GameObject gold = GameObject.Find("Money_NUM");
        GameObject diamond = GameObject.Find("DFI_NUM");
        if (gold != null)
        {
            // An object with this name must carry a UILabel, or the text assignment throws.
            gold.GetComponent<UILabel>().text = PlayerStoreData.Instance.Gold.ToString();
        }
        if (diamond != null)
        {
            diamond.GetComponent<UILabel>().text = PlayerStoreData.Instance.Diamond.ToString();
        }
    }
}
