using UnityEngine;

/// <summary>
/// Holds the selected character ID together with references to two hero buttons, a warning label
/// and a token object.
/// </summary>
public class MuitUseMission
{
    public MuitUseMission()
	{
	}
    private int selectCharId;
    /// <summary>
    /// 获取或者设置选中的角色ID。
    /// </summary>
    public int SelectCharId
    {
        get { return selectCharId; }
        set { selectCharId = value; }
    }
	
	public UIImageButton btnHeroSure{get;set;}
	public UIImageButton btnHeroClose{get;set;}
	public UILabel labWarnInfo{get;set;}
	public GameObject TokenInfo{get;set;}
	
    public void MorphUnLockMission(){
	   
    }
 
	public void MorphUnLockLevelMission(){

	}
	
	
}
