using UnityEngine;

public enum WarnType
{
    NotEnought,//货币不足以购买
    BuyConfirmation//购买确认
}
