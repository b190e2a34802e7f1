/*
 * Bridges the IAPPlugin.AndriodAppPay channel. On Start it initializes the Java payment side and
 * then the opening scene, and PayMoneyByMMSdk starts a payment. Result callbacks carry string
 * codes and raise the static success, failure or cancel events. Only the subscribers attached when
 * a result arrives are notified.
 */
using System;
using UnityEngine;

public class MmSdkAgent : MonoBehaviour
{
    public static event OnAppPaySuccess onMmSuccess;
    public static event OnAppPayFaild onMmFailure;
    public static event OnAppPayCanceled onMmPayCancel;

    private int index;

    void Start()
    {
        // For every other channel this object is not kept across loads, and InitScene is not
        // called from here.
        if (GlobalPlayerInfo.Instance.payChannel != IAPPlugin.AndriodAppPay)
            return;

        DontDestroyOnLoad(gameObject);
        Debug.Log("init MM  sdk START");
        CallJavaMethod("initPay");
        Debug.Log("init MM sdk END");
        Debug.Log("Init Scene start");
        Camera.mainCamera.GetComponent<StoryBeginNarrative>().InitScene();
    }

    /// <summary>
    /// Resolves the current activity through UnityPlayer and calls methodName with up to three
    /// strings. More than three arguments call nothing.
    /// </summary>
    private void CallJavaMethod(String methodName, params String[] values)
    {
        //通过com.unity3d.player.UnityPlayer获取当前的AndroidActivity
        using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
        {
            switch (values.Length)
            {
                case 0:
                    obj_Activity.Call(methodName);
                    break;
                case 1:
                    obj_Activity.Call(methodName, values[0]);
                    break;
                case 2:
                    obj_Activity.Call(methodName, values[0], values[1]);
                    break;
                case 3:
                    obj_Activity.Call(methodName, values[0], values[1], values[2]);
                    break;
            }
        }
    }

    /// <summary>
    /// 调起MMSDK支付
    /// </summary>
    public void PayMoneyByMMSdk(string value, string info)
    {
        Debug.Log("PayMoneyByMMSdk value=" + value);
        // The third argument is always "-1".
        CallJavaMethod("phonemePayment", value, info, "-1");
    }

    /// <summary>
    /// Only the exact strings "2000" and "4000" raise events, and each event fires only if it has a
    /// subscriber. Any other code is just logged.
    /// </summary>
    public void PayResult(string code)
    {
        if (code.Equals("2000"))
        {
            Debug.Log("Pay Success");
            if (onMmSuccess != null)
            {
                onMmSuccess();
            }
        }
        else if (code.Equals("4000"))
        {
            Debug.Log("Pay Failure");
            if (onMmFailure != null)
            {
                onMmFailure();
            }
        }
        else
        {
            Debug.Log("eorror  data=" + code);
        }
    }

    /// <summary>
    /// Sets the endless unlock from a numeric code without saving it. A code that is not numeric
    /// clears the unlock through the catch.
    /// </summary>
    public void PayMoneyForEndless(string code)
    {
        try
        {
            switch (int.Parse(code))
            {
                case 2000:
                    PlayerStoreData.Instance.EndlessHasUnlock = true;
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
    }

    public void PayForEndlessGameBack(string backcode)
    {
        if (backcode != "GameBack")
        {
            return;
        }
    }

    /// <summary>
    /// Raises the cancel event only when the argument is exactly "GameBack".
    /// </summary>
    public void GameBack(string backcode)
    {
        if (backcode != "GameBack")
        {
            return;
        }
        if (onMmPayCancel != null)
        {
            onMmPayCancel();
        }
    }

    /// <summary>
    /// index numbers the successive log lines, starting at 1.
    /// </summary>
    public void ItsLog(string log)
    {
        index++;
        Debug.Log("log" + index + "=" + log);
    }
}
