/*
 * Fills in the unlock payment panel. Start sets the two button labels and makes cancel destroy the
 * panel. A Convert method sets the price text and wires the confirm button to
 * IPayForUnlockAgent.PayMoneyForUnlockScene with unlock item "0" or "1".
 */
using UnityEngine;

public class PayForUnlockBasis : MonoBehaviour
{

    public GameObject ImgSure;
    public GameObject ImgCannel;
    public UILabel ShowInfo;

    // Use this for initialization
    void Start()
    {
        ImgSure.GetComponentInChildren<UILabel>().text = StaticGameScripts.GetSceneScript("MainMenu").GetScript("Sure");
        ImgCannel.GetComponentInChildren<UILabel>().text = StaticGameScripts.GetSceneScript("MainMenu").GetScript("Cancel");
        UIEventListener.Get(ImgCannel).onClick = ClosePanel;
    }
    public void ConvertToEndlessPanel(int PayCount)
    {
        string showInfoText;
        // PayCount fills the {0} slot of the MainMenu script text.
        showInfoText=string.Format(StaticGameScripts.GetSceneScript("MainMenu").GetScript("UnlockEndlessPayStr"),PayCount);
        ShowInfo.text = showInfoText;
        // On IAPPlugin.xiaomiPay the label keeps the formatted text, but the info sent to payment
        // becomes a new GUID, because showInfoText is reassigned before the delegate reads it.
        if (GlobalPlayerInfo.Instance.payChannel == IAPPlugin.xiaomiPay)
        {
            showInfoText = System.Guid.NewGuid().ToString();
        }
       
        // Confirm starts the payment for item "0" and closes the panel at once, before any result
        // arrives.
        UIEventListener.Get(ImgSure).onClick = delegate { GameObject.Find("IPayForUnlockAgent").GetComponent<IPayForUnlockAgent>().PayMoneyForUnlockScene(PayCount.ToString(), showInfoText, "0"); ClosePanel(ImgCannel); };
    }

    public void ConvertToAssignPanel(int PayCount)
    {
        string showInfoText;
        showInfoText=string.Format(StaticGameScripts.GetSceneScript("MainMenu").GetScript("UnlockAssignPayStr"),PayCount);
        ShowInfo.text =showInfoText;
        if (GlobalPlayerInfo.Instance.payChannel == IAPPlugin.xiaomiPay)
        {
            showInfoText = System.Guid.NewGuid().ToString();
        }
        UIEventListener.Get(ImgSure).onClick = delegate { GameObject.Find("IPayForUnlockAgent").GetComponent<IPayForUnlockAgent>().PayMoneyForUnlockScene(PayCount.ToString(), showInfoText, "1"); ClosePanel(ImgCannel); };
    }


    /// <summary>
    /// The button parameter is ignored; it is there to match the click delegate's signature.
    /// </summary>
    void ClosePanel(GameObject button)
    {
        Destroy(gameObject);
    }
}
