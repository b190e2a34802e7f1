/*
 * Owns a character's level skills and item skills in two maps keyed by ID, creating each from its
 * static data on first use. Using a skill calls StartSkill and starts a coroutine that ticks it
 * until it is available again: every frame for skills, every half second for items. Skill
 * subclasses call OnEndSkillAnimation to unlock input on PlayerController. RemoveSkills ends
 * active skills and empties both maps. Awake must run before anything else because it creates the
 * maps.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpecialSkillsController : MonoBehaviour {
	
	private Dictionary<int, ISpecialSkill> skillMap;
	private Dictionary<int, ItemSkillBase> itemSkillMap;
	
	private PlayerController playerController;
	
	public SpecialSkillsController()
	{
		
	}
	
	private PlayerController PlayerController
	{
		get
		{
			if(playerController == null)
			{
				playerController = GetComponent<PlayerController>();
			}
			return	playerController;
		}
	}
	
	void Awake()
	{
		skillMap = new Dictionary<int, ISpecialSkill>();
		itemSkillMap = new Dictionary<int, ItemSkillBase>();
	}
	
	public void AddSkill(SkillData skill, int skillLevel)
	{
		// Null data or a repeated ID adds nothing, and an ID with no matching class leaves the map
		// unchanged.
		if(skill != null && !skillMap.ContainsKey(skill.SkillID))
		{
			ISpecialSkill target = CreateSkillInstance(skill, skillLevel);
			if(target != null)
			{
				skillMap.Add(skill.SkillID, target);
				
				//if is not driving skill, it will on autonomy
				if(!target.Driving)
				{
					// Non-driving skills start at once.
					UseSkill(skill.SkillID, skillLevel);
				}
			}
		}
	}
	
	public void AddItemSkill(ItemData item)
	{

		// item must be non-null, since its ID is read before creation.
		if(!itemSkillMap.ContainsKey(item.ItemID))
		{
			ItemSkillBase target = (ItemSkillBase)CreateItemInstance(item);
			if(target != null)
			{
				itemSkillMap.Add(item.ItemID, target);
			}
		}
	}
	
	public bool CanUseSkill(int skillID)
	{
		if(!skillMap.ContainsKey(skillID))
		{
			return false;
		}
		return skillMap[skillID].Avaliable;
	}
	
	public bool CanUseItem(int itemID)
	{
		if(!itemSkillMap.ContainsKey(itemID))
		{
			// Unknown items are created from static data first; the ID must be one
			// CreateItemInstance handles for the lookup below to succeed.
			AddItemSkill(StaticGameData.GetItem(itemID));
		}
		return itemSkillMap[itemID].Avaliable;
	}
	
	public void UseSkill(int skillID, int skillLevel)
	{
		Debug.Log("Use Skill " + skillID + " level : " + skillLevel);
		
		if(!skillMap.ContainsKey(skillID))
		{
			// Skills are created lazily; the ID must map to a class in CreateSkillInstance for the
			// lookup below to succeed.
			AddSkill(StaticGameData.GetSkillData(skillID), skillLevel);
		}
		
		skillMap[skillID].StartSkill();
		// Each use starts a new ticking coroutine, which stops once the skill is available again.
		StartCoroutine(UpdateSkill(skillMap[skillID]));
	}
	
	public void UseItem(int itemID)
	{
		if(!itemSkillMap.ContainsKey(itemID))
		{
			AddItemSkill(StaticGameData.GetItem(itemID));
		}
		itemSkillMap[itemID].StartSkill();
		StartCoroutine(UpdateItemSkill(itemSkillMap[itemID]));
	}
	
	public ISpecialSkill GetSkill(int skillID)
	{
		if(skillMap.ContainsKey(skillID))
			return skillMap[skillID];
		else
			return null;
	}
	
	public ItemSkillBase GetItemSkill(int itemID)
	{
		if(itemSkillMap.ContainsKey(itemID))
			return itemSkillMap[itemID];
		else 
			return null;
	}
	
	public void OnEndSkillAnimation()
	{
		this.PlayerController.UnlockSkill();
	}
	
	public void RemoveSkills()
	{
		foreach(var i in skillMap.Values)
		{
			// Active skills are ended first so their EndSkill cleanup runs before the maps are
			// cleared.
			if (i.Active)
				i.EndSkill();
		}
		foreach(var i in itemSkillMap.Values)
		{
			if (i.Active)
				i.EndSkill();
		}
		
		skillMap.Clear();
		itemSkillMap.Clear();
	}
	
	private IEnumerator UpdateSkill(ISpecialSkill skill)
	{
		while(!skill.Avaliable)
		{
			skill.UpdateSkill();
			// Ticks once per frame after rendering.
			yield return new WaitForEndOfFrame();
		}
	}
	
	private IEnumerator UpdateItemSkill(ItemSkillBase itemSkill)
	{
		while(itemSkill != null && !itemSkill.Avaliable)
		{
			itemSkill.UpdateSkill();
			// Item skills tick every half second.
			yield return new WaitForSeconds(.5f);
		}
	}
	
	private ISpecialSkill CreateSkillInstance(SkillData skill, int level)
	{
		if (skill == null)
			return null;
		// Maps skill IDs to classes: 5013 and 5018 both create SuperAtkSkill, and unlisted IDs
		// return null.
		switch(skill.SkillID)
		{
			case 5001:
				return new RushSkill(level, skill, this);
			case 5002:
				return new DmgReboundSkill(level, skill, this);
			case 5003:
				return new StrongSkill(level, skill, this);
			case 5007:
				return new SpeedFastSkill(level, skill, this);
			case 5009:
				return new HardDefendSkill(level, skill, this);
			case 5012:
				return new DmgAbsorbSkill(level, skill, this);
			case 5015:
				return new MeikenSkill(level, skill, this);
			case 5004:
				return new HighCritProbSkill(level, skill, this);
			case 5008:
				return new SuperLoaderSizeSkill(level, skill, this);
			case 5013:
				return new SuperAtkSkill(level, skill, this);
			case 5014:
				return new HighCritRateSkill(level, skill, this);
			case 5017:
				return new FastShootSkill(level, skill, this);
			case 5018:
				return new SuperAtkSkill(level, skill, this);
			case 5005:
				return new AreaStunSkill(level, skill, this);
			case 5006:
				return new MineZoneSkill(level, skill, this);
			case 5011:
				return new TeddyDecoySkill(level, skill, this);
			case 5020:
				return new AutoMachineGunSkill(level, skill, this);
			case 5010:
				return new BombingZoneSkill(level, skill, this);
			case 5016:
				return new RedSmokeSkill(level, skill, this);
			case 5019:
				return new CDReduceSkill(level, skill, this);
			
			default:
				return null;
		}
	}
	
	private ItemSkillBase CreateItemInstance(ItemData item)
	{ 
		if( item == null )
		return null;
		
		// 2013 and 2014 share SpeedUpItemSkill, and unlisted IDs return null.
		switch(item.ItemID)
		{
		case 2001:
			return new FireBombItemSkill(item, this);
		case 2002:
			return new GrenadeItemSkill(item, this);
		case 2003:
			return new ExtraExp2ItemSkill(item, this);
		case 2004:
			return new ExtraExp4ItemSkill(item, this);
		case 2005:
			return new ExtraExp6ItemSkill(item, this);
		case 2006:
			return new ExtraExp8ItemSkill(item, this);
		case 2007:
			return new HealBagItemSkill(item, this);
		case 2008:
			return new ShieldItemSkill(item, this);
		case 2009:
			return new CigarItemSkill(item, this);
		case 2010:
			return new VodkaItemSkill(item, this);
		case 2011:
			return new ExtraGold2ItemSkill(item, this);
		case 2012:
			return new ExtraGold4ItemSkill(item, this);
		case 2013:
		case 2014:
			return new SpeedUpItemSkill(item, this);
		default:
			return null;
		}
	}
}
