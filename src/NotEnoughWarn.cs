/*
 * Popup that either confirms a purchase or warns that diamonds are short. One OK button is reused,
 * and ShowSelf replaces its click handler on each call. In confirm mode, OK calls
 * ConversionManager on the object named ConversionPanel to buy the item at ArrayId. In warn mode,
 * OK moves the draggable list under PayPanel by 250 units in y and closes.
 */
using UnityEngine;

public class NotEnoughWarn : MonoBehaviour {

    public GameObject BuyMode;
    public GameObject WarnMode;
    public GameObject btnSure;
    public GameObject btnCancel;

    // Use this for initialization
    void Start () {
        // Cancel only hides the popup, so the same instance is reused on the next ShowSelf.
        UIEventListener.Get(btnCancel).onClick = a =>
        {
            gameObject.SetActive(false); 
        };

        btnSure.GetComponentInChildren<UILabel>().text = StaticGameScripts.GetSceneScript("SelectCharacter").GetScript("Yes");
        btnCancel.GetComponentInChildren<UILabel>().text = StaticGameScripts.GetSceneScript("SelectCharacter").GetScript("Cancel");
    }

    public void ShowSelf(NotEnoughtInfo enoughtInfo)
    {
         gameObject.SetActive(true);
         // Each case enables one child and disables the other, so switching modes never leaves
         // both visible.
         switch (enoughtInfo.WarnType)
         {
             case WarnType.BuyConfirmation: WarnMode.SetActive(false); BuyMode.SetActive(true);
                 BuyMode.GetComponentInChildren<UITexture>().mainTexture = enoughtInfo.TokenIcon;
                 BuyMode.GetComponentInChildren<UILabel>().text = "X" + enoughtInfo.CurrValue;
                 RegisterEvent(enoughtInfo);
                 break;
             case WarnType.NotEnought: BuyMode.SetActive(false); WarnMode.SetActive(true);
                 WarnMode.GetComponentInChildren<UILabel>().text = StaticGameScripts.GetSceneScript("SelectCharacter").GetScript("WranBuyToken");
                 UIEventListener.Get(btnSure).onClick = a =>
                 {
                     Debug.Log("not enought diamond  up scroll");
                     GameObject.Find("PayPanel").GetComponentInChildren<UIDraggablePanel>().MoveRelative(new Vector3(0, -250, 0));
                     gameObject.SetActive(false); 
                 };
                 break;
         }
         
    }

    private void RegisterEvent(NotEnoughtInfo enoughtInfo)
    {
        switch (enoughtInfo.ConversionType)
        {
            // onClick is assigned rather than added, so only the latest confirmed item is bought.
            // Gold passes its diamond price from PayDiamondForGold.
            case ConversionItemType.BUY_DIAMOND:UIEventListener.Get(btnSure).onClick = a =>
            {
                GameObject.Find("ConversionPanel").GetComponent<ConversionManager>().AttemptBuyDiamond(enoughtInfo.ArrayId);
                gameObject.SetActive(false);
            }; break;
            case ConversionItemType.BUY_GOLD:UIEventListener.Get(btnSure).onClick = a =>
            {
                GameObject.Find("ConversionPanel").GetComponent<ConversionManager>().AttemptBuyGold(enoughtInfo.ArrayId, CsConst.PayDiamondForGold[enoughtInfo.ArrayId]);
                gameObject.SetActive(false);
            };
                break;
        }
    }
}
