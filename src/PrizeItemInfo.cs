/*
 * Shows one recharge-prize entry from a PrizeTemp and keeps a single highlight among objects
 * tagged MarkRecharge. Claimed entries get a no-op click. Unclaimed ones report their ArrayId to
 * the AddUpChongZhi on the grandparent transform and take the highlight.
 */
using UnityEngine;

public class PrizeItemInfo : MonoBehaviour
{
    public UILabel RevealStr;
    public UITexture Icon;
    public UITexture Perfection;

    public UITexture SelectState;

    private PrizeTemp prize;


    public void SettingItem(PrizeTemp prizeTemp)
    {
        prize            = prizeTemp;
        RevealStr.text   = prizeTemp.ReveakStrInfo;
        Icon.mainTexture = prizeTemp.ReveakIcon;
        Perfection.enabled = prizeTemp.GetState;
        if (prizeTemp.GetState)
        {
            UIEventListener.Get(gameObject).onClick = a => { };
        }
        else
        {
            UIEventListener.Get(gameObject).onClick = OnClickMeWhenNormal;
        }
        SelectState.enabled = prizeTemp.Selection;
    }

    private void OnClickMeWhenNormal(GameObject button)
    {
        gameObject.transform.parent.parent.GetComponent<AddUpChongZhi>().ShowClickIdGiftBag(prize.ArrayId);
        ChangeButtonState(prize.ArrayId);
    }

    public void ChangeButtonState(int arrayId)
    {
        // Clears every active tagged entry, this one included, before re-enabling its own mark;
        // FindGameObjectsWithTag skips inactive objects.
        var rechargeTurnWithNames = GameObject.FindGameObjectsWithTag("MarkRecharge");
        for (var i = 0; i < rechargeTurnWithNames.Length; i++)
        {
            rechargeTurnWithNames[i].GetComponent<PrizeItemInfo>().ClearSelectionState();
        }
        SelectState.enabled = true;
    }

    public void ClearSelectionState()
    {
        SelectState.enabled = false;
    }

    public void SetSelectState()
    {
        SelectState.enabled = true;
    }
}
