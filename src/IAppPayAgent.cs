/*
 * Relays payment results to static events: each parameterless OnPayment method raises its matching
 * event only when a handler is subscribed. Start keeps the object alive across scene loads only
 * when the player's pay channel is IAppPay.
 */
using UnityEngine;


public class IAppPayAgent : MonoBehaviour
{
    
    public static event OnAppPaySuccess onSuccessEvent;
    public static event OnAppPayFaild onFaildEvent;
    public static event OnAppPayCanceled onCanceledEvent;
    public static event OnAppPayVerifyFaied onVerifyFailedEvent;
    // Use this for initialization
    void Start ()
    {
        // Any other channel leaves the object to be destroyed along with its scene.
        if (GlobalPlayerInfo.Instance.payChannel != IAPPlugin.IAppPay) return;
        
        DontDestroyOnLoad (this.gameObject);
    }

    #region miscellaneous Methods
    void OnPaymentSuccess ()
    {
        if (onSuccessEvent != null)
            onSuccessEvent ();
    }
	     
    void OnPaymentCanceled ()
    {
        if (onCanceledEvent != null)
            onCanceledEvent ();
    }
	     
    void OnPaymentFailed ()
    {
        if (onFaildEvent != null)
            onFaildEvent ();
    }
	     
    void OnPaymentVerifyFailed ()
    {
        if (onVerifyFailedEvent != null)
            onVerifyFailedEvent ();
    }
    #endregion
    
}
