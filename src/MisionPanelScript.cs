/*
 * Holds the data behind two level panels: a single recommended-item window and the level task
 * window with up to three task rows. Both are shown by enabling the panel's TweenPosition and
 * hidden by moving it far above the screen. Button and heading texts come from the scene script
 * tables.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 关卡目标数据
/// </summary>
public class LevelTaskMission2Data{
	
	string _bigTitle2;
	public string BigTitle2{
		get{return _bigTitle2;}
		set{_bigTitle2=value;}
	}
	
	string btnSureStr2;
	string btnImmBuyStr2;
	public string FailItemName{get;set;}
	/// <summary>
	/// Reads lazily: while the stored text is null or empty the getter fills it from the global
	/// Start script, so setting null or empty brings the default back on the next read.
	/// </summary>
	public string BtnSureStr2{
				get{
					if(string.IsNullOrEmpty(btnSureStr2)){
						btnSureStr2 = StaticGameScripts.GetSceneScript(SceneList.Global.ToString()).GetScript(ScriptList.Start.ToString());
					}
					return btnSureStr2;
				}
				set{
					btnSureStr2 = value;
				}
	}
	public string BtnImmBuyStr2{
		
				get{
					if(string.IsNullOrEmpty(btnImmBuyStr2)){
						btnImmBuyStr2 = StaticGameScripts.GetSceneScript(SceneList.Global.ToString()).GetScript(ScriptList.Buy.ToString());
					}
					return btnImmBuyStr2;
				}
				set{
					btnImmBuyStr2 = value;
				}
	}
	public string TokenCount2 {get;set;}
	public string ItemDes{get;set;}
	public  UnityEngine.Texture TuiGuangItemPic2 {get;set;}
	public  UnityEngine.Texture TokenPic2  {get;set;}
	public  GameObject PanelSelf{get;set;}
	public  int TuijianID {get;set;}
	public ShopCategory ShopCategory {get;set;}
	
	public LevelTaskMission2Data(){
		
	}
	
	/// <summary>
	/// PanelSelf must be assigned first; the tween is expected to slide the panel into view.
	/// </summary>
	public void OpenWindow(){
		PanelSelf.GetComponent<TweenPosition>().enabled = true;
    }
	
	/// <summary>
	/// Moves the panel to y 1800 and turns off the BigBack2 backdrop texture.
	/// </summary>
	public void CloseWindow(){
		PanelSelf.transform.localPosition = new Vector3(0f,1800f,-220f);
		GameObject.Find("BigBack2").GetComponent<UITexture>().enabled=false;
	}
}

/// <summary>
/// 关卡任务界面数据
/// </summary>
public class LevelTaskPanelData{
	
	private string _levelTaskTitle ;
	List<GameObject> TaskBouques = new List<GameObject>();
	public string LevelTaskTitle{
		get{return _levelTaskTitle;}
		set{_levelTaskTitle=value;}
	}
	
	private string _taskMission;
	public string TaskMission{
		// Re-read from the Task script table on every get, unlike the two button texts above,
		// which are kept once filled.
		get{
			_taskMission = StaticGameScripts.GetSceneScript(SceneList.Task.ToString()).GetScript(ScriptList.TodayTask.ToString());
			return _taskMission;}
	}
	
	List<bool> perfectPic;
	/// <summary>
	/// 副本任务提示语
	/// </summary>
	public string taskDes;
	private string _tuiJianUse;
	public string TuiJianUse{
		get{
			_tuiJianUse = StaticGameScripts.GetSceneScript(SceneList.Task.ToString()).GetScript(ScriptList.Recommend.ToString());
			return _tuiJianUse;
		}
	}
	private string _changeStr;
	/// <summary>
	/// 更换武器
	/// </summary>
	public string ChangeStr{
		get{
		    _changeStr = StaticGameScripts.GetSceneScript(SceneList.Task.ToString()).GetScript(ScriptList.ChangeWeapon.ToString());
			return _changeStr;}
	}
	private string _btnStartStr;
	/// <summary>
	/// 开始战斗
	/// </summary>
	public string BtnStartStr{
		get{
			_btnStartStr =StaticGameScripts.GetSceneScript(SceneList.Task.ToString()).GetScript(ScriptList.Start.ToString());
			return _btnStartStr;
		}
	}
	
	 
	public int TuiJianID  {get;set;}
	
	public List<string> TaskNumbers  {get;set;}
	public List<string> TaskTokenCount  {get;set;}
	
	public List<Texture> TaskMissionPics{get;set;}
	public List<string> LevelMissionStrs{get;set;}
	
	public Texture TuiJianWuQi {get;set;}
	public string TuijianWuQiStr {get;set;}
	public ShopCategory TuijianCategory {get;set;}
	public GameObject PanelSelf {get;set;}
	public List<Texture> taskToken{ get; set; }
	public WeaponData weaponData{get;set;}
	public List<bool> PerfectPicShow{
		get{
			return perfectPic;
		}
		set{
			perfectPic=value;
		}
	}
	public string TaskDes{
		get{
			return taskDes;
		}
		set{
			taskDes = value;
		}
	}
	/// <summary>
	/// Registers the new instance with the SelectLevelEventHandle on the eventHandle object, so
	/// that object must exist when this is built.
	/// </summary>
	public LevelTaskPanelData(){
		GameObject.Find("eventHandle").GetComponent<SelectLevelEventHandle>().SetLevelTaskPanelData(this);
	}
	
	public void OpenWindow(){
		// Hides task rows beyond the number of pictures, counting down from 3. With 1 picture,
		// TaskContents3 and TaskContents2 are hidden; with 3, none are.
		for(int i=3;i>TaskMissionPics.Count;i--){
			GameObject temp = GameObject.Find("TaskContents"+i);
			// The rows are kept in a list because GameObject.Find does not return inactive
			// objects, so CloseWindow could not find them again by name.
			TaskBouques.Add(temp);
			temp.SetActive(false);
		}
		PanelSelf.GetComponent<TweenPosition>().enabled = true;
    }
	
	/// <summary>
	/// Reactivates every row hidden by OpenWindow before moving the panel up to y 1200.
	/// </summary>
	public void CloseWindow(){
		for(int i=0;i<TaskBouques.Count;i++){
			TaskBouques[i].SetActive(true);
		}
		PanelSelf.transform.localPosition = new Vector3(0f,1200f,-180f);
	}
}
