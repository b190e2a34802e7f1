/*
 * Draws one purchasable tile in a touch slide panel and handles its click. The tile shows how much
 * gold or how many diamonds it grants; the gained amount comes from the CsConst table at
 * commodityIndex. Diamond purchases are handed to the owning MoneyPurchasePanel. Gold purchases
 * are paid in diamonds right here, and the result is reported back to the panel through
 * SendMessage.
 */
using UnityEngine;

//游戏金币和钻石购买界面滑动结点
public class MoneyPurchaseShowcaseView : ITouchSlidePanelView
{
	public MoneyPurchasePanel commonData;
	public Texture2D texView;
	public float gainedMoney, paidMoney;
	bool buyDiamond;
	int commodityIndex;
	
	/// <summary>
	/// The gained amount comes from the diamond table or the gold table, depending on buyDiamond,
	/// at the same index.
	/// </summary>
	public MoneyPurchaseShowcaseView(MoneyPurchasePanel panel, Texture2D texView, float paid, int commodityIndex, bool buyDiamond){
        
        this.commonData = panel;
        this.texView = texView;
        this.paidMoney = paid;
		if(buyDiamond){
			this.gainedMoney = CsConst.CommodityDiamondNum[commodityIndex];
		}else{
			this.gainedMoney = CsConst.CommodityGoldNum[commodityIndex];
		}
        this.buyDiamond = buyDiamond;
        this.commodityIndex = commodityIndex;
    }
	
	public float Width{
        get{
            return CsGUI.CX(165);
        }
    }
    
    public float Height{
        get {
            return CsGUI.CY(280);
        }
    }
    
    /// <summary>
    /// startX arrives in screen pixels and is divided by XRate because CRect applies the scaling
    /// again. The picture is drawn at 70% size, centred at 88 units in from the tile's left edge
    /// and 150 units down. For example, a 200x100 texture gets the rect startX+18, 115, 140, 70.
    /// </summary>
    public void OnDrawView(float startX, float startY, bool buttonActive = true) {	
		//商品图片
		float startXUnScaled = startX / CsGUI.XRate;
		
		Rect rect = CsGUI.CRect(startXUnScaled + 88 - texView.width * 0.35f, 150 - texView.height * 0.35f,
			texView.width * 0.7f, texView.height * 0.7f, UIRelative.AllRelative);
		GUI.DrawTexture(rect, texView);
		
		//底色按钮
		if(GUI.Button(CsGUI.CRect(startXUnScaled, 0, 175, 298, UIRelative.AllRelative), string.Empty, commonData.purchaseButtonStyle)){
			
			// Clicks are ignored while buttonActive is false.
			if(buttonActive){
				if(buyDiamond){
					commonData.OnAttemptBuyDiamond(commodityIndex);
				}else{
					// Amounts are cast to int. With 50 diamonds and a price of 30, the player
					// keeps 20 diamonds and gains the tile's gold.
					if(PlayerStoreData.Instance.Diamond >= (int) paidMoney){
						PlayerStoreData.Instance.Diamond -= (int) paidMoney;
						PlayerStoreData.Instance.Gold += (int) gainedMoney;

						commonData.SendMessage("OnMoneyChange", SendMessageOptions.DontRequireReceiver);

					}else{
						commonData.SendMessage("OnNotEnoughDiamond", SendMessageOptions.DontRequireReceiver);
					}
				}
			}
			
		}
		// N0 formatting adds group separators, so 12000 shows as "12,000" in the current culture.
		if(buyDiamond){
			GUI.DrawTexture(CsGUI.CRect(startXUnScaled + 20, 15, 50, 55, UIRelative.AllRelative), commonData.texDiamondIcon);	
			GUI.Label(CsGUI.CRect(startXUnScaled + 70, 20, 70, 45, UIRelative.AllRelative), string.Format("{0:N0}", gainedMoney), commonData.gainStyle);
			// The real-money price is formatted as currency using the panel's country format
			// provider.
			GUI.Label(CsGUI.CRect(startXUnScaled + 28, 215, 120, 45, UIRelative.AllRelative), paidMoney.ToString("c", commonData.country), commonData.paidStyle);
						
		}else{
			GUI.DrawTexture(CsGUI.CRect(startXUnScaled + 20, 15, 50, 55, UIRelative.AllRelative), commonData.texGoldIcon);
			GUI.Label(CsGUI.CRect(startXUnScaled + 70, 20, 100, 45, UIRelative.AllRelative), string.Format("{0:N0}", gainedMoney), commonData.gainStyle);
			GUI.DrawTexture(CsGUI.CRect(startXUnScaled + 32, 220, 40, 40, UIRelative.AllRelative), commonData.texDiamondIcon);
			GUI.Label(CsGUI.CRect(startXUnScaled + 40, 215, 125, 45, UIRelative.AllRelative), string.Format("{0:N0}", paidMoney), commonData.paidStyle);			
		}
    }
}
