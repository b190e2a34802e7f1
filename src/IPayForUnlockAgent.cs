/*
 * Routes an unlock purchase to the payment channel set in GlobalPlayerInfo.Instance.payChannel and
 * applies the result to PlayerStoreData. PayMoneyForUnlockScene either unlocks at once for the
 * IAPPlugin.None and IAPPlugin.Test channels, or picks a Java method name and hands the price,
 * info and unlock item to the current Android activity. EndlessPayResult and AssignPayResult take
 * a later result code, set the matching unlock flag, save, and destroy the panel found by the name
 * "PayForUnlcokPanel". The unlock item is "0" for endless mode and "1" for the assigned scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class IPayForUnlockAgent : MonoBehaviour
{
    /// <summary>
    /// Keeps this object across scene loads, so the result methods can still be reached on it after
    /// a scene change.
    /// </summary>
    void Start()
    {
        DontDestroyOnLoad(gameObject);
    }

    /********************* call  java sdk **********************/

    private void CallJavaMethod(string methodName, params string[] payInfo)
    {
        // Gets the current activity through UnityPlayer and calls methodName on it with up to
        // three string arguments. A count above three matches no case, so nothing is called.
        using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
        {
            switch (payInfo.Length)
            {
                case 0:
                    obj_Activity.Call(methodName);
                    break;
                case 1:
                    obj_Activity.Call(methodName, payInfo[0]);
                    break;
                case 2:
                    obj_Activity.Call(methodName, payInfo[0], payInfo[1]);
                    break;
                case 3:
                    obj_Activity.Call(methodName, payInfo[0], payInfo[1], payInfo[2]);
                    break;
            }
        }
    }

    /// <summary>
    /// value is the price as text, info is a description, and unlockItem is "0" for endless mode or
    /// "1" for the assigned scene. _Pay stays true for every channel except None and Test.
    /// </summary>
    public void PayMoneyForUnlockScene(string value, string info, string unlockItem)
    {
        bool _Pay = true;
        string _PayMethodName = string.Empty;
        switch (GlobalPlayerInfo.Instance.payChannel)
        {
            case IAPPlugin.AndriodAppPay:
                _PayMethodName = "phonemePayment";
                break;
            case IAPPlugin.NbPay:
                _PayMethodName = string.Empty;
                break;
            // With no payment channel the unlock is applied locally and no Java method is called.
            // For item "0", an endless task is added unless three already exist, and then the
            // player data is saved.
            case IAPPlugin.None:
                if (unlockItem.Equals("0"))
                {
                    PlayerStoreData.Instance.EndlessHasUnlock = true;
                    if (!CheckEndlessTask())
                    {
                        TaskModule.Instance.RandomTaskByMapId(CsConst.ENDLESS_MAPID);
                    }
                    GlobalPlayerInfo.Instance.SaveData();
                }
               
                if (unlockItem.Equals("1"))
                {
                    PlayerStoreData.Instance.AssignSceneUnLock = true;
                }
                Debug.Log("无尽模式解锁成功");
                _Pay = false;
                break;

            // Takes the same local unlock path as IAPPlugin.None.
            case IAPPlugin.Test:
                if (unlockItem.Equals("0"))
                {
                    PlayerStoreData.Instance.EndlessHasUnlock = true;
                    if (!CheckEndlessTask())
                    {
                        TaskModule.Instance.RandomTaskByMapId(CsConst.ENDLESS_MAPID);
                    }
                    GlobalPlayerInfo.Instance.SaveData();

                }
                if (unlockItem.Equals("1"))
                {
                    PlayerStoreData.Instance.AssignSceneUnLock = true;
                }
                Debug.Log("无尽模式解锁成功");
                _Pay = false;
                break;
            case IAPPlugin.UnicomPay:
                _PayMethodName = "UnicomPay";
                break;
            case IAPPlugin.xiaomiPay:
                _PayMethodName = "miPayment";
                break;
            // This channel takes the amount times 100, so value "5" becomes "500". A value that is
            // not an integer throws FormatException here.
            case IAPPlugin.ThreehundredAndSixty:
                _PayMethodName = "unityCallSdkPayment";
                value = (int.Parse(value) * 100).ToString();
                break;

        }
        // Channels other than ThreehundredAndSixty get three arguments. ThreehundredAndSixty gets
        // only the scaled value and unlockItem; _Pay is always true for that channel.
        if (_Pay && GlobalPlayerInfo.Instance.payChannel != IAPPlugin.ThreehundredAndSixty)
        {
            CallJavaMethod(_PayMethodName, value, info, unlockItem);
        }
        else if (GlobalPlayerInfo.Instance.payChannel == IAPPlugin.ThreehundredAndSixty)
        {
            CallJavaMethod(_PayMethodName, value, unlockItem);
        }
    }

    /// <summary>
    /// Applies a result code for the endless unlock. Code 2000 unlocks, adds an endless task if
    /// fewer than three exist, and may set the first prize flag. Code 4000, or a code that is not
    /// numeric, clears the unlock; other numbers leave it unchanged. Afterwards the data is saved
    /// and the panel is destroyed.
    /// </summary>
    void EndlessPayResult(string code)
    {
        string _Code = code;
        // On IAPPlugin.xiaomiPay only the first four characters carry the result, so "2000"
        // followed by an order number parses as 2000.
        if (GlobalPlayerInfo.Instance.payChannel == IAPPlugin.xiaomiPay)
        {
            _Code = code.Substring(0, 4);
        }
        try
        {
            switch (int.Parse(_Code))
            {
                case 2000:
                    PlayerStoreData.Instance.EndlessHasUnlock = true;
                    if (!CheckEndlessTask())
                    {
                        TaskModule.Instance.RandomTaskByMapId(CsConst.ENDLESS_MAPID);
                    }

                    // Grants prize entry 0 only when it is not already held and
                    // AddUpGetPrizeStates[0] is false.
                    if (!PlayerStoreData.Instance.PrizeHaveOrNo[0] && !PlayerStoreData.Instance.AddUpGetPrizeStates[0])
                    {
                        PlayerStoreData.Instance.PrizeHaveOrNo[0] = true;
                    }
                    GlobalPlayerInfo.Instance.SaveData();
                    break;
                case 4000:
                    PlayerStoreData.Instance.EndlessHasUnlock = false;
                    break;
            }
        }
        catch
        {
            PlayerStoreData.Instance.EndlessHasUnlock = false;
        }
        PlayerStoreData.Instance.SaveData();
        GameObject _objlisten = GameObject.Find("PayForUnlcokPanel");
        if (_objlisten != null)
        {
            Destroy(_objlisten);
        }
    }

    /// <summary>
    /// Handles the assigned scene the same way as EndlessPayResult, but without the endless task
    /// step and without the GlobalPlayerInfo save.
    /// </summary>
    void AssignPayResult(string code)
    {
        string _Code = code;
        if (GlobalPlayerInfo.Instance.payChannel == IAPPlugin.xiaomiPay)
        {
            _Code = code.Substring(0, 4);
        }
        try
        {
            switch (int.Parse(_Code))
            {
                case 2000:
                    PlayerStoreData.Instance.AssignSceneUnLock = true;
                    if (!PlayerStoreData.Instance.PrizeHaveOrNo[0] && !PlayerStoreData.Instance.AddUpGetPrizeStates[0])
                    {
                        PlayerStoreData.Instance.PrizeHaveOrNo[0] = true;
                    }
                    break;
                case 4000:
                    PlayerStoreData.Instance.AssignSceneUnLock = false;
                    break;
            }
        }
        catch
        {
            PlayerStoreData.Instance.AssignSceneUnLock = false;
        }
        PlayerStoreData.Instance.SaveData();
        GameObject _objlisten = GameObject.Find("PayForUnlcokPanel");
        if (_objlisten != null)
        {
            Destroy(_objlisten);
        }

    }

    //检测无尽任务数量是否已达上限
    bool CheckEndlessTask()
    {
        // Counts the tasks whose MapId is CsConst.ENDLESS_MAPID and returns true at three or more.
        // For example, two such tasks give false, so the callers add another one.
        List<TaskData> _TaskList = PlayerStoreData.Instance.taskData.taskData;
        int _Count = 0;
        for (int i = 0; i < _TaskList.Count; i++)
        {
            if (_TaskList[i].MapId == CsConst.ENDLESS_MAPID)
            {
                _Count++;
            }
        }
        if (_Count >= 3)
        {
            return true;
        }
        return false;
    }

}
