/*
 * Fills and opens the level-select popups. Each Show method copies a data object's strings and
 * textures onto the inspector-assigned NGUI labels, hands the data to SelectLevelEventHandle on
 * the eventHandle object so its buttons can act on it, and then opens the panel. The unlock dialog
 * is shared by several messages: each Show method rewrites its text and the handler names its
 * buttons send, then OpenUnLockWindow tweens it in. The gift offer runs a 30-second countdown
 * coroutine that isPause freezes while the shared dialog is open.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TaskStringAll : MonoBehaviour {
	
	/// <summary>
	/// Seconds left on the gift countdown; waitTimeClose resets it to 30 and counts it down.
	/// </summary>
	public int leftSecond = 30;
	
	/// <summary>
	/// Set true by OpenUnLockWindow and false by CloseUnLockWindow and SelectLevelEventHandle.
	/// While it is true the countdown keeps looping but neither decrements nor redraws.
	/// </summary>
	public bool isPause = false;
	
	//关卡商城便宜的枪弹出
	public UILabel shopbtnStr;
	
	//显示礼包是显示的数据
	public UILabel WindowTitleStr;
	public UILabel RemainingTimeStr;
	public UILabel InneHaveStr;
	public UILabel BtnBuyStr;
	public UILabel TimingStr;
	public UILabel HaveItemStr;
	public UILabel worthStr;
	public UILabel ChaepWorthStr;
	public UILabel ChaepScaleStr;
	public UILabel ChaepItemName;
	public UITexture ItemBigTu;
	
	//显示关卡任务预告节点显示信息 武器——武器
	public UILabel BigTitle1;
	public UILabel btnSureStr1;
	public UILabel btnImmBuyStr1;
	public UILabel ShaShangLi1;
	public UILabel ShaShangValue1;
	public UILabel TokenCount1;
	public UILabel ItemDseName;
	public UILabel ItemDes1;
	public UITexture TuiGuangItemPic1;
	public UITexture TokenPic1;
	
	//关卡推销道具预告节点信息显示——地图
	public UILabel BigTitle2;
	public UILabel btnSureStr2;
	public UILabel btnImmBuyStr2;
	public UILabel FailItemName;
	public UILabel TokenCount2;
	public UILabel ItemDes;	
	public UITexture TuiGuangItemPic2;
	public UITexture TokenPic2;
	
	//关卡任务失败显示信息
	public UILabel LevelTaskTitle;
	public UILabel TaskMission;
	public UILabel TuiJianUse;
	public UILabel ChangeStr;
	public UILabel BtnStartStr;
	public UILabel TaskDes;
	public List<UILabel> TaskNumbers;
	public List<UILabel> TaskTokenCount;
	public List<UITexture> TaskMissionPics;
	public List<UITexture> PerfectPic;
	public List<UILabel> LevelMissionStrs;
	public UITexture TuiJianWuQi;
	public UILabel TuiJianWuQiStr;
	public List<UITexture> taskToken;
	public UIImageButton btnHeroSure;
	public UIImageButton btnHeroClose;

	
	//结尾大显示界面物理的显示模块
	public UILabel labWarnInfo;
	public GameObject TokenInfo;
	
	//显示新技能界面的显示模块
	public UITexture SkillPIC;
	public UILabel skillstr;
	public GameObject NewSkillPanelSelf;
	
	//显示解锁人物界面
	public UILabel contentStr;
	public GameObject SureButton;
	public GameObject CloseButton;
	
	//显示解锁新关卡的任务面板
	public UILabel unlockSceneStr ;
	
	//"Yes" button on the unlock scene panel
	public UILabel unlockSceneBtnStr ;
	
	GameObject EventHandleData;
	
	//绑定事件消息
	void Awake ()
	{
		EventHandleData = GameObject.Find("eventHandle");
	}
	
	// Use this for initialization
	void Start () {
		shopbtnStr.text = StaticGameScripts.GetSceneScript("SelectLevel").GetScript("Shop");	
	}
	
	//显示礼包的面具
	public void ShowCheapSongPanel(CheapSongData songData)
	{
		// Resets the global play timer and binds songData before the labels are filled, so the buy
		// and close buttons act on this offer.
		GlobalPlayerInfo.Instance.playTimeInSec = 0;
		EventHandleData.GetComponent<SelectLevelEventHandle>().SetSyncCheapSong(songData);

		TimingStr.text = "30s";
		WindowTitleStr.text = songData.WindowTitleStr;
		RemainingTimeStr.text = songData.RemainingTimeStr;
		InneHaveStr.text = songData.InneHaveStr;
		BtnBuyStr.text = songData.BtnBuyStr;
		HaveItemStr.text = songData.HaveItemStr;
		worthStr.text = songData.worthStr;
		ChaepWorthStr.text = songData.ChaepWorthStr;
		Debug.Log ("ChaepWorthStr.text=" + ChaepWorthStr.text);
		ChaepScaleStr.text = songData.ChaepScaleStr;
		ChaepItemName.text = songData.ChaepItemName;
		ItemBigTu.mainTexture = songData.ItemBigTu;
		
        StartCoroutine("waitOneFrame");
		

		songData.OpenWindow ();

		// Started by name with songData as its argument, so the string must match the coroutine's
		// name.
		StartCoroutine("waitTimeClose", songData);
	}

	
	//显示关卡任务预告的武器面具
	public void ShowLevelTaskMission1(LevelTaskMission1Data taskMission1) 
		
	{	
		BigTitle1.text = taskMission1.BigTitle1;
		btnSureStr1.text = taskMission1.BtnSureStr1;
		btnImmBuyStr1.text = taskMission1.BtnImmBuyStr1;
		ShaShangLi1.text = taskMission1.ShaShangLi1;
		ShaShangValue1.text = taskMission1.ShaShangValue1;
		TokenCount1.text = taskMission1.TokenCount1;
		ItemDseName.text = taskMission1.ItemDseName;
		ItemDes1.text = taskMission1.ItemDes1;
		TuiGuangItemPic1.mainTexture = taskMission1.TuiGuangItemPic1;
		TokenPic1.mainTexture = taskMission1.TokenPic1;
		
		StartCoroutine("waitOneFrame");
		taskMission1.OpenWindow ();
	}
	
	//显示关卡任务预告的道具面具
	public void ShowLevelTaskMission2(LevelTaskMission2Data taskMission2) 
		
	{	
		BigTitle2.text = taskMission2.BigTitle2;
		btnSureStr2.text = taskMission2.BtnSureStr2;
		btnImmBuyStr2.text = taskMission2.BtnImmBuyStr2;
		FailItemName.text = taskMission2.FailItemName;
		TokenCount2.text = taskMission2.TokenCount2;
		// Line width is fixed before the text is assigned, so the description wraps at 360.
		ItemDes.lineWidth = 360;
		ItemDes.text = taskMission2.ItemDes;
		TuiGuangItemPic2.mainTexture = taskMission2.TuiGuangItemPic2;
		TokenPic2.mainTexture = taskMission2.TokenPic2;
		StartCoroutine("waitOneFrame");
		taskMission2.OpenWindow ();
	}		
	
	//显示关卡任务失败
	public void ShowLevelTaskPanel(LevelTaskPanelData LevelTaskPanelInf )
	{			
		// Binds the data first so that ChangeWUQIClick and LevelTaskClose act on this panel.
		EventHandleData.GetComponent<SelectLevelEventHandle> ().SetLevelTaskPanelData (LevelTaskPanelInf);
		TaskDes.lineWidth = 726;
		TaskDes.text = 	LevelTaskPanelInf.TaskDes;
		LevelTaskTitle.text = LevelTaskPanelInf.LevelTaskTitle;
		TaskMission.text = LevelTaskPanelInf.TaskMission;
		TuiJianUse.lineWidth = 96;
		TuiJianUse.text = LevelTaskPanelInf.TuiJianUse;
		ChangeStr.text = LevelTaskPanelInf.ChangeStr;
		BtnStartStr.text = LevelTaskPanelInf.BtnStartStr;
		
		// Each loop runs to the data list's length, so the inspector lists must be at least as
		// long. The TaskNumbers loop also indexes PerfectPicShow, which must be at least as long
		// as TaskNumbers. The taskToken loop runs to the component list's length instead.
		for (int i = 0; i < LevelTaskPanelInf.TaskTokenCount.Count; i ++)
		{
			TaskTokenCount[i].text = LevelTaskPanelInf.TaskTokenCount[i];			
		}
		
		for (int i = 0; i < LevelTaskPanelInf.TaskMissionPics.Count; i ++)
		{
			TaskMissionPics[i].mainTexture = LevelTaskPanelInf.TaskMissionPics[i];			
		}
		
		for (int i = 0; i < LevelTaskPanelInf.TaskNumbers.Count; i ++)
		{
			TaskNumbers[i].text = LevelTaskPanelInf.TaskNumbers[i];
			// A task number is hidden exactly where its perfect picture is shown:
			// PerfectPicShow[i] true shows PerfectPic[i] and hides TaskNumbers[i].
			TaskNumbers[i].gameObject.SetActive (!LevelTaskPanelInf.PerfectPicShow[i]);			
		}
		
		for (int i = 0; i< LevelTaskPanelInf.PerfectPicShow.Count; i ++)
		{
			PerfectPic[i].gameObject.SetActive (LevelTaskPanelInf.PerfectPicShow[i]);			
		}
		
		for (int i = 0; i < LevelTaskPanelInf.LevelMissionStrs.Count; i ++)
		{
			LevelMissionStrs[i].text = LevelTaskPanelInf.LevelMissionStrs[i];			
		}
		
		for (int i = 0; i < taskToken.Count; i ++)
		{
			taskToken[i].mainTexture = LevelTaskPanelInf.taskToken[i];
		}
		TuiJianWuQi.mainTexture = LevelTaskPanelInf.TuiJianWuQi;
		TuiJianWuQiStr.text = LevelTaskPanelInf.TuijianWuQiStr;	
		
		StartCoroutine("waitOneFrame");
		LevelTaskPanelInf.OpenWindow();
	}

    //等待0.2秒。
    IEnumerator waitOneFrame()
    {
        yield return new WaitForSeconds(0.2f);
    }
	
	//显示新技能面具
	public void ShowNewSkillPanel(NewSkillTip skillTip)
    {
		EventHandleData.GetComponent<SelectLevelEventHandle> ().SetEventNeedData(skillTip);
		SkillPIC.mainTexture = skillTip.SkillPic;
		skillstr.text = skillTip.SkillidStr;
		skillTip.OpenWindow ();
	}
	
	
	//显示解锁人物面具
	public void ShowUnLockCharacterPanel()
	{
		contentStr.text = StaticGameScripts.GetSceneScript("Global").GetScript("UnlockInfo");
		// These strings must match method names, such as LookClick and WaitMin in
		// SelectLevelEventHandle, or the buttons do nothing.
		SureButton.GetComponent<UIButtonMessage>().functionName = "LookClick";
		CloseButton.GetComponent<UIButtonMessage>().functionName = "WaitMin";
		OpenUnLockWindow();
	}
	
	//显示解锁终极模式。
	public void ShowEndLessModeUnLock ()
	{
		// contentStr.lineWidth is set here and in ShowDiamondNotEnough but not in
		// ShowUnLockCharacterPanel, which keeps the last width set. Here the close button likewise
		// keeps the handler name from the previous show call.
		contentStr.lineWidth = 390;
		contentStr.text = StaticGameScripts.GetSceneScript("SelectLevel").GetScript("UnlockEndlessGameMode");
		SureButton.GetComponent<UIButtonMessage>().functionName = "UnlockEndlessMode";
		OpenUnLockWindow();		
	}
	
	//显示钻石金币不足
	public void ShowDiamondNotEnough(int TokenType)
	{
		contentStr.lineWidth = 330;
		// Type 1 selects the diamond message and DiamondNotEnoughLevel; any other value selects
		// gold and GlodNotEnoughLevel.
		if (TokenType == 1)
		{
			contentStr.text = StaticGameScripts.GetSceneScript("NoMoneyBroad").GetScript("NoDiamond");
			SureButton.GetComponent<UIButtonMessage>().functionName = "DiamondNotEnoughLevel";
		}
		else
		{
			contentStr.text = StaticGameScripts.GetSceneScript("NoMoneyBroad").GetScript("NoGold");
			SureButton.GetComponent<UIButtonMessage>().functionName = "GlodNotEnoughLevel";			
		}
		// CloseNotEnough also reactivates the gift panel hidden by OpenUnLockWindow.
		CloseButton.GetComponent<UIButtonMessage>().functionName = "CloseNotEnough";;
		OpenUnLockWindow();	
	}

				
	
	//关闭解锁面板
	public void CloseUnLockWindow ()
	{
		GameObject unlockPanel = GameObject.Find("UnLockHeroMiss");
		TweenPosition tweenPosition = unlockPanel.GetComponent<TweenPosition>();
		// Reverses OpenUnLockWindow's tween, moving the panel from y 0 back up to y 1200, and
		// resumes the countdown.
		tweenPosition.from = new Vector3(0, 0, -185);
		tweenPosition.to = new Vector3(0, 1200, -185);
		tweenPosition.enabled = true;
		isPause = false;
	}
	
	//开启解锁面板
	public void OpenUnLockWindow()
	{
		//显示按钮上的文字
		CloseButton.GetComponentInChildren<UILabel>().text = StaticGameScripts.GetSceneScript("Global").GetScript("Cancel");
		// Button captions are reset on every open, after the Show method has set the message text
		// and handler names.
		SureButton.GetComponentInChildren<UILabel>().text = StaticGameScripts.GetSceneScript("Global").GetScript("CheckImm");
		
		
		GameObject unlockPanel = GameObject.Find("UnLockHeroMiss");
		TweenPosition tweenPosition = unlockPanel.GetComponent<TweenPosition>();
		tweenPosition.from = new Vector3(0, 1200, -185);
		tweenPosition.to = new Vector3	(0, 0, -185);
		tweenPosition.enabled = true;
		isPause = true;
		// GameObject.Find returns only active objects, so this hides the gift panel if it is
		// showing and does nothing otherwise. SelectLevelEventHandle's CloseNotEnough and
		// HasBuyOrClosePanel reactivate the bound panel.
		GameObject cheapSong = GameObject.Find("CheapSong");
		if (cheapSong != null)
			cheapSong.SetActive(false);
	}
	
	//开启解锁新关卡的任务面板
	public void PopUnLockScenePanel()
	{
		unlockSceneStr.text = StaticGameScripts.GetSceneScript("SelectLevel").GetScript("StarUnlockAlert");
		unlockSceneBtnStr.text = StaticGameScripts.GetSceneScript("SelectLevel").GetScript("Yes");
		
		GameObject unlockPanel = GameObject.Find("OpenScenePanel");		
		// Plays the OpenScenePanel's configured tween; SelectLevelEventHandle.CloseUnLockWarn
		// snaps it back to y 1200.
		unlockPanel.GetComponent<TweenPosition>().enabled = true;
	}
	
	//倒计时函数
	IEnumerator waitTimeClose (CheapSongData songData)
	{
		leftSecond = 30;
		// The prefix decrement updates the value before display, so the first unpaused second
		// shows 29s and the thirtieth shows 0s, which ends the loop. A paused second changes
		// nothing, so the offer stays open until 30 unpaused seconds have passed.
		while (leftSecond > 0)
		{
			yield return new WaitForSeconds (1); //等待1秒
			if (!isPause)
			{
			TimingStr.text = --leftSecond + "s";
			}
		}
		// Closes the panel half a second after the label reaches 0s.
		StartCoroutine("TimeOutToClose", songData);
	}
	
	IEnumerator TimeOutToClose(CheapSongData songData)
	{
		yield return new WaitForSeconds (0.5f);
		songData.CloseWindow();
	}
}
