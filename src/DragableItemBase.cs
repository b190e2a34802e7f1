/*
 * Models an icon that is drawn as a square texture centred on centerPos and can glide to an
 * ItemPlace slot. SetTargetPlace fixes a direction and a speed toward the slot. UpdatePos, called
 * once per frame, moves the icon along that direction until it reaches the slot's snap radius,
 * then marks it in place. The two subclasses differ only in the data they wrap and the Resources
 * texture they load. ItemPlace holds a slot's position and its distance tests, which are scaled by
 * the CsGUI screen rates.
 */
using UnityEngine;

public abstract class DragableItemBase
{
	/// <summary>
	/// Slot being moved toward; cleared when the move ends, while SetPlace leaves it untouched.
	/// </summary>
	protected ItemPlace targetPlace;
	protected Vector2 centerPos;
	/// <summary>
	/// Unit direction of travel, set by SetTargetPlace and used by UpdatePos.
	/// </summary>
	protected Vector2 dir;
	/// <summary>
	/// Travel speed in units per second, always within 150 to 250 after SetTargetPlace.
	/// </summary>
	float speed;
	protected bool inPlace;
	public bool dragable;
	
	public abstract int ID
	{
		get;
	}
	
	/// <summary>
	/// Is the point position hit this item.
	/// </summary>
	public abstract bool IsHit(float x, float y);
	
	public abstract void OnDrawItem(float startX, float startY);
	
	public DragableItemBase(bool dragable = true)
	{
		targetPlace = null;
		centerPos = Vector2.zero;
		inPlace = false;
		this.dragable = dragable;
	}
	
	public bool InPlace
	{
		get
		{
			return inPlace;
		}
	}
	
	/// <summary>
	/// Snaps straight to the slot with no animation.
	/// </summary>
	public void SetPlace(ItemPlace place)
	{
		centerPos = place.pos;
		inPlace = true;
	}
	
	/// <summary>
	/// Speed is twice the distance, clamped: a distance of 40 gives 80, raised to 150; a distance
	/// of 200 gives 400, cut to 250.
	/// </summary>
	public void SetTargetPlace(ItemPlace place)
	{
		targetPlace = place;
		inPlace = false;
		dir = place.pos - centerPos;
		speed = dir.magnitude;
		dir = dir.normalized;
		speed *= 2.0f;
		speed = Mathf.Clamp(speed, 150, 250);
	}
	
	public void SetCenterPos(Vector2 p)
	{
		centerPos = p;
	}
	
	public void UpdatePos()
	{
		if (!inPlace)
		{
			// A step that would reach or pass the slot lands exactly on it, so the icon never
			// overshoots.
			Vector2 ds = dir * speed * Time.deltaTime;
			if (ds.sqrMagnitude >= (targetPlace.pos - centerPos).sqrMagnitude)
				centerPos = targetPlace.pos;
			else
				centerPos += ds;
			// Once inside the snap radius the move ends; later calls do nothing until a new target
			// is set.
			if (targetPlace.IsIn(centerPos))
			{
				centerPos = targetPlace.pos;
				inPlace = true;
				targetPlace = null;
			}
		}
	}
}

public class DragableSkill : DragableItemBase
{
	SkillData skillData;
	Texture2D skillTex;
	public DragableSkill(SkillData data, bool dragable = true) : base(dragable)
	{
		skillData = data;
		// The texture path is built from the skill ID; if the cast fails, skillTex is null.
		skillTex = Resources.Load("Skill/bg_" + data.SkillID + "_100") as Texture2D;
	}
	
	public override int ID
	{
		get
		{
			return skillData.SkillID;
		}
	}
	
	public override bool IsHit(float x, float y)
	{
		return new Rect(centerPos.x - CsGUI.CX(50), centerPos.y - CsGUI.CY(50), CsGUI.CY(100), CsGUI.CY(100)).Contains(new Vector2(x, y));
	}
	
	public override void OnDrawItem(float startX, float startY)
	{
		GUI.DrawTexture(new Rect(centerPos.x - CsGUI.CX(50), centerPos.y - CsGUI.CY(50), CsGUI.CY(100), CsGUI.CY(100)), skillTex);
	}
}
public class DragableEquipment : DragableItemBase
{
	ItemData itemData;
	Texture2D itemTex;
	
	public DragableEquipment(ItemData data) : base(true)
	{
		itemData = data;
		itemTex = Resources.Load("Item/bg_" + data.ItemID + "_100") as Texture2D;
	}
	
	public override int ID
	{
		get
		{
			return itemData.ItemID;
		}
	}
	
	public override bool IsHit(float x, float y)
	{
		return new Rect(centerPos.x - CsGUI.CX(50), centerPos.y - CsGUI.CY(50), CsGUI.CY(100), CsGUI.CY(100)).Contains(new Vector2(x, y));
	}
	
	public override void OnDrawItem(float startX, float startY)
	{
		GUI.DrawTexture(new Rect(centerPos.x - CsGUI.CX(50), centerPos.y - CsGUI.CY(50), CsGUI.CY(100), CsGUI.CY(100)), itemTex);
	}
}

public class ItemPlace
{
	public Vector2 pos;
	public int placeIndex;
	public bool dragable;
	
	public ItemPlace(Vector2 pos, int index)
	{
		this.pos = pos;
		this.placeIndex = index;
		dragable = true;
	}
	
	public bool IsClose(Vector2 pos)
	{
		// Squared radius 3400 means a radius of about 58 units at rates of 1; it scales with XRate
		// times YRate.
		return (this.pos - pos).sqrMagnitude < 3400f * CsGUI.YRate * CsGUI.XRate;
	}
	
	public bool IsIn(Vector2 pos)
	{
		// Snap radius of 5 units, scaled the same way as IsClose.
		return (this.pos - pos).sqrMagnitude < 5 * 5 * CsGUI.YRate * CsGUI.XRate;
	}
}
