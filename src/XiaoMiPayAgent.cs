/*
 * Bridges the IAPPlugin.xiaomiPay channel and matches each result to the latest order.
 * PayMoneyByXiaoMiSDK makes a new GUID order number, keeps it in OddNum and sends it with the
 * amount. PayResult reads a four-character code followed by an order number. It acts only when
 * that number equals OddNum, raising the static success, failure or cancel events.
 */
using System;
using UnityEngine;

public class XiaoMiPayAgent : MonoBehaviour
{
    public static event OnAppPaySuccess OnXMPaySuccess;
    public static event OnAppPayFaild OnXMPayFaild;
    public static event OnAppPayCanceled OnXMPayCancel;

    private const String PHONE_PAYMENT_SUCCESS = "2000";
    private const String PHONE_PAYMENT_FAILURE = "4000";
    private const String PHONE_LOGIN_FAILURE = "3000";
    private const String PHONE_LOGIN_SUCCESS = "3001";
    private const String PHONE_PAUSE_SHOW = "true";

    /// <summary>
    /// Order number of the most recent payment; it is null until the first payment.
    /// </summary>
    private string OddNum;
    private int index;

    void Start()
    {
        // Other channels skip persistence, login and InitScene.
        if (GlobalPlayerInfo.Instance.payChannel != IAPPlugin.xiaomiPay)
            return;
        DontDestroyOnLoad(gameObject);
        CallAndroidMethod("miLogin");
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

    public void PayMoneyByXiaoMiSDK(string moneys)
    {
        OddNum = System.Guid.NewGuid().ToString();
        // Starting a new payment replaces OddNum, so results for earlier orders are ignored from
        // then on.
        CallAndroidMethod("miPayment", moneys, OddNum, "-1");
    }

    public void PayResult(string code)
    {
        // "2000" followed by the GUID splits into "2000" and the GUID. A code shorter than four
        // characters throws here.
        string _PayResult = code.Substring(0, 4);
        string _OddCode = code.Substring(4);
        Debug.Log("OddCode=" + _OddCode);
        // Results that belong to any other order are dropped.
        if (!_OddCode.Equals(OddNum))
            return;

        Debug.Log("PayResult=" + code);
        // 2000 and 4000 fall back to the cancel event when their own event has no subscriber. 3000
        // raises cancel, and other codes do nothing after logging.
        if (_PayResult.Equals(PHONE_PAYMENT_SUCCESS))
        {
            Debug.Log("PayResult=Pay Success");
            if (OnXMPaySuccess != null)
            {
                OnXMPaySuccess();
            }
            else
            {
                OnXMPayCancel();
                Debug.Log("pay success  is  null ");
            }
        }
        else if (_PayResult.Equals(PHONE_PAYMENT_FAILURE))
        {
            Debug.Log("PayResult= Pay Failure");
            if (OnXMPayFaild != null)
            {
                OnXMPayFaild();
            }
            else
            {
                OnXMPayCancel();
                Debug.Log("pay faild is null");
            }
        }
        else if (_PayResult.Equals(PHONE_LOGIN_FAILURE))
        {
            OnXMPayCancel();
            Debug.Log("eorror  data=" + _PayResult);
        }
    }

    /// <summary>
    /// Raises cancel for any argument when there is a subscriber.
    /// </summary>
    public void GameBack(string game)
    {
        Debug.Log("GameBack=" + game);
        if (OnXMPayCancel != null)
        {
            OnXMPayCancel();
        }
    }

    public void ItsLog(string log)
    {
        index++;
        Debug.Log("log" + index + "=" + log);
    }
}
