/*
 * Carries the texts, images and shop target for the weapon promotion panel shown before a level.
 * SelectLevelEventHandle.WeapontaskMission fills it, and TaskStringAll.ShowLevelTaskMission1
 * copies it onto labels and opens it. The handler's buy button reads TuijianID and ShopCategory,
 * and its close button calls CloseWindow.
 */
using UnityEngine;

public class LevelTaskMission1Data
{
	//预告任务界面的信息都放在这里管理
    #region 界面显示的文本及图片
    string _bigTitle1;
    string btnSureStr1;
    string btnImmBuyStr1;
    string _shaShangLi1;

    public LevelTaskMission1Data()
    {
        // Registers itself with the SelectLevelEventHandle on the eventHandle object before any
        // property is set, so properties assigned afterwards in an object initializer are visible
        // to that handler.
        GameObject.Find("eventHandle").GetComponent<SelectLevelEventHandle>().SetlevelTaskData(this);
    }

    public string BigTitle1
    {
        get
        {
            return _bigTitle1;
        }
        set
        {
            _bigTitle1 = value;
        }
    }

    public string BtnSureStr1
    {
        get
        {
            // Falls back to the localized Start caption when unset or empty, so assigning an empty
            // string restores the default; BtnImmBuyStr1 does the same with Check.
            if (string.IsNullOrEmpty(btnSureStr1))
            {
                btnSureStr1 = StaticGameScripts.GetSceneScript("Global").GetScript("Start");
            }
            return btnSureStr1;
        }
        set
        {
            btnSureStr1 = value;
        }
    }

    public string BtnImmBuyStr1
    {
        get
        {
            if (string.IsNullOrEmpty(btnImmBuyStr1))
            {
                btnImmBuyStr1 = StaticGameScripts.GetSceneScript("Global").GetScript("Check");
            }
            return btnImmBuyStr1;
        }
        set
        {
            btnImmBuyStr1 = value;
        }
    }

    public string ShaShangLi1
    {
        get
        {
            _shaShangLi1 = StaticGameScripts.GetSceneScript("Shop").GetScript("GunPower");
            return _shaShangLi1;
        }
    }

    public string ShaShangValue1 { get; set; }

    public string TokenCount1 { get; set; }

    public string ItemDseName
	{
		get; set; }
	
	public string ItemDes1 { get; set; }
	
	public GameObject PanelSelf {get;set;}
	
	public Texture TuiGuangItemPic1 { get; set; }

    public Texture TokenPic1 { get; set; }
	
	public int TuijianID { get; set;}
	
	public ShopCategory ShopCategory { get; set;}
	
	#endregion

	//打开面板
	public void OpenWindow()
	{
		PanelSelf.GetComponent<TweenPosition>().enabled = true;
	}
	
	//关闭面板
	public void CloseWindow()
	{
		PanelSelf.transform.localPosition = new Vector3(0,1500,-210);
		// BigBack is enabled by SelectLevelEventHandle.MissShowBack1, and closing the panel hides
		// it again.
		GameObject.Find("BigBack").GetComponent<UITexture>().enabled = false;
	}
}
