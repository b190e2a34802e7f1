/*
 * Plain data for one prize entry, read by PrizeItemInfo.SettingItem.
 */
using UnityEngine;

public class PrizeTemp
{
    public int ArrayId { get; set; }
    public bool GetState { get; set; }
    public string ReveakStrInfo { get; set; }
    public Texture ReveakIcon { get; set; }
    public bool Selection { get; set; }
}
