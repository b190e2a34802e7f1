/*
 * Turns UI button callbacks into panel openings and scene loads. Panels are loaded from
 * Resources/FunctionPanel and parented under FunctionPanelParent. A scene change first shows the
 * Loading prefab, marks GlobalData or the Player-tagged hero model with DontDestroyOnLoad and
 * records lastLevelName or nextLevelName in GlobalPlayerInfo before loading the scene. Dialogs
 * opened over the hero disable the camera's RotateHero, and CloseBtnClick re-enables it. When
 * CheckTimeForReward reports a reward is due at start, Update keeps FlashInterval scheduled to
 * alternate the gift button texture.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using NetTime;

public class EventHandleFunction : MonoBehaviour 
{
	/// <summary>
	/// Loading prefab, loaded in Start. InstansLoadingPreFab clones it before each scene load, so
	/// Start must have run first.
	/// </summary>
	GameObject load;
	GameObject BuyToken;
	/// <summary>
	/// Set only in Start, when a sign-in reward is due. While it is true, Update keeps requesting
	/// FlashInterval.
	/// </summary>
	bool isFlash;
	Texture Normal;
	Texture press;
	GameObject Giftbtn;
	string CurrName;
	
	// Use this for initialization
	void Start () 
	{
		CurrName = string.Empty;
		
		Giftbtn = GameObject.Find("GiftBack");
		Normal = Resources.Load("Achievement/bg_sign") as Texture;
		press = Resources.Load("Achievement/bg_sign_2") as Texture;
		isFlash = false;

		load = Resources.Load("FunctionPanel/Loading") as GameObject;
		BuyToken = Resources.Load("FunctionPanel/BuyTokenItemPanel") as GameObject;
		
		if (CheckTimeForReward())
		{
			isFlash=true;
		}
	}
	
	/// <summary>
	/// Blink counter: after incrementing, an even value shows the pressed texture and an odd value
	/// the normal texture.
	/// </summary>
	int n;
	void Update()
	{
		// IsInvoking prevents stacking, because a new call is scheduled only when none is pending.
		// FlashInterval is therefore requested about every 0.5 seconds.
		if(isFlash && !this.IsInvoking("FlashInterval"))
		{
			this.Invoke("FlashInterval", 0.5f);
		}
	}
	
	IEnumerator FlashInterval()
	{
		n++;
		if(n % 2 == 0)
		{
			Giftbtn.GetComponentInChildren<UITexture>().mainTexture = press;
		}
		else
		{
			Giftbtn.GetComponentInChildren<UITexture>().mainTexture = Normal;
		}
		
		yield return null;
	}
	
	private void SelectHero(GameObject btn)
	{
		// Handlers guarded this way act only when exactly one touch is active, and ignore calls
		// with no touches or with several fingers.
		if(Input.touchCount != 1)
			return;
		
		EnableSelectHero compent = GameObject.Find("InPanel").GetComponent<EnableSelectHero>();
		
		if(GameObject.FindGameObjectWithTag("Player") != null)
		{
			DestroyImmediate(GameObject.FindGameObjectWithTag("Player"));
		}
		
		// The button's name picks hero id 1 to 4. That id is stored as selectedCharID before the
		// screen is redrawn for it; any other name just removes the current Player model.
		switch(btn.name)
		{
		case "Coken1":
			PlayerStoreData.Instance.selectedCharID = 1;
			compent.HeroBtnOnClick(1);
			break;
		case "Roy2":
			PlayerStoreData.Instance.selectedCharID = 2;
			compent.HeroBtnOnClick(2);
			break;
		case "Bernard3":
			PlayerStoreData.Instance.selectedCharID = 3;
			compent.HeroBtnOnClick(3);
			break;
		case "Ruby4":
			PlayerStoreData.Instance.selectedCharID = 4;
			compent.HeroBtnOnClick(4);
			break;
		default:
			if(GameObject.FindGameObjectWithTag("Player") != null)
			{
				DestroyImmediate(GameObject.FindGameObjectWithTag("Player"));
			}
			break;
		}
	}
	
	//打开配置界面		
	private void SettingPanelClick()
	{
		if(Input.touchCount != 1)
			return;
		
		this.InstantiateFunctionPanel("SettingPanel");
	}
	
	//打开签到页面
	public void GiftBagClick()
	{
		Debug.Log("gift");
		if(Input.touchCount != 1)
			return;
		
		this.InstantiateFunctionPanel("MasterSignPanel");
	}
	
	private void AchieveClick()
	{
		if(Input.touchCount != 1)
			return;
		
		this.InstantiateFunctionPanel("AchievementPanel");
	}
	
	private void SelectHeroWheelClick()
	{
		if(Input.touchCount != 1)
			return;
		
		this.InstansLoadingPreFab();
		// lastLevelName tells WheelGoBack which scene to return to from LuckyWheel.
		GlobalPlayerInfo.Instance.lastLevelName = "SelectHero";
		// GlobalData survives the load, so the object that holds the music carries into the next
		// scene.
		DontDestroyOnLoad(GameObject.Find("GlobalData"));
		Application.LoadLevelAsync("LuckyWheel");
	}
	
	private void SelectLevelWheelClick()
	{
		if(Input.touchCount != 1)
			return;
		Resources.UnloadUnusedAssets();
		this.InstansLoadingPreFab();
		GlobalPlayerInfo.Instance.lastLevelName = "SelectLevel";
		DontDestroyOnLoad(GameObject.Find("GlobalData"));
		Application.LoadLevelAsync("LuckyWheel");
	}

	private void GoBack()
	{
		if(Input.touchCount != 1)
		return;
		
		DontDestroyOnLoad(GameObject.Find("GlobalData"));
		this.InstansLoadingPreFab();
		Application.LoadLevelAsync("SelectHero");
	}
	
	private void selectLevelGoBack()
	{
		if(Input.touchCount != 1)
		return;
		
		DontDestroyOnLoad(GameObject.Find("GlobalData"));
		this.InstansLoadingPreFab();
		Application.LoadLevelAsync("SelectHero");
	}
	
	private void InstantiateFunctionPanel(string panelName)
	{
		this.SetActiveRotate(false);
		
		// Loads the prefab by name from Resources/FunctionPanel and parents the clone under
		// FunctionPanelParent at z -390 with unit scale. The camera's RotateHero is disabled
		// before this.
		GameObject go = Resources.Load("FunctionPanel/" + panelName) as GameObject;
		GameObject temp = Instantiate(go) as GameObject;
		
		temp.transform.parent = GameObject.Find("FunctionPanelParent").transform;
		temp.transform.localPosition = new Vector3(0, 0, -390);
		temp.transform.localScale = new Vector3(1, 1, 1);
	}
	
	private void SelectHeroGoBack()
	{
		if(Input.touchCount != 1)
			return;
		
		DontDestroyOnLoad(GameObject.Find("GlobalData"));
		this.InstansLoadingPreFab();
		Application.LoadLevelAsync("MainMenu");
	}
	
	private void ShopClick()
	{
		if(Input.touchCount != 1)
		return;
		
		GlobalPlayerInfo.Instance.lastLevelName = "SelectHero";
		// nextLevelName keeps the current scene's name, and the Player model is kept alive so it
		// still exists in the Shop scene.
		GlobalPlayerInfo.Instance.nextLevelName = Application.loadedLevelName;
		GameObject plane = GameObject.FindGameObjectWithTag("Player");
		
		this.InstansLoadingPreFab();
		
		DontDestroyOnLoad(plane);
		Resources.UnloadUnusedAssets();
		Application.LoadLevelAsync("Shop");
	}
	
	private void selectLevelShopClick()
	{		
		GlobalPlayerInfo.Instance.lastLevelName = "SelectLevel";
		GlobalPlayerInfo.Instance.nextLevelName = Application.loadedLevelName;
		GameObject plane = GameObject.FindGameObjectWithTag("Player");
		
		this.InstansLoadingPreFab();
		
		DontDestroyOnLoad(plane);
		Resources.UnloadUnusedAssets();
		Application.LoadLevelAsync("Shop");
	}
	
	//解锁
	private void UnLockClick()
	{
		if(Input.touchCount != 1)
			return;
		
		this.SetActiveRotate(false);
		
		int index = PlayerStoreData.Instance.selectedCharID;
		
		// selectedCharID is 1-based, while UnLockWho is given the zero-based index.
		GameObject.Find("WarnPanel").GetComponent<WarnPanleCenter>().UnLockWho(index - 1);
	}
	
	private void StartClick()
	{
		if(Input.touchCount != 1)
			return;
		
		this.InstansLoadingPreFab();
		
		//公用角色选择时使用的人
		DontDestroyOnLoad(GameObject.FindGameObjectWithTag("Player"));
		
		GlobalPlayerInfo.Instance.lastLevelName = "SelectHero";
		
		// The game mode picks the next scene. Campaign goes to SelectLevel, endless goes to
		// LoadingPage with the endless level and map ids, and LAN or inter games load Lobby
		// without the async call.
		if(GlobalPlayerInfo.Instance.currentGameMode== GameMode.CampaignMap)
		{
			GlobalPlayerInfo.Instance.nextLevelName = Application.loadedLevelName;
			Application.LoadLevelAsync("SelectLevel");
		}
		else if(GlobalPlayerInfo.Instance.currentGameMode == GameMode.EndlessChallenge)
		{
			GlobalPlayerInfo.Instance.nextLevelName = CsConst.EndlessModeLevel;
			GlobalPlayerInfo.Instance.currentMapID = CsConst.EndlessModeMapiD;
			
			// On the first endless start of a day, the daily endless count is reset to 0 before
			// loading.
			if(CommonFunction.CheckFirstTimeToday())
			{
				PlayerStoreData.Instance.EndlessTimesToday = 0;
			}
			
			Application.LoadLevelAsync("LoadingPage");
		}
		else if(GlobalPlayerInfo.Instance.currentGameMode == GameMode.LANGame || GlobalPlayerInfo.Instance.currentGameMode == GameMode.InterGame)
		{
			Application.LoadLevel("Lobby");
		}
	}
	
	//购买DFI
	public void BuyDFIClick()
	{
		if(Input.touchCount != 1)
			return;
		
		// Hides the warning panel and stops rotation before the ConversionPanel opens.
		this.HideFirstWindow();
		this.SetActiveRotate(false);
		this.ResourcesTokenPreFab(false);
	}
	
	private void BuyLevelExpClick()
	{
		if(Input.touchCount != 1)
		return;
	}
	
	//购买金子
	public void BuyMoneyClick()
	{
		if(Input.touchCount != 1)
			return;
		
		this.HideFirstWindow();
		this.SetActiveRotate(false);
		this.ResourcesTokenPreFab(true);
	}
	
	private void ResourcesTokenPreFab(bool isGold)
	{
		// Any existing ConversionPanel is destroyed at once and the new clone takes that name.
		// Repeated clicks therefore leave a single panel that the next call can find.
		GameObject temp = GameObject.Find("ConversionPanel");
		if(temp != null)
		{
			DestroyImmediate(temp);
		}
		
		GameObject t =  (Instantiate(Resources.Load("FunctionPanel/ConversionPanel") as GameObject)) as GameObject;
		t.name = "ConversionPanel";
		t.transform.parent = GameObject.Find("FunctionPanelParent").transform;
		t.transform.localPosition = new Vector3(0, 0, -400);
		t.transform.localScale = new Vector3(1, 1, 1);
	}
	
	private void SureBtnClick(GameObject obj)
	{
		if(Input.touchCount != 1)
			return;
		
		GameObject _temp = GameObject.Find("WarnPanel");
		
		// After GetHeroModelByPay is asked for the selected hero, the panel is moved to y 1500 and
		// its collider and UIPanel are disabled.
		_temp.transform.localPosition = new Vector3(0, 1500, -400);
		_temp.GetComponent<WarnPanleCenter>().GetHeroModelByPay(PlayerStoreData.Instance.selectedCharID);

		_temp.GetComponent<BoxCollider>().enabled = false;
		_temp.GetComponent<UIPanel>().enabled = false;
	}
	
	private void CloseBtnClick()
	{
		if(Input.touchCount != 1)
			return;
		
		GameObject.Find("WarnPanel").GetComponent<BoxCollider>().enabled = false;
		GameObject.Find("WarnPanel").GetComponent<UIPanel>().enabled = false;
		
		this.SetActiveRotate(true);
	}
	
	private void NoGoldToPay()
	{
		// Runs BuyMoneyClick, then CloseBtnClick. The close step re-enables RotateHero, so
		// rotation ends enabled even though BuyMoneyClick turned it off.
		this.BuyMoneyClick();
		this.CloseBtnClick();
	}
	
	private void NoDFIToPay()
	{
		this.BuyDFIClick();
		this.CloseBtnClick();
	}
	
	//底部的返回按钮和两个购买按钮的Function
	private void WheelGoBack()
	{
		if(Input.touchCount != 1)
		return;
		
		Resources.UnloadUnusedAssets();
		
		this.InstansLoadingPreFab();
		DontDestroyOnLoad(GameObject.Find("GlobalData"));
		
		// Returns to whichever scene set lastLevelName before opening the wheel, SelectHero or
		// SelectLevel.
		Application.LoadLevelAsync(GlobalPlayerInfo.Instance.lastLevelName);
	}
	
	private void WheelBuyDFIClick()
	{
		if(Input.touchCount != 1)
		return;
		
		ResourcesTokenPreFab(false);
	}
	
	private void WheelBuyGoldClick()
	{
		if(Input.touchCount != 1)
		return;
		
		ResourcesTokenPreFab(true);
	}
	
	private void NoLineWarnBoard()
	{
		GameObject.Find("tishi").GetComponent<TishiPanelCenter>().ClickSure();
	}
	
	private void InstansWarnBoard()
	{
		// A previous tishi panel is destroyed, and the new clone reuses that name, which
		// NoLineWarnBoard looks up.
		GameObject wantDes = GameObject.Find("tishi");
		if(wantDes != null)
		{
			Destroy(wantDes);
		}
		
		GameObject go = Resources.Load("FunctionPanel/TishiPanel") as GameObject;
		GameObject temp = Instantiate(go) as GameObject;
		temp.name = "tishi";
		temp.transform.parent = GameObject.Find("FunctionPanelParent").transform;
		temp.transform.localPosition = new Vector3(0, 0, -1400);
		temp.transform.localScale = new Vector3(1, 1, 1);
	}
	
	//实例化loadingPanel，实例化完之后就载入下一个场景
	private void InstansLoadingPreFab()
	{
		// The clone sits at z -1400 under FunctionPanelParent with its UIPanel and
		// LoadingAnimation enabled. The overlay is therefore active before each caller starts its
		// scene load.
		GameObject temp = Instantiate(load) as GameObject;
		temp.transform.parent = GameObject.Find("FunctionPanelParent").transform;
		temp.transform.localPosition = new Vector3(0, 0, -1400);
		temp.GetComponent<UIPanel>().enabled = true;
		(temp.GetComponent<LoadingAnimation>() as MonoBehaviour).enabled = true;
		
		temp.transform.localScale = new Vector3(1, 1, 1);
	}
	
	private void SetActiveRotate(bool isEnable = false)
	{
		// Expects an object named Camera; a missing RotateHero component on it is tolerated.
		RotateHero rotateHero = GameObject.Find("Camera").GetComponent<RotateHero>();
		if(rotateHero != null)
		{
			rotateHero.enabled = isEnable;
		}
	}
	
	private bool CheckTimeForReward()
	{
		// No stored sign time means the player has never signed, so a reward is due.
		if(string.IsNullOrEmpty(PlayerStoreData.Instance.lastSignTime))
		{
			return true;
		}
		
		try
		{
			System.DateTime serverNow = NetTime.NTPTimeClient.GetInternetTime();
			System.DateTime lastSignTime = System.DateTime.Parse(PlayerStoreData.Instance.lastSignTime);
			
			//如果不是同一天
			if(Mathf.Abs(lastSignTime.DayOfYear - serverNow.DayOfYear) >= 1)
			{
				int serverHour = lastSignTime.Hour;
				
				System.DateTime serverAddThreeHour = serverNow.AddHours(3);
				
				if(serverHour >= serverAddThreeHour.Hour) 
				{
					return true;
				}
			}
		}
		catch(System.Exception)
		{
			// A failed time fetch or an unparsable stored time counts as no reward.
			return false;
		}
		
		return false;
	}
	
	#region NotEnough
	private void NotEnoughSureClick(GameObject btn)
	{
		this.BuyDFIClick();
		
		this.SetActiveRotate(false);
		
		// The button sits two levels below the dialog root, so its grandparent is the object
		// removed.
		Object.Destroy(btn.transform.parent.parent.gameObject);
	}
	
	private void NotEnoughCloseClick(GameObject btn)
	{
		Object.Destroy(btn.transform.parent.parent.gameObject);
	}
	#endregion NotEnough
	
	private void HideFirstWindow()
	{
		// Only hides WarnPanel by disabling its UIPanel and collider. The object stays, so later
		// Find calls by that name still reach it.
		GameObject wantDes = GameObject.Find("WarnPanel");
		if(wantDes != null)
		{
			wantDes.GetComponent<UIPanel>().enabled = false;
			wantDes.GetComponent<BoxCollider>().enabled = false;
		}
	}
	
	private void SelectLevelGoBack()
	{
		if(Input.touchCount != 1)
		return;
		
		DontDestroyOnLoad(GameObject.Find("GlobalData"));
		this.InstansLoadingPreFab();
		Application.LoadLevelAsync("SelectHero");
	}
}
