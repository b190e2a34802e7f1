/*
 * Drives the IAPPlugin.NbPay channel, where a payment needs a login first. PayMoneyBy91Sdk stores
 * value and info and asks for a login. When PayResult later gets the login-success code outside
 * BeginScene, it starts the payment with those stored values. Payment codes raise the static
 * success, failure or cancel events. OnPauseShowPage, GameBack and AutoRotateScreen switch between
 * a pause call and a landscape-only screen.
 */
using System;
using UnityEngine;

public class NbSdkPayAgent : MonoBehaviour
{
    public static event OnAppPaySuccess OnNbPaySuccess;
    public static event OnAppPayFaild OnNbPayFaild;
    public static event OnAppPayCanceled OnNbPayCancel;

    private const String PHONE_PAYMENT_SUCCESS = "2000";
    private const String PHONE_PAYMENT_FAILURE = "4000";
    private const String PHONE_LOGIN_FAILURE = "3000";
    private const String PHONE_LOGIN_SUCCESS = "3001";
    private const String PHONE_PAUSE_SHOW = "true";

    /// <summary>
    /// Holds the price and description between PayMoneyBy91Sdk and the login-success callback that
    /// sends them.
    /// </summary>
    private String value = string.Empty;
    private String info = string.Empty;

    /// <summary>
    /// Set when a payment starts and cleared by GameBack. While it is set, OnPauseShowPage does not
    /// call ndPause.
    /// </summary>
    public bool IsBuyToken;
    /// <summary>
    /// Set from outside. When true, a "true" pause code calls ndPause instead of locking landscape.
    /// </summary>
    public bool StartBattleGame;

    private int index;
    private bool IsShowPause91Page;

    void Start()
    {
        if (GlobalPlayerInfo.Instance.payChannel != IAPPlugin.NbPay)
            return;

        DontDestroyOnLoad(gameObject);
        // SDK initialization and the toolbar only happen when the agent starts in BeginScene.
        if (Application.loadedLevelName=="BeginScene")
        {
            Debug.Log("初始化");
            CallMethod("initSDK");
            CallMethod("ndShowToolbar");
        }
    }

    void OnApplicationQuit()
    {
        CallMethod("recycleToolbar");
    }

    /// <summary>
    /// Calls methodName on the current activity with zero to three string arguments. A longer list
    /// calls nothing.
    /// </summary>
    private void CallMethod(String methodName, params String[] values)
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
    /// 调起91支付
    /// </summary>
    public void PayMoneyBy91Sdk(string value, string info)
    {
        // Only stores the request. The payment itself is sent from PayResult once login succeeds.
        this.value = value;
        this.info = info;
        CallMethod("ndLogin");
    }

    /// <summary>
    /// 开始支付
    /// </summary>
    private void StartPayment(String value, String info, string PayType)
    {

        Debug.Log("PayMoneyByMmSdk value=" + value);
        CallMethod("payment", value, info, PayType);
    }

    /// <summary>
    /// Any code other than "true" calls ndPause unless a payment is under way. "true" calls ndPause
    /// only during a battle with no payment running; otherwise it forces LandscapeRight and turns
    /// off portrait autorotation.
    /// </summary>
    public void OnPauseShowPage(string code)
    {
        Debug.Log("OnPauseShowPage="+code);
        if (!code.Equals(PHONE_PAUSE_SHOW))
        {
            IsShowPause91Page = false;
            if (!IsBuyToken)
            {
                CallMethod("ndPause");
            }
        }
        else if (code.Equals(PHONE_PAUSE_SHOW))
        {
            if (StartBattleGame && !IsBuyToken)
            {
                CallMethod("ndPause");
            }
            else
            {
                Screen.orientation = ScreenOrientation.LandscapeRight;
                Screen.autorotateToPortrait = false;
            }
        }
        IsShowPause91Page = true;
    }

