/*
 * Drives one row of the recharge list: SettingItemInfo fills the row's icons, price and selection
 * from a ConversionItemInfo and attaches a click handler for its kind. Diamond rows hand the
 * purchase to ConversionManager.AttemptBuyDiamond on ConversionPanel; gold rows build a
 * NotEnoughtInfo and have the ConversionManager five parents up show a confirmation or not-enough
 * prompt. A row with a pending recharge prize can instead open the FirstChongZhiPanel reward panel
 * preselected to its tier.
 */
using UnityEngine;

/// <summary>
/// 充值栏单条活动栏
/// </summary>
public class ConversionItemScript : MonoBehaviour {
	
	//出售的道具休息（钻石）
	public UITexture     SellToken;
	//礼包购买按钮
	public UITexture	 Pack;
	//充值的道具类型
	[HideInInspector]
	public ConversionItemType     SellType;
	//购买钻石时显示的图片
	public UITexture     TokenIcon;
	//购买道具时显示的图片（金币或钻石）
	public UITexture     PayTokenIcon;
	//道具的数量
	public UILabel       TokenIconCount;
	//特殊信息
	public UILabel       SpecialInfo;
	//购买道具所需要花费的钻石的数量
	public UILabel       PriceTag;
	//是否包含了礼包
	[HideInInspector]
	public bool          HasGiftPack;
	//自身的礼包信息
	public ConversionItemInfo ConversionSelf;
	//选中情况
	public UITexture     Selection;
	
	
	
	/// <summary>
	/// 设置单挑信息的显示
	/// </summary>
	public void SettingItemInfo(ConversionItemInfo conversionItem)
	{
		ConversionSelf = conversionItem;
		string payTokenCount = string.Empty;
		switch (conversionItem.ItemType)
		{
		case ConversionItemType.BUY_DIAMOND:
			PayTokenIcon.enabled = false;
			// The price gets ¥ for Chinese and "$ " for English; for any other language the price
			// label stays empty.
			if (GlobalPlayerInfo.Instance.Language == ScriptLanguage.Chinese)
                payTokenCount = "¥" + conversionItem.PayTokenCount;
            else if (GlobalPlayerInfo.Instance.Language == ScriptLanguage.English)
                payTokenCount = "$ " + conversionItem.PayTokenCount;
			//判断是不是存在礼包共购买
			//解决下架后礼包显示的问题
			if (!PlayerStoreData.Instance.PrizeHaveOrNo[conversionItem.ArrayId]
			    && !PlayerStoreData.Instance.AddUpGetPrizeStates[conversionItem.ArrayId])
			{
				Pack.enabled = true;				
			}
			UIEventListener.Get(gameObject).onClick = BuyDiamond;			
			break;		
		case ConversionItemType.BUY_GOLD:
			
			// Gold rows are paid in diamonds, so the pay-token icon is shown and the price is the
			// plain diamond count.
			PayTokenIcon.enabled = true;
			payTokenCount = conversionItem.PayTokenCount;
			
			UIEventListener.Get(gameObject).onClick = SelfClickWithNormal;
			break;
		}
		// SpecialInfo is always hidden, and the row's textures and count come straight from the
		// item info.
		Selection.enabled = conversionItem.SelectState;
		PriceTag.text         = payTokenCount;
		SellToken.mainTexture = conversionItem.MainTokenIcon;
		TokenIcon.mainTexture = conversionItem.SellTokenIcon;
		TokenIconCount.text   = conversionItem.SellTokenCount;
		SpecialInfo.enabled   = false;
	}
	
