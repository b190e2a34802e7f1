/*
 * Starts the GlobalData audio and sets the endless-mode button's enabled state from the stored
 * unlock flag. Start repeats that and, when locked, swaps the button's child sprite to
 * btn_button1_1.
 */
using UnityEngine;

public class UIMuneScript : MonoBehaviour {
        public UIImageButton btnEnableState;
        GlobalPlayerInfo playerInfo;
        bool btnEnable;
        public UIMuneScript()
		{
		}
    
    void Awake()
    {
        playerInfo = GameObject.Find("GlobalData").GetComponent<GlobalPlayerInfo>(); 
        playerInfo.audio.Play();
        btnEnableState.isEnabled =PlayerStoreData.Instance.endlessModeUnlocked;
    }
    void Start () {
        btnEnable =  PlayerStoreData.Instance.endlessModeUnlocked;
        btnEnableState.isEnabled = btnEnable;
        if (!btnEnable)
        {
            UISprite sp = btnEnableState.GetComponentInChildren<UISprite>();
            sp.spriteName = "btn_button1_1";
        }
	}
}
