/*
 * Bridges the IAPPlugin.ThreehundredAndSixty channel. Start logs in through Java and initializes
 * the opening scene. ThreeSixZeroPay sends the amount scaled by 100. PayResult and GameBack turn
 * the returned codes into the static success, failure or cancel events.
 */
using System;
using UnityEngine;

public class ThreeSixZeroAgent : MonoBehaviour
{
    public static event OnAppPaySuccess OnTSZPaySuccess;
    public static event OnAppPayFaild OnTSZPayFaild;
    public static event OnAppPayCanceled OnTSZPayCancel;

    private int index;

    void Start()
    {
        // Other channels skip persistence, login and InitScene here.
        if (GlobalPlayerInfo.Instance.payChannel != IAPPlugin.ThreehundredAndSixty)
            return;
        DontDestroyOnLoad(gameObject);
        LoginSdk();
        Camera.mainCamera.GetComponent<StoryBeginNarrative>().InitScene();
    }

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

    /// <summary>
    /// 调起360sdk的支付功能
    /// </summary>
    /// <param name="moneys"></param>
    public void ThreeSixZeroPay(string moneys)
    {
        // The amount goes out times 100, so "5" becomes "500", and a value that is not an integer
        // throws FormatException. The second argument is always "-1".
        String unt = (int.Parse(moneys) * 100).ToString();
        CallAndroidMethod("unityCallSdkPayment", unt, "-1");
    }

    /// <summary>
    /// 回调360的登录
    /// </summary>
    public void LoginSdk()
    {
        CallAndroidMethod("unityCallSdkLogin");
    }

    /// <summary>
    /// 退出360SDK
    /// </summary>
    public void QuitSdk()
    {
        CallAndroidMethod("unityCallSdkQuit");
    }

    /// <summary>
    /// Quits whatever code is passed.
    /// </summary>
    void GameQuit(string code)
    {
        Application.Quit();
    }

    /// <summary>
    /// 2000 means success, 4000 failure and 3000 cancel. Any other code is ignored, and each event
    /// fires only if it has a subscriber.
    /// </summary>
    void PayResult(string code)
    {
        switch (code)
        {
            case "2000":
                if (OnTSZPaySuccess != null)
                {
                    OnTSZPaySuccess();
                }
                break;
            case "4000":
                if (OnTSZPayFaild != null)
                {
                    OnTSZPayFaild();
                }
                break;
            case "3000":
                if (OnTSZPayCancel != null)
                {
                    OnTSZPayCancel();
                }
                break;
        }
    }

    /// <summary>
    /// Any argument raises the cancel event when there is a subscriber.
    /// </summary>
    void GameBack(string game)
    {
        if (OnTSZPayCancel != null)
        {
            OnTSZPayCancel();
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
