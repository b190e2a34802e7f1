/*
 * Describes a newly gained skill by ID, picture, type and text ID, and slides the NewSkillWarn
 * notice in when OpenWindow runs.
 */
using UnityEngine;

/// <summary>
/// 提示获得新技能的东西
/// </summary>
public class NewSkillTip
{
	int skillId;
	Texture skillPic;
	string skillidStr;
	/// <summary>
	/// Sets the fields directly, so the bg_SkillPic texture is not changed here, only through the
	/// SkillPic setter.
	/// </summary>
	public NewSkillTip(int skillid,Texture skillpic,string skillidstr){
		skillId =skillid;
		skillPic = skillpic;
		skillidStr = skillidstr;
	}
    public Texture SkillPic
    {
        get { return skillPic; }
        set { skillPic = value;
		// Each set also pushes the texture to the bg_SkillPic UITexture, which must exist in the
		// scene.
		GameObject.Find("bg_SkillPic").GetComponent<UITexture>().mainTexture =value;
		}
    }
    public int SkillId
    {
        get { return skillId; }
        set { skillId = value; }
    }
	
	private ShopCategory _skillType;
	public ShopCategory SkillType{
		get{return _skillType;}
		set{
			_skillType = value;
		}
		
	}
	public string SkillidStr
    {
        get { return skillidStr; }
        set { skillidStr = value; }
    }
	
	
	public void OpenWindow(){
		GameObject.Find("NewSkillWarn").GetComponent<TweenPosition>().enabled = true;
    }
}
