/*
 * Holds a fixed set of slots with draggable items and lets the player drag them between slots by
 * touch, then writes the slot contents back to the selected character's skills or the item
 * package. Draw must run every GUI frame. It calls Update first, which moves items and handles
 * touch, then draws the items and then the slot frames. itemSet maps each slot to its occupant, or
 * null when empty, and itemList holds the items that get drawn.
 */
using System.Collections.Generic;
using UnityEngine;


public class PackageBoard
{
	public ShopGUI commonData;

	private Texture2D placeHLTex;

	private List<ItemPlace> placeList;

	private List<DragableItemBase> itemList;

	private Dictionary<ItemPlace, DragableItemBase> itemSet;

	private DragableItemBase dragItem;

	/// <summary>
	/// 0 means idle; 1 means an item is being dragged.
	/// </summary>
	private int dragState;

	/// <summary>
	/// Slot the dragged item returns to if it is not dropped on an empty slot. It starts as the
	/// slot it was picked from and moves whenever an occupant is pushed out of its slot.
	/// </summary>
	private int fallbackIndex;

	/// <summary>
	/// Index of the slot under the drag, or -1 when there is none.
	/// </summary>
	private int nearestPlaceIndex = -1;

	public PackageBoard(Vector2[] places)
	{
		placeList = new List<ItemPlace>();
		itemList = new List<DragableItemBase>();
		itemSet = new Dictionary<ItemPlace, DragableItemBase>();
		// Each slot's index equals its position in the places array.
		int num = 0;
		foreach (Vector2 vector in places)
		{
			ItemPlace v = new ItemPlace(vector, num);
			itemSet.Add(v, null);
			placeList.Add(v);
			num++;
		}
	}

	public void RemoveItem(int placeIndex)
	{
		if (itemSet[placeList[placeIndex]] != null)
		{
			itemList.Remove(itemSet[placeList[placeIndex]]);
			itemSet[placeList[placeIndex]] = null;
		}
	}

	public void AddItem(DragableItemBase item, int placeIndex)
	{
		// Takes the old occupant out of the draw list, then syncs the stored skills and items.
		if (itemSet[placeList[placeIndex]] != null)
		{
			itemList.Remove(itemSet[placeList[placeIndex]]);
		}
		if (item != null)
		{
			item.SetPlace(placeList[placeIndex]);
		}
		itemSet[placeList[placeIndex]] = item;
		itemList.Add(item);
		UpdateCharacterSkillOutfit();
	}

	public void SetItem(DragableItemBase item, int placeIndex)
	{
		// Unlike AddItem, this changes neither itemList nor the player data.
		if (item != null)
		{
			item.SetPlace(placeList[placeIndex]);
		}
		itemSet[placeList[placeIndex]] = item;
	}

	public void SetItem(DragableItemBase item, ItemPlace place)
	{
		if (item != null)
		{
			item.SetPlace(place);
		}
		itemSet[place] = item;
	}

	public void LockPlace(int placeIndex)
	{
		// Locked slots are skipped both as drag sources and as drop targets.
		placeList[placeIndex].dragable = false;
	}

	public void Draw(Rect rect)
	{
		Update(rect);
		foreach (DragableItemBase dragableItemBase in itemList)
		{
			if (dragableItemBase != null)
			{
				dragableItemBase.OnDrawItem(rect.x, rect.y);
			}
		}
		for (int i = 0; i < placeList.Count; i++)
		{
			DrawPlace(placeList[i].pos + new Vector2(CsGUI.CX(3f), CsGUI.CY(3f)), this.commonData.skillIconFrame);
		}
	}

