/*
 * Holds the data for a timed gift-offer panel and the purchase it triggers.
 * TaskStringAll.ShowCheapSongPanel copies the public strings and textures onto its labels, binds
 * the object to SelectLevelEventHandle and runs a 30-second countdown. The handler's buy button
 * then calls GetGiftAndAsnc and closes the panel when that call returns true. The localized
 * captions are fetched from the Global script table on every read.
 */
using UnityEngine;
using System.Collections.Generic;

//文字显示类型信息
public class CheapSongData
{
	private string _windowTitleStr;
	private string _remainingTimeStr;
	private string _inneHaveStr;
	private string _btnBuyStr;		
	private UILabel _timingStr;
	private float countDown;
	/// <summary>
	/// Resolved when the object is constructed, so a GameObject named StringOnTask carrying
	/// TaskStringAll must already exist; otherwise GameObject.Find returns null and construction
	/// throws.
	/// </summary>
	private TaskStringAll taskString = GameObject.Find("StringOnTask").GetComponent<TaskStringAll>();

    public string HaveItemStr { get; set; }

    public string worthStr { get; set; }

    public string ChaepWorthStr { get; set; }

    public string ChaepScaleStr { get; set; }

    public string ChaepItemName { get; set; }

    public Texture ItemBigTu { get; set; }
	
	//显示面具自身的信息
    public GameObject PanelSelf { get; set; }
	
	//显示货币钻石金币的图片
    public Texture TokenPic { get; set; }
	
	//显示礼包类需要的信息
    public CheapSongNeedData SongNeedData { get; set; }
	
	//显示时间倒记时，有些信息，比如原价总价
	public class CheapSongNeedData
	{
		private int giftId;
		private List<ItemData> bigGift;
		private int _pay;
		
		public int GiftId
		{
			get
			{
				return giftId;
			}
			set
			{
				giftId = value;
			}
		}
		
		public List<ItemData> BigGift
		{
			get
			{
				return bigGift;
			}
			set
			{
				bigGift = value;
			}
		}
		public int Pay
		{
			get
			{
				return _pay;
			}
			set
			{
				_pay = value;
			}
		}
	}
	
	//判断按钮是礼包还是武器
	public ItemPackData packData {get;set;}
	
	//判断锁定失败的枪类型
	public ShopCategory shopCategory {get;set;}
	
	//获取武器类型
	public WeaponData weaponData {get;set;}

	//礼包面板上显示的文字
	public string WindowTitleStr 
	{
		get
		{
			_windowTitleStr = StaticGameScripts.GetSceneScript("Global").GetScript("Discount");
			return _windowTitleStr;
		} 
	}
	
	public string RemainingTimeStr 
	{
		get
		{
			_remainingTimeStr = StaticGameScripts.GetSceneScript("Global").GetScript("TimeLeft");
			return _remainingTimeStr;
		} 
	}
	
	public string InneHaveStr 
	{
		get
		{
			_inneHaveStr = StaticGameScripts.GetSceneScript("Global").GetScript("Contains");
			return _inneHaveStr;
		} 
	}
	
	public string BtnBuyStr 
	{
		get
		{
			_btnBuyStr = StaticGameScripts.GetSceneScript("Global").GetScript("Buy");
			return _btnBuyStr;
		}
	}
	
	
	public UILabel TimingStr 
	{
		get
		{
			return taskString.TimingStr;
		}
	}
	
	//打开面板
	public void OpenWindow()
	{
		// Enabling the TweenPosition plays whatever motion that component is set up with;
		// CloseWindow does not tween back but snaps the panel to y 1800.
		PanelSelf.GetComponent<TweenPosition>().enabled = true;
	}
	
	//关闭礼包面板
	public void CloseWindow()
	{
		PanelSelf.transform.localPosition = new Vector3(0,1800,-170);
	}

	public bool GetGiftAndAsnc ()
	{
		// The weapon purchase runs only when the category is Weapon and weaponData is set. A
		// Weapon category with no weaponData falls through to the pack branch. With neither set
		// the result is false, which leaves the panel open in
		// SelectLevelEventHandle.CheapSongClick.
		if (shopCategory == ShopCategory.Weapon && weaponData != null)
		{
			return GameObject.Find("StringOnTask").GetComponent<AllLevelTaskPanelhandler>().BuyWeapon(weaponData);
		}
		else
		{
			if (packData != null)
			{
				return GameObject.Find("StringOnTask").GetComponent<AllLevelTaskPanelhandler>().BuyItemPack(packData);
			}
		}		
		return false;
	}
	
}
