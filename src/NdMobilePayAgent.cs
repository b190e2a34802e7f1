/*
 * Connects Unity to an Android payment SDK: outgoing requests call methods on the cached current
 * activity, and string callbacks map result codes to the static pay success, failure and cancel
 * events. The object survives scene loads only when the player's pay channel is NbPay.
 */
using UnityEngine;

public class NdMobilePayAgent : MonoBehaviour
{
	public static event OnAppPaySuccess OnNbSdkPaySuccess;
	public static event OnAppPayCanceled OnNbSdkPayCancel;
	public static event OnAppPayFaild OnNbSdkPayFaild;
    
    private const string NbLoginSuccess = "1";
	private const string NbLoginFaild = "2";
	/// <summary>
	/// NB支付成功的返回码
	/// </summary>
	private const string NbSdkPaySuccessCode = "1";
	/// <summary>
	/// NB支付失败的返回码
	/// </summary>
	private const string NbSdkPayFaildCode = "2";
	/// <summary>
	/// NB支付取消的返回码
	/// </summary>
	private const string NbSdkPayCancelCode = "3";
    
	void Start ()
	{

		if (GlobalPlayerInfo.Instance.payChannel != IAPPlugin.NbPay)
			return;
		DontDestroyOnLoad (gameObject);
	}

	
	//登陆界面用nb的sdk
	public void InitNbSdkForlogin ()
	{
		Ajo.Call ("init");
	}

	public void PayMoneyByNb (string info)
	{
		Ajo.Call ("payment", info);
	}

	public void NbPayResult (string code)
	{
		// Only "2000" and "4000" raise events; any other code is just logged.
		if (code.Equals ("2000")) {
			Debug.Log ("Pay Success");
			// Raised only when a handler is subscribed, since invoking a null event throws.
			if (OnNbSdkPaySuccess != null) {
				OnNbSdkPaySuccess ();
			}
		} else if (code.Equals ("4000")) {
			Debug.Log ("Pay Failure");
			if (OnNbSdkPayFaild != null) {
				OnNbSdkPayFaild ();
			}
		} else {
			Debug.Log ("eorror  data=" + code);
		}
	}
    
	public void NbGameBack (string GameBack)
	{
		// Raises the cancel event whatever string is passed in.
		if (OnNbSdkPayCancel != null) {
			OnNbSdkPayCancel ();
		}
	}
    
	private void CloseGame (string str)
	{
		Application.Quit ();
	}

    /// <summary>
    /// Per-instance counter that numbers each logged line, starting at 1.
    /// </summary>
    int index = 0;
	public void MobileItsLog (string log)
	{
		index++;
		Debug.Log ("log" + index + "=" + log);
	}
    #region 获取引用

    static AndroidJavaClass ajc;

    public static AndroidJavaClass Ajc
    {
        get
        {
            if (ajc == null)
            {
                // Created on first access and cached in a static field shared by every instance.
                ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            }
            return ajc;
        }
    }

    static AndroidJavaObject ajo;

    public static AndroidJavaObject Ajo
    {
        get
        {
            if (ajo == null)
            {
               ajo = Ajc.GetStatic<AndroidJavaObject>("currentActivity");
            }
            return ajo;
        }
    }
    #endregion
}
