/*
 * Shared cooldown logic for level-based skills. The constructor reads the level's cooldown and
 * each attribute value into param, then calls InitialParameters so subclasses can pick their
 * values. Once StartSkill clears avaliable, UpdateSkill counts time up to CDTime and makes the
 * skill available again.
 */
using UnityEngine;

public abstract class SkillBase : ISpecialSkill {
	
	
	protected int skillID;
	protected SpecialSkillsController controller;
	
	protected float cdTime;
	protected float cdCounter;

	
	protected bool driving;
	protected bool avaliable;
	protected bool active;
	
	protected float[] param;
	
	private BuffAttribute charAttribute;
	
	public SkillBase(int level, SkillData skillData, SpecialSkillsController controller)
	{
		// Keeps the character's BuffAttribute so cooldown multipliers apply live.
		charAttribute = controller.GetComponent<CharacterStatus>().buffAttribute;
		cdTime = skillData.GetCdTime(level);
		cdCounter = 0;
		skillID = skillData.SkillID;
		// SkillType 1 marks a player-triggered skill; the controller starts all other types as
		// soon as they are added.
		driving = skillData.SkillType == 1 ? true : false;

		this.controller = controller;
		
		active = false;
		avaliable = true;
		
		param = new float[skillData.attributes.Count];
		for(int i=0; i< param.Length; i++)
		{
			param[i] = skillData.GetAttribute(i, level);
		}
		
		InitialParameters();
	}
	
	public abstract float DurationPercentage
	{
		get;
	}
	
	public float CDPercentage	// percentage of how long the skill has recover
	{
		get
		{
			// For example, 8 seconds into a 16-second cooldown gives 0.5.
			return cdCounter / CDTime;
		}
	}
	
	public float CDCounter		
	{
		get
		{
			return cdCounter;
		}
	}
	
	public float CDTime			
	{
		get
		{
			// A base of 20 seconds with cdTimePer 0.8 gives 16 seconds. The setter replaces the
			// base, not the scaled value.
			return cdTime * charAttribute.cdTimePer;
		}
		set
		{
			cdTime = value;
		}
	}
	
	public int SkillID
	{
		get
		{
			return skillID;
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
			return driving;
		}
	}
	
	protected abstract void InitialParameters();
		
	public virtual void UpdateSkill ()
	{
		if (!avaliable)
		{
			cdCounter += Time.deltaTime;
			if (cdCounter >= CDTime)
			{
				avaliable = true;
				cdCounter = 0f;
			}
		}
	}
	
	public abstract void StartSkill();
	
	public abstract void EndSkill();

}
