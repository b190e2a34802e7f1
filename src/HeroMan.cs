/*
 * Plain data holders for a hero and its skills, which EnableSelectHero.HeroBtnOnClick reads to
 * fill the name, story, lock state, model and skill slots.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillDataInfo
{
	private int skillID;
	private string skillDes;
	private Texture skillPic;
		
	public int SkillId
	{
		set { skillID = value; }
		get { return skillID; }
	}
	
	public string SkillDes
	{
		set { skillDes = value; }
		get { return skillDes; }
	}
	
	public Texture SkillPic
	{
		set { skillPic = value; }
		get { return skillPic; }
	}
}

public class HeroMan 
{
	private int id;
	private string name;	
	private bool isLock;
	/// <summary>
	/// HeroBtnOnClick puts item i into skill slot i, so this list must not hold more entries than
	/// there are slots.
	/// </summary>
	private List<SkillDataInfo> skillItems;
	private string des;
	private GameObject _heroModel;
	
	public int Id
	{
		set { id = value; }
		get { return id; }
	}
	
	public string Name
	{
		set { name =value; }
		get { return name; }
	}
	
	public bool IsLock
	{
		set { isLock = value; }
		get { return isLock; }
	}
	
	public List<SkillDataInfo> SkillItems
	{
		set { skillItems = value; }
		get { return skillItems; }
	}
	
	public string Des
	{
		set { des = value; }
		get { return des; }
	}
	
	public GameObject HeroModel
	{
	    set { _heroModel = value; }
		get { return _heroModel; }
	}
	
}
