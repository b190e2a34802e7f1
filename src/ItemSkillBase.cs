/*
 * Base for item-driven skills, which have no cooldown: CDCounter and CDTime read 0, and the setter
 * does nothing. They use the item ID as the skill ID and always count as driving. Subclasses set
 * avaliable and active themselves. They read their settings in InitialParameters, which runs last
 * in the constructor, after itemData, charData and controller are set.
 */
using UnityEngine;

public abstract class ItemSkillBase : ISpecialSkill {

	protected ItemData itemData;
	protected CharacterStoreData charData;
	protected SpecialSkillsController controller;
	
	protected bool avaliable;
	protected bool active;
	
	public ItemSkillBase(ItemData itemData, SpecialSkillsController controller)
	{
		this.itemData = itemData;
		this.charData = PlayerStoreData.Instance.SelectedChar;
		
		this.controller = controller;
		
		avaliable = true;
		
		InitialParameters();
	}
	
	public float CDCounter		
	{
		get
		{
			return 0;
		}
	}
	
	public float CDTime			
	{
		get
		{
			return 0;
		}
		set
		{
		}
	}
	
	public int SkillID
	{
		get
		{
			return itemData.ItemID;
		}
	}

	public bool Active
	{
		get
		{
			return active;
		}
	}
	
	public bool Avaliable
	{
		get
		{
			return avaliable;
		}
	}
	
	public bool Driving
	{
		get
		{
			return true;
		}
	}
	
	public virtual void StartSkill()
	{
		
	}
	
	public virtual void UpdateSkill()
	{
		
	}
	
	public abstract void EndSkill();
	
	protected abstract void InitialParameters();

}