	void CheckHasPack()
	{
		//购买服务器上面是否存在对应的领取没有
		if (PlayerStoreData.Instance.PrizeHaveOrNo[ConversionSelf.ArrayId])
		{
			// A pending prize for this tier routes clicks to the reward panel instead of the
			// normal purchase flow.
			UIEventListener.Get(gameObject).onClick = SelfClickWithHasPrize;
		}
		else
		{
			UIEventListener.Get(gameObject).onClick = SelfClickWithNormal;
		}		
	}
	/// <summary>
	/// 购买钻石
	/// </summary>
	/// <param name="button"></param>
	void BuyDiamond(GameObject button)
	{
		GameObject.Find("ConversionPanel").GetComponent<ConversionManager>().AttemptBuyDiamond(ConversionSelf.ArrayId);
	}
	/// <summary>
	/// 自身点击触发的事件
	/// </summary>
	/// <param name="button"></param>
	void SelfClickWithNormal(GameObject button)
	{
		//根据购买的情况判断
		switch (ConversionSelf.ItemType)
		{
		case ConversionItemType.BUY_DIAMOND:
			DiamondClickEvent(button);
			break;
		case ConversionItemType.BUY_GOLD:
			GoldClickEvent(button);
			break;
		}
	}
	/// <summary>
	/// 自己的礼包体现已经领取了触发的事件
	/// </summary>
	/// <param name="button"></param>
	void SelfClickWithHasPrize(GameObject button)
	{
		//存在礼包
		PlayerStoreData.Instance.LocateItem = ConversionSelf.ArrayId;
		// LocateItem makes the new reward panel preselect this tier through
		// AddUpChongZhi.InitPanelItemByReId; the destroyed object is five parents above this row,
		// and the reward panel is placed at z -420.
		Destroy(gameObject.transform.parent.parent.parent.parent.parent.gameObject);
		GameObject tran = Resources.Load ("FunctionPanel/FirstChongZhiPanel") as GameObject;
		GameObject panel = Instantiate(tran) as GameObject;
		panel.transform.parent = GameObject.Find ("FunctionPanelParent").transform;
		panel.transform.localPosition = new Vector3(0,0,-420);
		panel.transform.localScale = new Vector3(1,1,1);
	}
	
	void DiamondClickEvent(GameObject button)
	{
		// The ConversionManager must sit five parents above the clicked button; a diamond row
		// always asks for confirmation.
		GameObject _parentObj   = button.transform.parent.parent.parent.parent.parent.gameObject;
		NotEnoughtInfo _waeInfo = new NotEnoughtInfo();
		_waeInfo.ArrayId        = ConversionSelf.ArrayId;
		_waeInfo.CurrValue      = int.Parse(ConversionSelf.SellTokenCount);
		_waeInfo.TokenIcon      = ConversionSelf.SellTokenIcon;
		_waeInfo.WarnType       = WarnType.BuyConfirmation;
		_waeInfo.ConversionType = ConversionItemType.BUY_DIAMOND;
		_parentObj.GetComponent<ConversionManager>().ShowDiamondNotEnought(_waeInfo);
	}
	
	void GoldClickEvent(GameObject button)
	{
		GameObject _parentObj   = button.transform.parent.parent.parent.parent.parent.gameObject;
		NotEnoughtInfo _waeInfo = new NotEnoughtInfo();
		_waeInfo.ArrayId        = ConversionSelf.ArrayId;
		_waeInfo.CurrValue      = int.Parse(ConversionSelf.SellTokenCount);
		_waeInfo.TokenIcon      = ConversionSelf.SellTokenIcon;
		int payCost             = int.Parse(ConversionSelf.PayTokenCount);
		_waeInfo.ConversionType = ConversionItemType.BUY_GOLD;
		// The diamond balance picks the prompt: 50 diamonds against a cost of 30 gives
		// BuyConfirmation, against 60 gives NotEnought. SellTokenCount and PayTokenCount must
		// parse as integers.
		if (PlayerStoreData.Instance.Diamond - payCost >= 0)
		{
			_waeInfo.WarnType       = WarnType.BuyConfirmation;
		}
		else
		{
			_waeInfo.WarnType       = WarnType.NotEnought;
		}
		_parentObj.GetComponent<ConversionManager>().ShowDiamondNotEnought(_waeInfo);
	}
	
}