    /// <summary>
    /// The codes are 2000 for payment success, 4000 for failure, 3000 for login failure and 3001
    /// for login success. When the success or failure event has no subscriber, the code falls back
    /// to the cancel event.
    /// </summary>
    public void PayResult(string code)
    {
        Debug.Log("PayResult=" + code);
        if (code.Equals(PHONE_PAYMENT_SUCCESS))
        {
            Debug.Log("PayResult=Pay Success");
            if (OnNbPaySuccess != null)
            {
                OnNbPaySuccess();
            }
            else 
            {
                OnNbPayCancel();
                Debug.Log("pay success  is  null ");
            }
        }
        else if (code.Equals(PHONE_PAYMENT_FAILURE))
        {
            Debug.Log("PayResult= Pay Failure");
            if (OnNbPayFaild != null)
            {
                OnNbPayFaild();
            }
            else
            {
                OnNbPayCancel();
                Debug.Log("pay faild is null");
            }
        }

        else if (code.Equals(PHONE_LOGIN_FAILURE))
        {
            OnNbPayCancel();
            Debug.Log("eorror  data=" + code);
        }

        // Login success is checked apart from the payment codes. Outside BeginScene it raises
        // cancel, marks a purchase and sends the stored value and info with "-1". In BeginScene it
        // initializes the scene when the cancel event has a subscriber.
        if (code.Equals(PHONE_LOGIN_SUCCESS))
        {
            if (Application.loadedLevelName != "BeginScene")
            {
                OnNbPayCancel();
                IsBuyToken = true;
                StartPayment(value, info, "-1");
            }
            Debug.Log("login SUCCESS ");
            if (OnNbPayCancel!=null && Application.loadedLevelName == "BeginScene")
            {
                Camera.mainCamera.GetComponent<StoryBeginNarrative>().InitScene();
            }
        }
        else if (code.Equals(PHONE_LOGIN_FAILURE))
        {
            OnNbPayCancel();
        }
    }

    /// <summary>
    /// Turns portrait autorotation back on and ignores the argument; GameBack turns it off again.
    /// </summary>
    public void AutoRotateScreen(string str)
    {
        Screen.autorotateToPortrait = true;
    }

    /// <summary>
    /// Ends a purchase: clears IsBuyToken, restores the landscape lock, and notifies any cancel
    /// subscribers.
    /// </summary>
    public void GameBack(string game)
    {
        Debug.Log("GameBack=" + game);
        IsBuyToken = false;
        Screen.orientation = ScreenOrientation.LandscapeRight;
        Screen.autorotateToPortrait = false;
        if (OnNbPayCancel != null)
        {
            OnNbPayCancel();
        }
    }

    public void CloseGame(string str)
    {
        Application.Quit();
    }

    /// <summary>
    /// Requests a login and initializes the opening scene in the same call.
    /// </summary>
    public void CanBeginScene(string str)
    {
        Debug.Log("91 sdk callback   beginScene");
        CallMethod("ndLogin");
        Camera.mainCamera.GetComponent<StoryBeginNarrative>().InitScene();
    }

    public void ShowExitZHGame()
    {
        CallMethod("ndExit");
    }

    public void ShowNbToolBar()
    {
        CallMethod("ndShowToolbar");
    }

    public void HideNbToolBar()
    {
        CallMethod("ndHideToolbar");
    }

    /// <summary>
    /// 回收图标占用的资源
    /// </summary>
    public void RecycleToolBar()
    {
        CallMethod("recycleToolbar");
    }

    /// <summary>
    /// 判断91界面 是否已经退出游戏界面
    /// </summary>
    public void UIPause91UIPage()
    {
        CallMethod("isAppOnForeground");
    }

    /// <summary>
    /// 游戏中 暂停界面
    /// </summary>
    public void PauseShow91PageOnGame(string str)
    {
        CallMethod("ndPause");
    }

    public void ItsLog(string log)
    {
        index++;
        Debug.Log("log" + index + "=" + log);
    }
}
