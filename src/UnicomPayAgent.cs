/*
 * Bridges the IAPPlugin.UnicomPay channel. Start initializes payment on the Java side and then the
 * opening scene. PayMoneyByUnicomSdk sends the amount and description with a fixed "-1". PayResult
 * and GameBack raise the static success, failure or cancel events from string codes.
 */
using System;
using UnityEngine;

public class UnicomPayAgent : MonoBehaviour
{
    public static event OnAppPaySuccess OnUnicomSuccess;
    public static event OnAppPayFaild OnUnicomFaild;
    public static event OnAppPayCanceled OnUnicomCancel;

    private const String PHONE_PAYMENT_SUCCESS = "2000";
    private const String PHONE_PAYMENT_FAILURE = "4000";
    private const String PHONE_LOGIN_FAILURE = "3000";
    private const String PHONE_LOGIN_SUCCESS = "3001";
    private const String PHONE_PAUSE_SHOW = "true";

    private int index;

    void Start()
    {
        // Other channels skip persistence, payment initialization and InitScene.
        if (GlobalPlayerInfo.Instance.payChannel != IAPPlugin.UnicomPay)
            return;
        DontDestroyOnLoad(gameObject);
        CallAndroidMethod("initPayment");
        Camera.mainCamera.GetComponent<StoryBeginNarrative>().InitScene();
    }

    /// <summary>
    /// Passes zero to three string arguments to the current activity; a longer list calls nothing.
    /// </summary>
    private void CallAndroidMethod(String functionName, params String[] values)
    {
        //通过com.unity3d.player.UnityPlayer获取当前的AndroidActivity
        using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
        {
            switch (values.Length)
            {
                case 0:
                    obj_Activity.Call(functionName);
                    break;
                case 1:
                    obj_Activity.Call(functionName, values[0]);
                    break;
                case 2:
                    obj_Activity.Call(functionName, values[0], values[1]);
                    break;
                case 3:
                    obj_Activity.Call(functionName, values[0], values[1], values[2]);
                    break;
            }
        }
    }

    public void PayMoneyByUnicomSdk(string moneys, string intro)
    {
        CallAndroidMethod("payment", moneys, intro, "-1");
    }

    /// <summary>
    /// 2000 raises success and 4000 raises failure, each falling back to the cancel event when it
    /// has no subscriber. 3000 raises cancel, and any other code is only logged.
    /// </summary>
    public void PayResult(string code)
    {
        Debug.Log("PayResult=" + code);
        if (code.Equals(PHONE_PAYMENT_SUCCESS))
        {
            Debug.Log("PayResult=Pay Success");
            if (OnUnicomSuccess != null)
            {
                OnUnicomSuccess();
            }
            else
            {
                OnUnicomCancel();
                Debug.Log("pay success  is  null ");
            }
        }
        else if (code.Equals(PHONE_PAYMENT_FAILURE))
        {
            Debug.Log("PayResult= Pay Failure");
            if (OnUnicomFaild != null)
            {
                OnUnicomFaild();
            }
            else
            {
                OnUnicomCancel();
                Debug.Log("pay faild is null");
            }
        }
        else if (code.Equals(PHONE_LOGIN_FAILURE))
        {
            OnUnicomCancel();
            Debug.Log("eorror  data=" + code);
        }
    }

    /// <summary>
    /// Raises cancel for any argument when there is a subscriber.
    /// </summary>
    public void GameBack(string game)
    {
        Debug.Log("GameBack=" + game);
        if (OnUnicomCancel != null)
        {
            OnUnicomCancel();
        }
    }

    /// <summary>
    /// index numbers the successive log lines.
    /// </summary>
    public void ItsLog(string log)
    {
        index++;
        Debug.Log("log" + index + "=" + log);
    }
}
