/*
 * Forwards a tier button click to AddUpChongZhi.ShowClickIdGiftBag on FirstChongZhiPanel.
 */
using UnityEngine;

public class AddUpGiftAllEvent : MonoBehaviour {
    

    void AddUpPanelClose()
    {
        GameObject.Find("FirstChongZhiPanel_new").SetActive(false);
    }

    /// <summary>
    /// 切换到不同的充值栏目
    /// </summary>
    /// <param name="Btn"></param>
    void ScaleGiftClick(GameObject Btn)
    {
        string currorName   = Btn.gameObject.name;
        // The tier comes from the last character of the button name, 1-based: a name ending in 3
        // gives clickId 2.
        int clickId         = int.Parse(currorName.Substring(currorName.Length - 1)) - 1;
        //显示对应的礼包列表
        GameObject.Find ("FirstChongZhiPanel").GetComponent<AddUpChongZhi>().ShowClickIdGiftBag(clickId);
    }
   
	
}