	private void Update(Rect rect)
	{
		foreach (DragableItemBase dragableItemBase in itemList)
		{
			if (dragableItemBase != null)
			{
				dragableItemBase.UpdatePos();
			}
		}
		if (dragState == 0)
		{
			if (Input.touchCount == 1 && Input.touches[0].phase == TouchPhase.Began)
			{
				Vector2 position = Input.touches[0].position;
				// Touch y counts from the bottom of the screen, but GUI y counts from the top.
				position.y = (float)Screen.height - position.y;
				int num = 0;
				foreach (ItemPlace itemPlace in placeList)
				{
					if (itemPlace.dragable && itemSet[itemPlace] != null && itemSet[itemPlace].IsHit(position.x, position.y))
					{
						fallbackIndex = num;
						dragItem = itemSet[itemPlace];
						dragState = 1;
						// Picking an item up clears the stored entry at that slot's index. IDs
						// above 5000 clear the character's current skill, and other IDs above 1000
						// clear the item package.
						if (itemSet[itemPlace].ID > 5000)
						{
							PlayerStoreData.Instance.SelectedChar.outfit.currentSkill[itemPlace.placeIndex] = -1;
						}
						else if (itemSet[itemPlace].ID > 1000)
						{
							PlayerStoreData.Instance.itemPackage[itemPlace.placeIndex] = -1;
						}
						itemSet[itemPlace] = null;
						break;
					}
					num++;
				}
				return;
			}
		}
		else if (dragState == 1)
		{
			Vector2 position2 = Input.touches[0].position;
			position2.y = (float)Screen.height - position2.y;
			position2.x = Mathf.Clamp(position2.x, rect.xMin, rect.xMax);
			position2.y = Mathf.Clamp(position2.y, rect.yMin, rect.yMax);
			dragItem.SetCenterPos(position2);
			ItemPlace itemPlace2 = null;
			// The first close, draggable slot in list order wins.
			this.nearestPlaceIndex = 0;
			foreach (ItemPlace itemPlace3 in placeList)
			{
				if (itemPlace3.dragable && itemPlace3.IsClose(position2))
				{
					itemPlace2 = itemPlace3;
					break;
				}
				this.nearestPlaceIndex++;
			}
			if (itemPlace2 == null)
			{
				this.nearestPlaceIndex = -1;
			}
			// Hovering over an occupied slot pushes its occupant into the fallback slot, so a drop
			// there will land. For example, pick from slot 0 and hover slot 2 holding B: B goes to
			// 0, fallback becomes 2, and slot 2 is empty.
			if (itemPlace2 != null && itemSet[itemPlace2] != null)
			{
				itemSet[itemPlace2].SetTargetPlace(placeList[fallbackIndex]);
				itemSet[placeList[fallbackIndex]] = itemSet[itemPlace2];
				itemSet[itemPlace2] = null;
				fallbackIndex = this.nearestPlaceIndex;
			}
			// On release, the item goes to the hovered slot if it is empty, otherwise back to the
			// fallback slot.
			if (Input.touchCount < 1 || Input.touches[0].phase == TouchPhase.Ended || Input.touches[0].phase == TouchPhase.Canceled)
			{
				if (itemPlace2 != null && itemSet[itemPlace2] == null)
				{
					dragItem.SetTargetPlace(itemPlace2);
					itemSet[itemPlace2] = dragItem;
				}
				else
				{
					dragItem.SetTargetPlace(placeList[fallbackIndex]);
					itemSet[placeList[fallbackIndex]] = dragItem;
				}
				UpdateCharacterSkillOutfit();
				dragState = 0;
			}
		}
	}

	private void DrawPlace(Vector2 centerPos, Texture2D tex)
	{
		// Both sides are scaled with CY, so the frame stays square.
		GUI.DrawTexture(new Rect(centerPos.x - CsGUI.CX(62f), centerPos.y - CsGUI.CY(62f), CsGUI.CY(125f), CsGUI.CY(125f)), tex);
	}

	private void UpdateCharacterSkillOutfit()
	{
		for (int i = 0; i < placeList.Count; i++)
		{
			// Occupied slots overwrite the stored value at their index. Empty slots and IDs of
			// 1000 or less leave it unchanged.
			DragableItemBase dragableItemBase = itemSet[placeList[i]];
			if (dragableItemBase != null)
			{
				if (dragableItemBase.ID > 4000)
				{
					PlayerStoreData.Instance.SelectedChar.outfit.currentSkill[i] = dragableItemBase.ID;
				}
				else if (dragableItemBase.ID > 1000)
				{
					PlayerStoreData.Instance.itemPackage[i] = dragableItemBase.ID;
				}
			}
		}
	}
}
