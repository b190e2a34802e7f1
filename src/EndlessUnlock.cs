/*
 * Opens the pay-for-unlock panel for endless mode or for the assigned scene, always at the fixed
 * price payCount. Any other UnlockType value opens nothing.
 */
using UnityEngine;

public class EndlessUnlock : MonoBehaviour
{

    const int payCount = 5;

    public void ShowNeedPayPanel(UnlockType unlockType)
    {
        PayForUnlock(unlockType);
    }

    void PayForUnlock(UnlockType unlockType)
    {
        switch (unlockType)
        {
            case UnlockType.AssignScene:
                AssignSceneUnlockPanel();
                break;
            case UnlockType.Endless:
                EndLessUnlockPanel();
                break;
        }
    }

    void EndLessUnlockPanel()
    {
        GameObject Payobj = CreatePanel();
        Payobj.GetComponent<PayForUnlockBasis>().ConvertToEndlessPanel(payCount);
    }

    void AssignSceneUnlockPanel()
    {
        GameObject Payobj = CreatePanel();
        Payobj.GetComponent<PayForUnlockBasis>().ConvertToAssignPanel(payCount);
    }

    /// <summary>
    /// Loads the panel prefab from Resources and instantiates it under the object named
    /// FunctionPanelParent, at local z -400 and unit scale. It returns the instance so the caller
    /// can configure it before use.
    /// </summary>
    GameObject CreatePanel()
    {
        GameObject _PayGameO = Resources.Load("FunctionPanel/PayForUnlcokPanel") as GameObject;
        GameObject _ObjPay = Instantiate(_PayGameO) as GameObject;
        _ObjPay.transform.parent = GameObject.Find("FunctionPanelParent").transform;
        _ObjPay.transform.localPosition = new Vector3(0, 0, -400);
        _ObjPay.transform.localScale = new Vector3(1, 1, 1);
        return _ObjPay;
    }
}
