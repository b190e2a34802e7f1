/*
 * Settings panel. On start it localizes its labels, wires both sliders to store their values in
 * GlobalPlayerInfo, and shows the saved volumes. A single touch outside the panel's CsGUI
 * rectangle destroys the panel and re-enables the camera's RotateHero.
 */
using System;
using UnityEngine;
using System.Linq;

public class SettingHideOrShow : MonoBehaviour
{
    public UILabel settingStr;
    public UILabel mousicStr;
    public UILabel yinyueStr;
    public UISlider music;
    public UISlider sound;
    void Start()
    {
        settingStr.text = StaticGameScripts.GetSceneScript("Setting").GetScript("Setting");
        mousicStr.text = StaticGameScripts.GetSceneScript("Setting").GetScript("Music");
        yinyueStr.text = StaticGameScripts.GetSceneScript("Setting").GetScript("Sound");
                music.onValueChange=OnMusicValueChange;
                sound.onValueChange=OnSoundValueChange;
                float currMusicVol = GlobalPlayerInfo.Instance.MusicVol;
                float currSoundVol = GlobalPlayerInfo.Instance.SoundVol;
                 music.sliderValue=currMusicVol;
                 sound.sliderValue=currSoundVol;

    }
       void Update()
 {
  //判断指触点在哪一侧
 if(Input.touchCount==1){ 
  // Any one-finger touch outside the rectangle closes the settings; with two or more touches
  // nothing happens.
  if(!CsGUI.CRect(240, 200, 495, 394, UIRelative.AllRelative).Contains(CsGUI.MousePosition))
   {
   RotateHero rotateHero= GameObject.Find("Camera").GetComponent<RotateHero>();
    if(rotateHero!=null){
     rotateHero.enabled=true;
    }
    Destroy(gameObject);
   }
 }
    }
    private void OnMusicValueChange(float val){
        GlobalPlayerInfo.Instance.MusicVol=val;
    }
     private void OnSoundValueChange(float val){
           GlobalPlayerInfo.Instance.SoundVol=val;
     }
}
