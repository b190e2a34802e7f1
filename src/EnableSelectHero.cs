/*
 * Drives the hero selection screen. On start it frees unused assets, keeps the shared background
 * music running, fills the localized button labels and the gold, diamond, level and experience
 * bar, then shows a default hero. HeroBtnOnClick is the central path, called here and from
 * EventHandleFunction.SelectHero. It removes the previous Player-tagged model, refreshes the four
 * portrait buttons, reads the chosen hero from the HeroHome component, places its model at
 * HeroPoint and fills the name, story, unlock hint and skill slots. The lock state then decides
 * which handler the start button names and whether the shop button takes taps.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 此类用于在choosehero界面上面生成预制的hero角色
/// </summary>
public class EnableSelectHero : MonoBehaviour 
{
	/// <summary>
	/// Portrait lists are indexed by hero id minus one, so ids 1 to 4 map to slots 0 to 3.
	/// UnLockPic is the lock overlay and ClickAfter the selection highlight.
	/// </summary>
	public List<UITexture> UnLockPic;
	public List<UITexture> HeroPic;
	public List<UISprite> ClickAfter;
	public GameObject HeroPoint;
	
	public UILabel goldNum;
	public UILabel diamondNum;
	public UILabel levelNum;
	public UITexture ExpHead;
	public UITexture Exp;
	public UILabel showExp;
	public UILabel heroName;
	
	public UILabel [] skillStrs;
	public UITexture [] skills;
	public UILabel storystr;

	public UILabel btnWordShop;
	public UILabel btnWordStart;
	public UILabel StoryTitle;
	public UILabel get;
	public UITexture RTexture;
	public UILabel where;
	
	/// <summary>
	/// Id of the hero last shown. HeroBtnOnClick sets it before calling LockChangeBtnState, which
	/// reads it to hide the price icon and label for hero 2.
	/// </summary>
	private int clickedHeroID;
	
	void Awake()
	{
		// Runs before Start and releases assets that nothing references any more.
		Resources.UnloadUnusedAssets();
	}
	// Use this for initialization
	void Start () 
	{
		Debug.Log(" Static Game data count =" + StaticGameData.SceneDatas.Count);
		// The GlobalData object carries the music between scenes, so it is only started when
		// silent and a playing track is not restarted.
		if(! GameObject.Find("GlobalData").audio.isPlaying)
		{
			GameObject.Find("GlobalData").audio.Play();
		}
		
		StartCoroutine(CheckNetwork.Instance.Check());
		
		// 比賽－選人（比賽） 
		StoryTitle.text = StaticGameScripts.GetSceneScript("SelectCharacter").GetScript("Story");
		btnWordShop.text= StaticGameScripts.GetSceneScript("SelectCharacter").GetScript("Shop");
		btnWordStart.text = StaticGameScripts.GetSceneScript("SelectCharacter").GetScript("Start");
		
		ShowGoldDFILevel();
		
		// A non-zero defaultCharID from the scene info takes priority. Zero means none is set, and
		// the stored selectedCharID is shown instead.
		if(GlobalPlayerInfo.Instance.selectCharSceneInfo.defaultCharID != 0)
		{
			Debug.Log("defaultCharID=" + GlobalPlayerInfo.Instance.selectCharSceneInfo.defaultCharID);
			this.HeroBtnOnClick(GlobalPlayerInfo.Instance.selectCharSceneInfo.defaultCharID);
		}
		else
		{
			this.HeroBtnOnClick(PlayerStoreData.Instance.selectedCharID);
			Debug.Log("PlayerStoreData.Instance.selectedCharID=" + PlayerStoreData.Instance.selectedCharID);
		}
	}
	
	/// <summary>
	/// 当选择角色时触发
	/// 每一个角色应该含有信息包括：角色id＼角色名称＼角色的描述＼解锁条件＼角色技能＼是否解锁
	/// 角色资产包括：角色技能的图片＼角色解锁条件的图片
	/// </summary>
	/// <param name="btnID">
	/// A <see cref="System.Int32"/>
	/// </param>
	public void HeroBtnOnClick(int btnID)
	{
		//销毁上次的角色模型
		if(GameObject.FindGameObjectWithTag("Player") != null)
		{
			DestroyImmediate(GameObject.FindGameObjectWithTag("Player"));
		}
		
		//首先更新角色选择按钮
		this.UpdateFourHeroButton();
		//高亮上一次选择的按钮
		this.HeroOnClick(btnID);
		
		//从输入参数中加载每个角色的信息对象（worldMap上没有用到）
		HeroHome myData = this.GetComponent<HeroHome>();
		myData.HeroId = btnID;
		// This must be assigned before LockChangeBtnState runs below, because that method branches
		// on it.
		this.clickedHeroID = btnID;
		
		//设置人物的human
		HeroMan targetHero = myData.AllHero;
		heroName.text = targetHero.Name;
		
		this.storystr.transform.localScale = new Vector3(25f, 25f, 1f);
		this.storystr.lineWidth = 252;
		this.storystr.text = targetHero.Des;
		
		this.SettingUnLockCondition(btnID);
		
		// The model copies HeroPoint's local position and rotation. Only hero 1 uses a fixed 0.45
		// scale instead of HeroPoint's scale.
		targetHero.HeroModel.transform.localPosition = this.HeroPoint.transform.localPosition;
		
		targetHero.HeroModel.transform.localRotation = this.HeroPoint.transform.localRotation;
		if(btnID == 1)
		{
			targetHero.HeroModel.transform.localScale = new Vector3(0.45f, 0.45f, 0.45f);
		}
		else
		{
			targetHero.HeroModel.transform.localScale = this.HeroPoint.transform.localScale;
		}
		
		//锁住的角色设置颜色
		if(targetHero.IsLock)
		{
			// Locked heroes are drawn near black: every skinned mesh under the model gets the
			// colour (0.1, 0.1, 0.1).
			SkinnedMeshRenderer [] arr = (targetHero.HeroModel).GetComponentsInChildren<SkinnedMeshRenderer>();
			for(int i = 0; i < arr.Length; i++)
			{
				arr[i].renderer.material.color = new Color(0.1f, 0.1f, 0.1f, 1f);
			}
		}
		
		//根据是否解锁更新选择button状态
		this.LockChangeBtnState(targetHero.IsLock);
		
		// index starts at -1 and is incremented first, so skill i fills skillStrs[i] and
		// skills[i]. A hero with more skills than slots would index past these arrays.
		int index = -1;
		foreach(SkillDataInfo sd in targetHero.SkillItems)
		{
			index ++;
			this.skillStrs[index].lineWidth = 150;
			this.skillStrs[index].multiLine = true;
			this.skillStrs[index].text = sd.SkillDes;
			this.skills[index].mainTexture = sd.SkillPic;
		}
	}
	
	/// <summary>
	/// 根据角色的解锁状态：改变开始按钮的状态
	/// </summary>
	/// <param name="isLock">
	/// A <see cref="System.Boolean"/>
	/// </param>
	private void LockChangeBtnState(bool isLock)
	{
		((BoxCollider)this.btnWordShop.transform.parent.gameObject.GetComponent<BoxCollider>()).enabled = !isLock;
		
		// The shop button's collider is enabled only for unlocked heroes. When the hero is locked,
		// the start button shows the unlock text and its UIButtonMessage names UnLockClick;
		// otherwise it names StartClick again.
		if(isLock)
		{
			this.btnWordStart.text = StaticGameScripts.GetSceneScript("SelectCharacter").GetScript("ToUnlock");
			this.btnWordStart.transform.parent.GetComponent<UIButtonMessage>().functionName = "UnLockClick";
			this.btnWordShop.transform.parent.gameObject.GetComponentInChildren<UISprite>().spriteName = "btn_button1_1";
			
			this.get.GetComponent<UILabel>().enabled = true;
			
			// Hero 2 has no price icon or label, matching SettingUnLockCondition. These flags are
			// set after that method runs, so they decide the final visibility.
			if(this.clickedHeroID == 2)
			{
				this.RTexture.GetComponent<UITexture>().enabled = false;
				this.where.GetComponent<UILabel>().enabled = false;
			}
			else
			{
				this.RTexture.GetComponent<UITexture>().enabled = true;
				this.where.GetComponent<UILabel>().enabled = true;
			}
		}
		else
		{
			this.get.GetComponent<UILabel>().enabled = false;
			this.RTexture.GetComponent<UITexture>().enabled = false;
			this.where.GetComponent<UILabel>().enabled = false;
			
			this.btnWordStart.text = StaticGameScripts.GetSceneScript("SelectCharacter").GetScript("Start");
			this.btnWordStart.transform.parent.GetComponent<UIButtonMessage>().functionName = "StartClick";
			this.btnWordShop.transform.parent.gameObject.GetComponentInChildren<UISprite>().spriteName = "btn_button1_0";
		}
	}
	
	/// <summary>
	/// 根据角色的解锁状态：更新角色按钮的状态
	/// </summary>
	public void UpdateFourHeroButton()
	{
		// Only unlocked heroes are changed: the overlay and highlight are hidden and the portrait
		// moves to z -1. Locked entries are left as they are, and HeroOnClick then re-enables the
		// chosen highlight.
		CharacterStoreData [] charDatas = PlayerStoreData.Instance.charData;
		foreach(CharacterStoreData charData in charDatas)
		{
			if(!charData.isLocked)
			{
				this.UnLockPic[charData.charID - 1].enabled = false;
				this.HeroPic[charData.charID - 1].transform.localPosition = new Vector3(0, 0, -1);
				this.ClickAfter[charData.charID -1].enabled = false;
			}
		}
	}
	
	/// <summary>
	/// 高亮选中的角色按钮
	/// </summary>
	/// <param name='btnid'>
	/// Btnid.
	/// </param>
	public void HeroOnClick(int btnid)
	{
		// Turns on only the highlight at btnid - 1. An id of 0, or one above the list count,
		// lights none.
		for(int i = 0; i < ClickAfter.Count; i++)
		{
			if(i == btnid - 1)
			{
				this.ClickAfter[i].enabled = true;
			}
			else
			{
				this.ClickAfter[i].enabled = false;
			}
		}
	}
	
	public void ShowGoldDFILevel()
	{
		this.goldNum.text = PlayerStoreData.Instance.Gold.ToString();
		this.diamondNum.text = PlayerStoreData.Instance.Diamond.ToString();
		this.levelNum.text = PlayerStoreData.Instance.Level.ToString();
		
		float w = 0;
		float x = 0;
		float per = 0;
		
		// At or above MaxLevel the stored level is clamped to MaxLevel, and the bar is shown full
		// with the text Max.
		if(PlayerStoreData.Instance.Level >= CsConst.MaxLevel)
		{
			PlayerStoreData.Instance.Level = CsConst.MaxLevel;
			per = 1;
			this.showExp.text = "Max";
		}
		else
		{
			// Progress is Exp divided by the experience needed for the current level. For example,
			// 70 of 200 gives 0.35 and the text 35%.
			per = ((float)PlayerStoreData.Instance.Exp) / StaticGameData.GetLevelExp(PlayerStoreData.Instance.Level);
			
			this.showExp.text = Mathf.FloorToInt(per * 100).ToString() + "%";
		}
		
		// The bar spans 200 units centred on 0. A progress of 0.35 gives width 70 and head x -30,
		// and a full bar gives width 200 and x 100. A width of 0 is raised to 0.1 so the scale
		// never becomes zero.
		w = per * 200;
		x = w - 100;
		
		if(w <= 0)
		w = 0.1f;
		
		ExpHead.transform.localPosition = new Vector3(x, 5, -0.8f);
		Exp.transform.localScale = new Vector3(w, 38, 1);
	}
	
	private void SettingUnLockCondition(int heroId)
	{
		// Hero 2 shows only the FinishScene3 text, hero 1 shows nothing, and every other id shows
		// Gain plus a price line.
		if(heroId == 2)
		{
			this.get.transform.localPosition = new Vector3(25, 0, 0);
			this.get.transform.localScale = new Vector3(30, 30, 1);
			
			this.RTexture.enabled = false;
			this.where.enabled = false;
			
			this.get.text = StaticGameScripts.GetSceneScript("SelectCharacter").GetScript("FinishScene3");
		}
		else if(heroId == 1)
		{
			this.get.text = string.Empty;
			this.where.text = string.Empty;
			this.RTexture.enabled = false;
		}
		else
		{
			this.get.gameObject.transform.localPosition = new Vector3(-55, 0, 0);
			this.get.gameObject.transform.localScale = new Vector3(30, 30, 1);
			this.get.text = StaticGameScripts.GetSceneScript("SelectCharacter").GetScript("Gain");
			this.RTexture.enabled = true;
			this.where.enabled = true;
			
			this.where.transform.localPosition = new Vector3(25, 15, 0);
			this.where.transform.localScale = new Vector3(30, 30, 1);
			// The price text is X, then UnLockStr at heroId - 1, then the ToUnlock text. For
			// example, hero 3 reads UnLockStr[2].
			this.where.text = "X" + CsConst.UnLockStr[heroId -1] + StaticGameScripts.GetSceneScript("SelectCharacter").GetScript("ToUnlock");
		}
	}
	
	private void TuiSongAD()
	{
		// This applies only to players without a first charge. Once scene 2 is accessible and map
		// 202 is finished, the sign panel always opens. Otherwise Random.Range(1, 11) returns 1 to
		// 10, and values 1 to 3 open it, a 3 in 10 chance. GiftBagClick still needs exactly one
		// touch to open it.
		if(!PlayerStoreData.Instance.HasFirstCharge)
		{
			if(PlayerStoreData.Instance.IsSceneAccessable(2) && PlayerStoreData.Instance.IsMapFinished(202))
			{
				GameObject.Find("EventHandle").GetComponent<EventHandleFunction>().GiftBagClick();
			}
			else
			{
				int value = Random.Range(1, 11);
				if(value <= 3)
				{
					GameObject.Find("EventHandle").GetComponent<EventHandleFunction>().GiftBagClick();
				}
			}
		}
	}
}
