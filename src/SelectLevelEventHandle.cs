/*
 * Receives the button events of the level-select popups: gift offer, weapon and item promotion,
 * task failure, new skill, hero unlock, endless-mode unlock and not-enough-currency dialogs. Each
 * popup's data object is stored in a private field by a Set method before its buttons can act on
 * it. The parameterless handlers are reached by name through NGUI UIButtonMessage, so renaming
 * them breaks the buttons. Handlers that go to the shop spawn the Loading panel, write the shop
 * target into GlobalPlayerInfo and load the scene asynchronously. LevelTaskStartClick decides
 * which promotion, if any, appears before a level starts.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

public class SelectLevelEventHandle : MonoBehaviour
{
	public Texture TuGold;
	public Texture TuDiamond;
	
	GameObject OnLoad;
	
	public GameObject LoadingShow;
	//显示礼包面板时绑定给礼包面板的信息。
	private CheapSongData songNeedData;
	//显示关卡任务节点事件传递消息
	private LevelTaskMission1Data levelTaskData;
	private LevelTaskMission2Data levelTaskData2;
	//显示关卡面具事件传递消息
	private LevelTaskPanelData levelTaskPanel;
	//显示新技能事件传递消息
	private NewSkillTip NewSkillId;
	//显示解锁人物事件传递消息
	private int charId;
	//传递货币类型
	private int TokenType;
	
	void Start()
	{
		// Loads the prefab once; InstansOnLoad depends on Start having run before any click.
		OnLoad = Resources.Load ("FunctionPanel/Loading") as GameObject;
	}
	
	void InstansOnLoad()
	{
		GameObject obj1 = (GameObject)Instantiate(OnLoad);
		obj1.name = "Loading";
		// Setting parent keeps the world transform, so local position and scale are reset after
		// reparenting to place the panel at z -1400 with unit scale.
		obj1.transform.parent = GameObject.Find("FunctionPanelParent").transform;		
		obj1.transform.localPosition = new Vector3(0f,0f,-1400f);
		obj1.GetComponent<UIPanel>().enabled = true;
		obj1.GetComponent<LoadingAnimation>().enabled = true;
		obj1.transform.localScale = new Vector3 (1f, 1f, 1f);
	}	
	
	//当体力不够时调用
	public void WarnTokenNotEnough()
	{
	}
	
	//给事件绑定所需要的数据
	public void SetSyncCheapSong (CheapSongData cheapSong)
	{
		songNeedData = cheapSong;
	}
	
	void CheapSongClick ()
	{
		// Like most handlers here, this acts only when exactly one touch is active; any other
		// count ignores the event.
		if (Input.touchCount != 1)
		{
			return;
		}
		// The panel closes only when the purchase call reports success; a false result leaves it
		// open.
		if (songNeedData.GetGiftAndAsnc())
		{
			songNeedData.CloseWindow();
		}
	}
	
	void CheapSongClose ()
	{
		if (Input.touchCount != 1)
		{
			return;
		}
		songNeedData.CloseWindow();
	}
	
	//给事件绑定所需的数据
	public void SetlevelTaskData (LevelTaskMission1Data mission1Data)
	{
		levelTaskData = mission1Data;
	}
	
	void LevelTaskClickOK ()
	{
		if (Input.touchCount != 1)
		{
			return;
		}
		
		Application.LoadLevelAsync("LoadingPage");
	}
	
	void LevelTaskBuyItem ()
	{
		if (Input.touchCount != 1)
		{
			return;
		}
		
		InstansOnLoad();
		// These GlobalPlayerInfo values carry the recommended category and item into the Shop
		// scene, and lastLevelName records the scene being left.
		GlobalPlayerInfo.Instance.shopSceneInfo.defaultCategory = levelTaskData.ShopCategory;
		Debug.Log (" levelTaskData.ShopCategory" + levelTaskData.ShopCategory.ToString());
		GlobalPlayerInfo.Instance.shopSceneInfo.defaultItemID = levelTaskData.TuijianID;
		GlobalPlayerInfo.Instance.lastLevelName = "SelectLevel";
		Application.LoadLevelAsync ("Shop");		
	}
	
	void LevelTask1Close()
	{
		if (Input.touchCount != 1)
		{
			return;
		}
		levelTaskData.CloseWindow ();
		
	}
	
	
	public void SetlevelTaskData (LevelTaskMission2Data mission2Data)
	{
		levelTaskData2 = mission2Data;
	}
	
	/// <summary>
	/// Runs without a touch-count check; besides the btn_StartGame2 button wired in
	/// ItemtaskMission, LevelTaskStartClick calls it directly.
	/// </summary>
	void LevelTask2ClickOK ()
	{
		InstansOnLoad();
		Application.LoadLevelAsync("LoadingPage");
	}
	
	void LevelTask2Close()
	{
		if (Input.touchCount != 1)
		{
			return;
		}
		
		levelTaskData2.CloseWindow ();
	}
	
	void LevelTaskBuyItem2()
	{
		if (Input.touchCount != 1)
		{
			return;
		}
		
		InstansOnLoad();
		GlobalPlayerInfo.Instance.shopSceneInfo.defaultCategory = levelTaskData2.ShopCategory;
		GlobalPlayerInfo.Instance.shopSceneInfo.defaultItemID = levelTaskData2.TuijianID;
		GlobalPlayerInfo.Instance.lastLevelName = "SelectLevel";
		Application.LoadLevelAsync ("Shop");		
	}
	
	
	//以下是关卡任务失败面板的事件
	public void SetLevelTaskPanelData (LevelTaskPanelData data)
	{
		levelTaskPanel = data;
	}
	
	void ChangeWUQIClick ()
	{
		if (Input.touchCount != 1)
		{
			return;
		}
		InstansOnLoad();
		// Only this shop exit sets GlobalPlayerInfo.ReBackNeedRestorePanel; the recommended weapon
		// comes from the bound failure panel data.
		GlobalPlayerInfo.ReBackNeedRestorePanel = true;
		GlobalPlayerInfo.Instance.shopSceneInfo.defaultCategory = levelTaskPanel.TuijianCategory;
		GlobalPlayerInfo.Instance.shopSceneInfo.defaultItemID = levelTaskPanel.TuiJianID;
		GlobalPlayerInfo.Instance.lastLevelName = "SelectLevel";
		Application.LoadLevelAsync("Shop");
	}
	
	void LevelTaskStartClick ()
	{
		// Returning from the shop skips the promotion and starts loading at once.
		if (GlobalPlayerInfo.Instance.lastLevelName == "Shop")
		{
			LevelTask2ClickOK();
			return;
		}
		// A promotion appears only when map 204 is accessible and the count of scenes since the
		// last promotion is even. With a count of 3, 3 % 2 is 1 and the level loads straight away;
		// with 4 a panel is shown.
		if (PlayerStoreData.Instance.IsMapAccessable (204) && GlobalPlayerInfo.Instance.playedSceneCountSinceLastPromote % 2 == 0)
		{
			 GameObject.Find ("LevelTaskPanel").transform.localPosition = new Vector3 (0,1200,-200);
			 // A weapon promotion takes priority; a random on-sale item is offered only when no
			 // weapon qualifies.
			 WeaponData weaponData = ShowMissionWeapon();
			
			//情景一：有推销武器
			 if (weaponData != null) 
			 {
			 GameObject.Find ("StringOnTask").GetComponent<TaskStringAll>().ShowLevelTaskMission1(WeapontaskMission (weaponData));
			 }
			//情景二：没有推销武器
			 else 
			 {
				//显示推销道具，并同时获取道具数据
			 ItemData tuijianItemData = ShowMissionItems ();
			 GameObject.Find ("StringOnTask").GetComponent<TaskStringAll>().ShowLevelTaskMission2(ItemtaskMission (tuijianItemData));
			 }
			}
		 //情景三：不弹出任务面板
		else
		{
		 Application.LoadLevelAsync ("LoadingPage");
		}
	}
	
	
	//推销武器的类型
	LevelTaskMission1Data WeapontaskMission (WeaponData weaponData)
	{

		// The constructor registers mission1 with this handler before the initializer sets its
		// fields, so LevelTaskBuyItem later reads the same filled object. For a weapon with
		// power[0] 35 and payType 0 the panel shows "+35" with the gold icon; any other payType
		// shows the diamond icon.
		LevelTaskMission1Data mission1 = new LevelTaskMission1Data
		{
			//任务完成收集改为获取武器ID
			TuijianID = weaponData.id,
			ShopCategory = ShopCategory.Weapon,
			ShaShangValue1 = "+" + weaponData.power[0].ToString(),
			TokenCount1 = weaponData.Price.ToString(),
			ItemDseName = weaponData.WeaponName,
			ItemDes1 = weaponData.WeaponDescribe,
			PanelSelf = GameObject.Find("LevelTaskMission1"),
			TuiGuangItemPic1 = Resources.Load("Shop/bg_" + weaponData.modelName) as Texture,
			TokenPic1 = weaponData.payType == 0 ? TuGold : TuDiamond,
			BigTitle1 = StaticGameScripts.GetSceneScript("Global").GetScript("TryThis"),
		};
		
		return mission1;
	}
	
	//推销道具的类型
	LevelTaskMission2Data ItemtaskMission (ItemData SaleItem)
	{
		LevelTaskMission2Data mission2 = new LevelTaskMission2Data();
		string BigTitle2 = StaticGameScripts.GetSceneScript("Global").GetScript("TryThis");
		//任务完成收集改为获取道具ID
		mission2.TuijianID = SaleItem.ItemID;
		mission2.ShopCategory = ShopCategory.Package;
		// Name and description are looked up in the ItemDescribe table by keys built from the item
		// ID, e.g. ItemID 7 gives Name7 and Des7.
		mission2.FailItemName = StaticGameScripts.GetSceneScript("ItemDescribe").GetScript("Name"+ SaleItem.ItemID);
		mission2.TokenCount2 = SaleItem.Price.ToString();
		mission2.ItemDes = StaticGameScripts.GetSceneScript("ItemDescribe").GetScript("Des" + SaleItem.ItemID);
		mission2.TuiGuangItemPic2 = Resources.Load("Item/bg_" + SaleItem.ItemID) as Texture;
		mission2.TokenPic2 = SaleItem.BuyType == 0 ? TuGold : TuDiamond;
		mission2.PanelSelf = GameObject.Find("LevelTaskMission2");
		GameObject.Find("btn_StartGame2").GetComponent<UIButtonMessage>().functionName = "LevelTask2ClickOK" ;
		mission2.BtnSureStr2 = StaticGameScripts.GetSceneScript("Task").GetScript("Start");
		mission2.BigTitle2 = BigTitle2;
		SetlevelTaskData(mission2);
		return mission2;
	}	
	

 	void LevelTaskClose ()
	{
		if (Input.touchCount != 1)
		{
			return;
		}
		levelTaskPanel.CloseWindow ();
	}
	
	//解锁新关卡的面具的关闭事件
	void CloseUnLockWarn()
	{ 
		GameObject.Find("OpenScenePanel").transform.localPosition = new Vector3 (0,1200,-185);
	}
	
	//显示新技能事件消息绑定
	public void SetEventNeedData (NewSkillTip skillTip)
	{
		NewSkillId = skillTip;
		Debug.Log ("skillTip.SkillType" + skillTip.SkillType);
		Debug.Log ("skillTip.SkillId" + skillTip.SkillId);
	}
	
	void NewSkillClick ()
	{
		if (Input.touchCount != 1)
		{
			return;
		}
		InstansOnLoad();
		GlobalPlayerInfo.Instance.shopSceneInfo.defaultCategory = NewSkillId.SkillType;
		GlobalPlayerInfo.Instance.shopSceneInfo.defaultItemID = NewSkillId.SkillId;
		GlobalPlayerInfo.Instance.lastLevelName = "SelectLevel";
		Application.LoadLevelAsync ("Shop");
	}
	
	//显示解锁人物事件消息绑定
	public void SetSelectHeroId(int id)
	{
		charId = id;
	}
	
	void LookClick()
	{
		if (Input.touchCount != 1)
		{
			return;
		}
		InstansOnLoad();
		PlayerStoreData.Instance.selectedCharID = charId;
		Application.LoadLevelAsync ("SelectHero");
	}
	
	void WaitMin ()
	{
		if (Input.touchCount != 1)
		{
			return;
		}
		 GameObject.Find("StringOnTask").GetComponent<TaskStringAll>().CloseUnLockWindow();
	}
	
	//绑定解锁终极模式到OK按钮
	void UnlockEndlessMode()
	{
		if (Input.touchCount != 1)
		{
			return;
		}
		
		InstansOnLoad();
		Application.LoadLevelAsync("MainMenu");		
	}
	
	//显示金币钻石不足传递货币类型信息
	public void SetTokenType(int type)
	{
		TokenType = type;
	}
	
	/// <summary>
	/// GlodNotEnoughLevel and DiamondNotEnoughLevel are wired to the sure button by
	/// TaskStringAll.ShowDiamondNotEnough. Both close the dialog before opening the matching
	/// purchase flow on AllClickEvent.
	/// </summary>
	void GlodNotEnoughLevel()
	{
		if (Input.touchCount != 1)
		{
			return; 
		}
		GameObject.Find("StringOnTask").GetComponent<TaskStringAll>().CloseUnLockWindow();
		GameObject.Find("AllClickEvent").GetComponent<EventHandleFunction>().BuyMoneyClick();
	}
	
	
	void DiamondNotEnoughLevel()
	{
		if (Input.touchCount != 1)
		{
			return; 
		}
		GameObject.Find("StringOnTask").GetComponent<TaskStringAll>().CloseUnLockWindow();
		GameObject.Find("AllClickEvent").GetComponent<EventHandleFunction>().BuyDFIClick();
	}	
	
	void CloseNotEnough()
	{
		if (Input.touchCount != 1)
		{
			return; 
		}
		GameObject.Find("StringOnTask").GetComponent<TaskStringAll>().CloseUnLockWindow();
		Debug.Log ("开始显示礼包面板");
		// OpenUnLockWindow deactivated the CheapSong object, so the bound gift panel is
		// reactivated here and the countdown resumes. This requires SetSyncCheapSong to have bound
		// a panel.
		songNeedData.PanelSelf.SetActive(true);
		GameObject.Find("StringOnTask").GetComponent<TaskStringAll>().isPause = false;
	}
	
	//礼包界面已经关闭
	public void HasBuyOrClosePanel()
	{
		if (songNeedData != null)
		{
		songNeedData.PanelSelf.SetActive (true);		
		GameObject.Find("StringOnTask").GetComponent<TaskStringAll>().isPause = false;
		}
	}
	
	//开启任务背景
	void MissShowBack1()
	{
		GameObject.Find("BigBack").GetComponent<UITexture>().enabled = true;
	}
	
	//开启任务背景
	void MissShowBack2()
	{
		GameObject.Find("BigBack2").GetComponent<UITexture>().enabled = true;
	}
	
	//显示任务武器界面
	WeaponData ShowMissionWeapon()
	{
		WeaponData tuijianWeapons = null;
		GlobalPlayerInfo globalPlayer = GameObject.Find("GlobalData").GetComponent<GlobalPlayerInfo>();		
		List<WeaponData> weaponBuyList = StaticGameData.GetCharacterWeaponData(globalPlayer.SelectedCharID);				
		
		//根据武器等级循环找到没有购买的，售价最低的枪出来
		foreach(WeaponData weaponData in weaponBuyList) 
		{
			// Candidates are checked in list order, and the first one passing every filter is
			// returned, or null if none does. A weapon is skipped when it is not on sale, already
			// owned, no stronger than the current gun at its grade, or more than 5 levels above
			// the player.
			if (weaponData.onSale == 0)
			{
			continue;
			}
			
			//情景一：推销武器没被购买的（最便宜）
			if (PlayerStoreData.Instance.HasGun(weaponData.id))
			{
			continue;
			}
			
			//情景二：推销武器已拥有更高的武器
			CharacterArmData currGunData = PlayerStoreData.Instance.GetGun (PlayerStoreData.Instance.SelectedChar.outfit.currentGunID);
			// The candidate must be strictly stronger: if the equipped gun's power at its grade is
			// 40, a candidate with power[0] 40 is skipped and one with 41 is kept.
			if (weaponData.power[0] <= StaticGameData.GetWeaponData(currGunData.id).power[currGunData.grade])
			{
				continue;
			}
			
			//情景三：推销武器等级大于现在的等级5级
			if (weaponData.LevelLock - PlayerStoreData.Instance.Level > 5)
			{
				continue;
			}
			tuijianWeapons = weaponData;
			break;
		}
		return tuijianWeapons;
	}
		
	//显示任务道具界面
	ItemData ShowMissionItems()
	{
		ItemData tuijianItem = new ItemData();		
		List<ItemData> allForSaleItems = new List<ItemData>();
		
		//随机推销一个在售的道具
		foreach(ItemData currItem in StaticGameData.ItemList) 
		{
			if (currItem.onSale == 1)
			{
			allForSaleItems.Add(currItem);
			}
		}
		
		Debug.Log ("forSaleItems.Count=" + allForSaleItems.Count);
		// Random.Range with int arguments excludes the upper bound, so each on-sale item is
		// equally likely. At least one item must have onSale 1, since an empty list makes index 0
		// out of range.
		tuijianItem = allForSaleItems[ UnityEngine.Random.Range(0,allForSaleItems.Count)];
		return tuijianItem;

	}
}
