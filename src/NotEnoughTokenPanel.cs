/*
 * Localizes the panel's confirm and cancel labels on start and stops the camera's hero rotation;
 * WarnPanleCenter fills NotTokenStr.
 */
using UnityEngine;

public class NotEnoughTokenPanel : MonoBehaviour
{
    public  UILabel NotTokenStr;
    public UILabel SureBtn;
    public UILabel CloseBtn;
    void Start()
    {
                GameObject.Find("Camera").GetComponent<RotateHero>().enabled=false;
                 SureBtn.text=StaticGameScripts.GetSceneScript("SelectCharacter").GetScript("Yes");
                CloseBtn.text=StaticGameScripts.GetSceneScript("SelectCharacter").GetScript("Cancel");

    }
}
