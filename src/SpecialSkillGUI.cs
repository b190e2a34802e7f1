/*
 * Builds and drives the battle HUD buttons for a player's special skills and items. LoadSkills
 * registers the selected character's equipped skills with the SpecialSkillsController and creates
 * buttons for slots 2 to 4, then fills item slot 2 with item 2007 and slots 0 and 1 from the item
 * package. When 2007 is also in slot 0 or 1, that slot and slot 2 are linked as alternates so
 * disabling or counting one updates both. Press handlers set lockSkill before asking the
 * PlayerController to use the skill or item, and coroutines re-enable buttons once cooldowns end.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpecialSkillGUI : MonoBehaviour {
	
	
	public bool lockSkill = false;
	public bool canUseSkill = true;
	
	/// <summary>
	/// Setter only; LoadSkills must have run, since skillButtonMap is created there. Empty item
	/// slots are skipped.
	/// </summary>
	public bool ShowUI{
		set{
			foreach(SkillButton button in skillButtonMap.Values)
				button.gameObject.SetActive(value);
			foreach(ItemButtonInteractive button in buttonInteractives)
				if(button != null && button.button)
					button.button.gameObject.SetActive(value);
		}
	}

	/// <summary>
	/// Fetches the PlayerController on first use and caches it.
	/// </summary>
	private PlayerController PlayerController{
		get{
			if(playerController == null)
				playerController = GetComponent<PlayerController>();
			return playerController;
		}
	}
	
	/// <summary>
	/// One item slot: its own button plus an optional alternate that mirrors its enabled state and
	/// count.
	/// </summary>
	private class ItemButtonInteractive
	{
		/// <summary>
		/// Screen positions indexed by slot.
		/// </summary>
		private static Vector2[] itemButtonPos = new Vector2[3]{
			new Vector2(953f, -394f),
			new Vector2(953f, -280f),
			new Vector2(62f, -365f)
		};
		public ItemButton button = null;
		public ItemButton altButton = null;
		public int ItemID{ get { return button.itemSkillID; } }

		/// <summary>
		/// The first call instantiates the button under the main panel at the slot position, scaled
		/// to 75% except in slot 2, and sends its messages to the skill controller object. Later
		/// calls reuse it, refresh its item data and re-enable it. The count shown is the owned
		/// number, or 0 when the player owns none.
		/// </summary>
		public void CreateItemButton(GameObject skillController, GameObject buttonPrefab, ItemData itemData, int index)
		{
			BattleSceneNGUI sceneGUI = Camera.mainCamera.GetComponent<BattleSceneNGUI>();
			
			if(button == null) {
				GameObject go = NGUITools.AddChild(sceneGUI.mainPanel.gameObject, buttonPrefab);
				if(index != 2)
					go.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
				go.transform.localPosition = new Vector3(itemButtonPos[index].x, itemButtonPos[index].y, 0f);
				go.GetComponent<UIButtonMessage>().target = skillController;
				
				button = go.GetComponent<ItemButton>();
				CharacterItemData itemData2 = PlayerStoreData.Instance.GetItem(itemData.ItemID);
				button.SetItemButton(itemData.ItemID, "bg_" + itemData.ItemID + "_100", (itemData2 == null) ? 0 : itemData2.number, 
				                     itemData.Price, itemData.BuyType == 0);
			}
			else{
				CharacterItemData itemData2 = PlayerStoreData.Instance.GetItem(itemData.ItemID);
				button.SetItemButton(itemData.ItemID, "bg_" + itemData.ItemID + "_100", (itemData2 == null) ? 0 : itemData2.number, 
					itemData.Price, itemData.BuyType == 0);
				button.IsEnable = true;
			}
		}

		public void OnButtonPress()
		{
			// Disables the button and its linked alternate together.
			button.IsEnable = false;
			if(altButton)
				altButton.IsEnable = false;
		}

		public void SetItemNumber(int num)
		{
			button.Number = num;
			if(altButton)
				altButton.Number = num;
		}

		public void SetButtonAvaliable()
		{
			if(button)
				button.IsEnable = true;
			if(altButton)
				altButton.IsEnable = true;
		}

		public void UnloadItem()
		{
			// Drops the link, then destroys this slot's button object.
			altButton = null;
			GameObject.Destroy(button.gameObject);
		}
	}
	
	private ItemButtonInteractive[] buttonInteractives;
	private Vector2[] skillButtonPos = new Vector2[3]{
		new Vector2(808f, -462f),
		new Vector2(695f, -569f),
		new Vector2(692f, -713f)
	};
	public GameObject skillButtonPrefab;
	public GameObject itemButtonPrefab;
	
	private	Dictionary<int, SkillButton> skillButtonMap;
	private SpecialSkillsController skillController;
	private PlayerController playerController;
	
	private void Awake()
	{
		// Three item slots: 0 and 1 from the item package, 2 for item 2007.
		buttonInteractives = new ItemButtonInteractive[3];
		skillController = GetComponent<SpecialSkillsController>();
	}

	public ItemButton GetItemButtonUI(int index)
	{
		// Returns null for an index outside 0..2 or an empty slot.
		if(index > 2 || index < 0) return null;
		if(buttonInteractives[index] == null) return null;
		return buttonInteractives[index].button;
	}
	
	public void LoadSkills()
	{
		skillButtonMap = new Dictionary<int, SkillButton>();
		LoadSkillButtons();
		LoadItemButtons();
	}
	
	public void ReloadItemSkill(int index, int itemID)
	{
		ItemData item = StaticGameData.GetItem(itemID);
		if(item == null) return;

		// If the slot being replaced holds 2007, its link is cut and slot 2 is reset to a plain
		// 2007 button before the new item loads.
		if(buttonInteractives[index] != null) {
			if(buttonInteractives[index].ItemID == 2007) {
				buttonInteractives[index].altButton = null;
				buttonInteractives[2].button.itemSkillID = 2007;
				buttonInteractives[2].altButton = null;
			}
		}

		AddItemSkillButton(item, index);

		// A newly loaded 2007 is linked to slot 2 again.
		if(itemID == 2007) {
			buttonInteractives[2].altButton = buttonInteractives[index].button;
			buttonInteractives[index].altButton = buttonInteractives[2].button;
			buttonInteractives[2].button.itemSkillID = 2007;
		}
	}

	public void ResetItemNum(int itemID)
	{
		// Updates the count on the first slot showing this item; the player must own a record for
		// it.
		ItemButtonInteractive buttonInter = GetItemButton(itemID);
		if(buttonInter != null) {
			buttonInter.SetItemNumber(PlayerStoreData.Instance.GetItem(itemID).number);
		}
	}
	
	public void UnloadItemSkill(int index, int itemID)
	{
		ItemData item = StaticGameData.GetItem(itemID);
		if(item == null) return;

		// Unloading 2007 also drops slot 2's link; the slot at index must already exist.
		if(itemID == 2007) {
			buttonInteractives[2].altButton = null;		
		}
		buttonInteractives[index].UnloadItem();
	}

	private void LoadSkillButtons()
	{
		int[] skills = PlayerStoreData.Instance.SelectedChar.outfit.currentSkill;	
		// Reads the first five equipped skill ids; each valid one is registered with the
		// controller, but only slots 2, 3 and 4 get buttons, at positions 0 to 2, so slot 3 goes
		// to skillButtonPos[1].
		for(int i=0; i<5; ++i) {
			SkillData data = StaticGameData.GetSkillData(skills[i]);
			if(data != null) {
				skillController.AddSkill(data, PlayerStoreData.Instance.SelectedChar.GetSkill(data.SkillID).skillLevel);
				if(i > 1) {
					CreateSkillButton(skills[i], i - 2);
				}
			}
		}
	}
	
	private void CreateSkillButton(int id, int posIndex)
	{
		BattleSceneNGUI sceneGUI = Camera.mainCamera.GetComponent<BattleSceneNGUI>();
		
		GameObject go = NGUITools.AddChild(sceneGUI.mainPanel.gameObject, skillButtonPrefab);
		go.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
		go.transform.localPosition = new Vector3(skillButtonPos[posIndex].x, skillButtonPos[posIndex].y, 0f);
		go.GetComponent<UIButtonMessage>().target = gameObject;
		
		SkillButton button = go.GetComponent<SkillButton>();
		button.skillID = id;
		button.skillIcon.spriteName = "bg_" + id + "_100";
		// Dictionary.Add throws on a duplicate skill id.
		skillButtonMap.Add(id, button);
	}
	
	
	private void LoadItemButtons()
	{
		// Slot 2 is filled first so the link below can reference its button.
		AddItemSkillButton(StaticGameData.GetItem(2007), 2);
		for(int i=0; i<2; ++i) {
			ItemData item = StaticGameData.GetItem(PlayerStoreData.Instance.itemPackage[i]);
			if(item == null) continue;

			AddItemSkillButton(item, i);
			if(item.ItemID == 2007) {
				buttonInteractives[2].altButton = buttonInteractives[i].button;
				buttonInteractives[i].altButton = buttonInteractives[2].button;
				// The alternate here is slot 2's button, so this sets slot 2's item id.
				buttonInteractives[i].altButton.itemSkillID = 2007;
			}
		}
	}

	
	/// <summary>
	/// Each added item is also registered with the skill controller, on reload too.
	/// </summary>
	private void AddItemSkillButton(ItemData item, int pos)
	{
		if(buttonInteractives[pos] == null)
			buttonInteractives[pos] = new ItemButtonInteractive();

		buttonInteractives[pos].CreateItemButton(gameObject, itemButtonPrefab, item, pos);
		skillController.AddItemSkill(item);
	}
	
	/// <summary>
	/// Does nothing for a skill without a button; otherwise disables it and each frame copies the
	/// cooldown and duration fractions until the skill is available.
	/// </summary>
	public IEnumerator UpdateSkillButton(SkillBase skill)
	{
		if(!skillButtonMap.ContainsKey(skill.SkillID)) {
			yield break;
		}
		
		SkillButton button = skillButtonMap[skill.SkillID];
		button.IsEnable = false;
		while(!skill.Avaliable) {
			button.CD = skill.CDPercentage;
			button.Duration = skill.DurationPercentage;
			yield return new WaitForEndOfFrame();
		}
		button.IsEnable = true;
	}

	private void OnSkillButtonPressed(GameObject button)
	{
		SkillButton skillButton = button.GetComponent<SkillButton>();
		// Uses the skill only when skills are allowed, not locked and accepted by the controller;
		// lockSkill is set first.
		if(canUseSkill && !lockSkill && skillController.CanUseSkill(skillButton.skillID)) {
			lockSkill = true;
			PlayerController.TryUseSkill(skillButton.skillID);
		}
	}
	
	private void OnItemButtonPressed(GameObject button)
	{
		ItemButton itemButton = button.GetComponent<ItemButton>();
		if(!canUseSkill || lockSkill || !skillController.CanUseItem(itemButton.itemSkillID)) return;

		// An empty stock may be bought on the spot; the item is used only if at least one is held.
		int num = CheckItemSkillAvaliable(itemButton.itemSkillID);
		if(num > 0) {
			// Disables each slot whose button is the pressed one, with its alternate.
			foreach(ItemButtonInteractive btn in buttonInteractives) {
				if(btn != null && btn.button == itemButton) {
					btn.OnButtonPress();
				}
			}
			lockSkill = true;
			PlayerController.TryUseItem(itemButton.itemSkillID);
		}
	}

	/// <summary>
	/// With none owned, buys one with gold for BuyType 0 or diamonds for BuyType 1 when the balance
	/// covers Price; 0 held, price 50 and gold 80 leaves gold 30 and returns 1. Otherwise returns
	/// the owned count unchanged.
	/// </summary>
	private int CheckItemSkillAvaliable(int itemID)
	{
		int num = PlayerStoreData.Instance.GetItemNum(itemID);
		
		ItemData item = StaticGameData.GetItem(itemID);		
		if(num == 0) {
			if(item.BuyType == 0 && PlayerStoreData.Instance.Gold >= item.Price) {
				PlayerStoreData.Instance.Gold -= item.Price;
				PlayerStoreData.Instance.BuyItem(item.ItemID, 1);
				++num;
			}else if(item.BuyType == 1 && PlayerStoreData.Instance.Diamond >= item.Price) {
				PlayerStoreData.Instance.Diamond -= item.Price;
				PlayerStoreData.Instance.BuyItem(item.ItemID, 1);
				++num;
			}
		}
		return num;
	}

	public IEnumerator UpdateItemButton(ItemSkillBase itemSkill)
	{
		// Polls every half second until the item skill is available, then re-enables its slot and
		// alternate.
		while(itemSkill != null && !itemSkill.Avaliable) {
			yield return new WaitForSeconds(0.5f);
		}

		if(itemSkill != null) {
			ItemButtonInteractive button = GetItemButton(itemSkill.SkillID);
			if(button != null) {
				button.SetButtonAvaliable();
			}
		}
	}

	/// <summary>
	/// Returns the first non-empty slot whose button holds this item id, or null.
	/// </summary>
	private ItemButtonInteractive GetItemButton(int itemID)
	{
		foreach(ItemButtonInteractive button in buttonInteractives) {
			if(button != null && button.ItemID == itemID) {
				return button;
			}
		}
		return null;
	}
}
