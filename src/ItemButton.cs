/*
 * Drives an item button that shows either a stock count or, when the stock is zero, a currency
 * icon with a price. IsEnable shows a mask and disables the collider to block presses.
 */
using UnityEngine;

public class ItemButton : MonoBehaviour {
	public int itemSkillID;
	public UISprite maskSprite;
	public UISprite iconSprite;
	public UISprite moneyTypeSprite;
	public TextMesh money;
	public TextMesh number;

	public bool IsEnable {
		set {
			if (value) {
				maskSprite.gameObject.SetActive(false);
				collider.enabled = true;			
			} else {
				maskSprite.gameObject.SetActive(true);
				collider.enabled = false;
			}
		}
	}

	public int Number {
		set {
			// At 0 the count hides and the currency icon shows. Above 0 the count shows and the
			// icon hides, and the swap is skipped when the count is already visible.
			if (value == 0) {
				if (moneyTypeSprite) {
					moneyTypeSprite.gameObject.SetActive(true);
				}
				if (number) {
					number.gameObject.SetActive(false);
				}
			} else {
				if (number == null) {
					return;
				}
				number.text = value.ToString();
				if (!number.gameObject.activeSelf) {
					if (moneyTypeSprite) {
						moneyTypeSprite.gameObject.SetActive(false);
					}
					number.gameObject.SetActive(true);
				}
			}
		}
	}

	/// <summary>
	/// payGold picks the gold or diamond icon. Unlike Number, this method requires number and money
	/// to be assigned.
	/// </summary>
	public void SetItemButton (int skillID, string sprite, int num, int price, bool payGold) {
		itemSkillID = skillID;
		iconSprite.spriteName = sprite;
		number.text = num.ToString();
		if (moneyTypeSprite) {
			moneyTypeSprite.spriteName = payGold?"bg_gold":"bg_diamond";
		}
		money.text = price.ToString();

		if (num > 0) {
			if (moneyTypeSprite) {
				moneyTypeSprite.gameObject.SetActive(false);
			}
			number.gameObject.SetActive(true);
		} else {
			if (moneyTypeSprite) {
				moneyTypeSprite.gameObject.SetActive(true);
			}
			number.gameObject.SetActive(false);
		}
	}
}
