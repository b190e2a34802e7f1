/*
 * Builds and keeps up a prize wheel whose slot list (itemsDataList) is the shared state most
 * methods read and change in place. Awake loads five level pools from ProductionBoutiques, then
 * either restores the saved slot list from XML or draws a fresh one of 4+4+4+2+2 = 16 slots, and
 * turns the slots into BoutiqueItem display entries. Changing methods usually rebalance Odds
 * toward a total of 1, save the list with SaveTempItemToXml and rebuild LuckyBoutiques. Shielding
 * marks level 1 and 2 slots so ComputeBoutiqueByOdds skips them, and moves the probability gap
 * onto level 3 slots. After a win, GetInfomUpdateWheelData refills the won slot from the pools
 * within per-level caps.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Xml;
using System.Linq;

public class BoutiqueStoreHouseManager : MonoBehaviour {
	/// <summary>
	/// PositionNumber of the slot whose Id is 14, set by InitItemsDataList and RecoverTempItem; it
	/// stays 0 if no such slot is met.
	/// </summary>
	public int FirstPrizePosition;
	/// <summary>
	/// Set true by RecoverTempItem when any restored slot is shielded; nothing here sets it back to
	/// false.
	/// </summary>
	public bool IsShiedState;
	private List<TempItem> oneLevel;
	private List<TempItem> twoLevel;
	private List<TempItem> threeLevel;
	private List<TempItem> fourLevel;
	private List<TempItem> fiveLevel;
	private List<TempItem> itemsDataList;
	//存着一个轮盘的抽到的data
	public List<BoutiqueItem> LuckyBoutiques;
	/// <summary>
	/// Index 0..4 holds the pools for levels 1..5; InitItemsDataList reads it by level minus one.
	/// </summary>
	private List<List<TempItem>> MainList;
	private List<Texture> _listTure;
	private ProductionBoutiques production;
	/// <summary>
	/// Upper limit of slots per level (key = level) checked when a won slot is refilled; for
	/// example, level 4 may hold at most 3 slots.
	/// </summary>
	private Dictionary<int,int> LevelCapDatas;
	private Dictionary<int,int> levelCounts;
	private void Awake(){
		FirstPrizePosition = 0;
		LevelCapDatas = new Dictionary<int, int>();
		LevelCapDatas.Add(1,5);
		LevelCapDatas.Add(2,4);
		LevelCapDatas.Add(3,5);
		LevelCapDatas.Add(4,3);
		LevelCapDatas.Add(5,3);
		LuckyBoutiques = new List<BoutiqueItem>();
		MainList = new List<List<TempItem>>();
		// Needs scene objects named LuckWheel and Wheel. The pools must be loaded before the
		// restore or draw below, because both read them.
		production = GameObject.Find("LuckWheel").GetComponent<ProductionBoutiques>();
		_listTure = GameObject.Find ("Wheel").GetComponent<LuckyWheelController>().backPic;
		oneLevel = production.GetAssignLevelTempItem("1");
		twoLevel = production.GetAssignLevelTempItem("2");
		threeLevel = production.GetAssignLevelTempItem("3");
		fourLevel = production.GetAssignLevelTempItem("4");
		fiveLevel = production.GetAssignLevelTempItem("5");
		MainList.Add(oneLevel);
		MainList.Add(twoLevel);
		MainList.Add(threeLevel);
		MainList.Add(fourLevel);
		MainList.Add(fiveLevel);
		bool isOldday  = GetComponent<BoutiqueChecker>().CheckUpdateTime();
		bool hasSaveBefore  = GetComponent<BoutiqueChecker>().IsHasSaveList();

		// Restores only when CheckUpdateTime reports false and a saved list exists; in every other
		// case a fresh wheel is drawn.
		if(!isOldday && hasSaveBefore){   //恢复数据
			itemsDataList = RecoverTempItem();
		}else{                 //重新生成抽取的数据
			Debug.Log("init");
			itemsDataList = InitItemsDataList();
		}
		InitAllBoutiqueList (itemsDataList);
	}

	/// <summary>
	/// Draws distinct-Id copies from each level pool, so later edits to slots never touch pool
	/// entries. On a first run it forces a diamond in, normalizes Odds, shuffles the positions and
	/// saves the result.
	/// </summary>
	public List<TempItem> InitItemsDataList(){

		List<TempItem> returnList = new List<TempItem>();
		List<TempItem> AmongTemp = new List<TempItem>();
		int[] levelCountsList = new int[]{4,4,4,2,2};
		int Num = 0;
		int TempNum = 0;
		for(int i =0;i < levelCountsList.Length;i++){     //随机选出五个tem
			for(int j=0;j < levelCountsList[i];j++){
				TempNum = UnityEngine.Random.Range(0,MainList[i].Count);
				// A duplicate Id repeats the same draw through j--, so each level pool needs at
				// least as many distinct Ids as requested (4, 4, 4, 2, 2), or this loop never
				// ends.
				if(AmongTemp.Exists(t => t.Id == MainList[i][TempNum].Id)){
					j--;continue;
				}
				Num ++;
				AmongTemp.Add(MainList[i][TempNum].Copy());
				AmongTemp[AmongTemp.Count - 1].PositionNumber = Num;
			}
		}
		bool IsOldDay = GetComponent<BoutiqueChecker>().IsHasSaveList();
		// SpecialHandle runs only when IsHasSaveList returns false, that is, when no saved list
		// exists yet.
		if(!IsOldDay){		//判断是新的一天时候进行概率特殊重算
			Debug.Log("特殊处理 时使用");
			AmongTemp = SpecialHandle(AmongTemp);
		}
		// NormalProbabilityClear also saves to XML; the list is saved again further down once the
		// shuffled positions are known.
		NormalProbabilityClear(AmongTemp);
		int RandomNum = 0;
		List<int> listInt = new List<int>();
		// Shuffle by rejection: a random index already taken is drawn again. The item picked on
		// pass i gets position i+1; for example, if index 7 comes up first, that item gets
		// position 1.
		for(int i =0;i < AmongTemp.Count;i++){     //随机把每个temp位置打乱
			RandomNum = UnityEngine.Random.Range(0,AmongTemp.Count);
			if(listInt.Contains(RandomNum)){
				i--;
				continue;
			}
			listInt.Add(RandomNum);
			AmongTemp[RandomNum].PositionNumber = i+1;
			if(AmongTemp[RandomNum].Id == 14){
				FirstPrizePosition = AmongTemp[RandomNum].PositionNumber;
			}
			returnList.Add(AmongTemp[RandomNum]);
		}
		production.SaveTempItemToXml (returnList);        //掷入Xml
		return returnList;
	}

	/// <summary>
	/// Sums Odds over every slot, shielded ones included, and spreads the gap to 1 over the
	/// unshielded level 1 to 3 slots. A total of exactly 1.0 changes nothing. Saves the list either
	/// way.
	/// </summary>
	private void NormalProbabilityClear(List<TempItem> AmongTemp){
		float OddsSum = 0;
		for(int i=0;i<AmongTemp.Count;i++){
			OddsSum += AmongTemp[i].Odds;
		}
		Debug.Log("OddsSum================= " + OddsSum);
		if(OddsSum > 1.0f){
			OddsClearUp(true,AmongTemp,OddsSum);
		}
		if(OddsSum < 1.0f){
			OddsClearUp(false,AmongTemp,OddsSum);
		}
		production.SaveTempItemToXml(AmongTemp);
	}

	/// <summary>
	/// TextrueNum is the index in the list plus one, not the slot's PositionNumber. A ValueNumber
	/// of 10 shows as "X10".
	/// </summary>
	public void InitAllBoutiqueList(List<TempItem> itDataList){
		LuckyBoutiques.Clear();
		for(int i =0;i<itDataList.Count;i++){
			BoutiqueItem bd = new BoutiqueItem();
			bd.TextrueNum = i+1;
			bd.Bouque = LoadBoutiquePic(itDataList[i]);
			bd.Level = itDataList[i].Level;
			bd.Valuenumber = "X"+itDataList[i].ValueNumber.ToString();
			bd.ChildBack= LoadBackTextureByBackColor(itDataList[i].ItemBack);
			LuckyBoutiques.Add(bd);

		}
	}
	/// <summary>
	/// Picks the texture list for the item's level from LuckyWheelController and returns the
	/// texture whose name equals item.Image. Returns null when no name matches, or when the level
	/// is outside 1..5, because the list then stays empty.
	/// </summary>
	public Texture LoadBoutiquePic(TempItem item){
		List<Texture> _BaseTextures = new List<Texture>();
		LuckyWheelController lwc = GameObject.Find ("Wheel").GetComponent<LuckyWheelController> ();
		switch (item.Level){
			case 1:
			_BaseTextures = lwc.levelone;
			break;
			case 2:
			_BaseTextures = lwc.leveltwo;
			break;
			case 3:
			_BaseTextures = lwc.levelthree;
			break;
			case 4:
			_BaseTextures = lwc.levelfour;
			break;
			case 5:
			_BaseTextures = lwc.levelfive;
			break;
		}
		foreach(var one in _BaseTextures){
			if(one.name == item.Image){
				return one;
			}
		}
		return null;
	}

	private List<TempItem> RecoverTempItem(){  //从xml中恢复
		ProductionBoutiques pro_script = GetComponent<ProductionBoutiques>();
		List<TempItem> returnList = new List<TempItem>();
		XmlDocument doc = new XmlDocument();
		// Reads each /TempDatas/TempItem node: the fields come from attributes, ValueNumber comes
		// from the inner text, and ItemBack is worked out again from level and shield state.
		doc.Load(pro_script.FliePath);
		XmlNodeList resultList = doc.SelectNodes("/TempDatas/TempItem");
		int isShiledNumber = 0;
		foreach(XmlNode res in resultList){
			TempItem temp = new TempItem();
			temp.IsShield = bool.Parse(res.Attributes["IsShield"].Value);
			if(temp.IsShield){
				isShiledNumber++;
			}
			temp.Id = int.Parse(res.Attributes["Id"].Value);
			temp.Level = int.Parse(res.Attributes["Level"].Value);
			temp.MainType = int.Parse(res.Attributes["MainType"].Value);
			temp.Type = int.Parse(res.Attributes["Type"].Value);
			temp.Odds = float.Parse(res.Attributes["Odds"].Value);
			temp.ValueNumber = int.Parse(res.InnerText);
			// The bg_ prefix is added so the name can be compared with texture names in
			// LoadBoutiquePic.
			temp.Image = "bg_"+ res.Attributes["Image"].Value;
			temp.ItemBack = LoadBackPicByLevel(temp.Level,temp.IsShield);

			temp.PositionNumber = int.Parse(res.Attributes["PositionNumber"].Value);
			if(temp.Id == 14){
				FirstPrizePosition = temp.PositionNumber;
			}
			returnList.Add(temp);
		}
		// Any one shielded slot turns on the Tu_GetLuck texture and marks the shielded state.
		if(isShiledNumber > 0){
			GameObject.Find("Tu_GetLuck").GetComponent<UITexture>().enabled = true;
			IsShiedState = true;
		}

		return returnList;
	}

	//读取后面背景图片
	private Texture LoadBackTextureByBackColor(BackColor color){
		switch(color){
			case BackColor.redPic:
				return _listTure[0];
			case BackColor.orangePic:
				return _listTure[1];
			case BackColor.greenPic:
				return _listTure[2];
			case BackColor.grayPic:
				return _listTure[3];
		}
		return null;
	}

	/// <summary>
	/// Draws a whole new wheel. Without the luck option, level 1 and 2 slots are unshielded; with
	/// it, they are shielded through SelectLevelDaYuTwo. Odds are not rebalanced here after the
	/// shield state changes.
	/// </summary>
	public void UpdateBoutiqueinLuckWheel(bool isImproveLuck = false){
		List<TempItem> returnTempList = new List<TempItem>();
		if(!isImproveLuck){
			Debug.Log("没有提升幸运的刷新");
			returnTempList = InitItemsDataList();
			foreach(var tem in returnTempList){
				if(tem.Level == 2 || tem.Level == 1){
					tem.IsShield = false;
					tem.ItemBack = LoadBackPicByLevel(tem.Level,false);
				}
			}

		}else{
			Debug.Log("提升幸运的刷新");
			returnTempList = SelectLevelDaYuTwo(InitItemsDataList());
		}
		itemsDataList.Clear();
		itemsDataList = returnTempList;
		// InitItemsDataList has already saved; this save stores the changed shield state and
		// backgrounds.
		production.SaveTempItemToXml(itemsDataList);
		InitAllBoutiqueList (itemsDataList);

	}

	//屏蔽1和2的时候的背景图片
	private BackColor LoadBackPicByLevel(int level,bool IsShield){
		switch(level){
			case 1: case 2:
			if(IsShield){
				return BackColor.grayPic;
			}else{
				return BackColor.greenPic;
			}
			case 3:
			return BackColor.orangePic;
			case 4: case 5:
			return BackColor.redPic;
		}
		return BackColor.grayPic;
	}

	public void ShieldLowLevelBoutique(){      //对低奖励的进行屏蔽
		foreach(var item in itemsDataList){
			if(item.Level == 2 || item.Level == 1){
				item.IsShield = true;
				item.ItemBack = LoadBackPicByLevel(item.Level,true);
			}
		}
		// ShieldProbabilityClear marks the same slots again and saves on its own; this method then
		// saves once more and rebuilds the display.
		ShieldProbabilityClear();
		production.SaveTempItemToXml(itemsDataList);
		InitAllBoutiqueList (itemsDataList);
	}

	/// <summary>
	/// Only clears the shield flags and backgrounds; Odds stay as they are, and
	/// UnShieldProbabilityClear changes level 3 Odds as its own step.
	/// </summary>
	public void CloseShieldLowLevelBoutique(){     //对低奖励的屏蔽进行取消
		Debug.Log("取消屏蔽");
		foreach(var item in itemsDataList){
			if(item.Level == 2 || item.Level == 1){
				item.IsShield = false;
				item.ItemBack = LoadBackPicByLevel(item.Level,false);
			}
		}
		production.SaveTempItemToXml(itemsDataList);
		InitAllBoutiqueList (itemsDataList);
	}
// &&&&&&&&&&&&&&&&&&&&概率类
	public void ShieldProbabilityClear(){
		Debug.Log("得到通知平概率");
		// AmongDataCount and OddsSum cover only slots outside levels 1 and 2. The low-level slots
		// are marked shielded along the way.
		int AmongDataCount = 0;
		Dictionary<int,int> countlevel = new Dictionary<int, int>();
		float OddsSum = 0;
		foreach(var T in itemsDataList){                   //得到1和2级的概率总量
			if(T.Level == 2 || T.Level == 1){
				T.IsShield = true;
				T.ItemBack = LoadBackPicByLevel(T.Level,true);
			}else{
				AmongDataCount ++;
				OddsSum += T.Odds;
				if(countlevel.ContainsKey(T.Level)){
					countlevel[T.Level] ++;
				}else{
					countlevel.Add(T.Level,1);
				}
			}
		}
		int BuCount = 0;
		foreach(var C in countlevel.Keys){
			if((BuCount - C) < 0 ){
				BuCount = C;
			}
		}
		if(OddsSum > 1)
		{
			foreach(var item in itemsDataList){              //对3级进行补平
				if(item.Level == 3){
					float buOdds = OddsSum - 1;
					// Unshielded count minus the level 4 and 5 counts, which gives the number of
					// level 3 slots. Example: slots at levels 3,3,3,3,4,4,5,5 and OddsSum 0.6 give
					// 4, so each level 3 slot gains 0.1. With no level 3 slot, this line is never
					// reached.
					float buCheck = (AmongDataCount - ((countlevel.ContainsKey(4) ? countlevel[4] : 0) + (countlevel.ContainsKey(5) ? countlevel[5] : 0)));
					Debug.Log("BuCount 剩下的个数 ====" + buCheck);
					item.Odds -= buOdds / buCheck;
				}
			}
		}
		else if(OddsSum < 1){
			foreach(TempItem item in itemsDataList){
				if(item.Level == 3){
					float buOdds = 1 - OddsSum;
					float buCheck = (AmongDataCount - ((countlevel.ContainsKey(4) ? countlevel[4] : 0) + (countlevel.ContainsKey(5) ? countlevel[5] : 0)));
					item.Odds += buOdds / buCheck;
				}
			}
		}
		production.SaveTempItemToXml(itemsDataList);

	}

	/// <summary>
	/// Divides each level 3 slot's Odds by 3, so 0.3 becomes 0.1, then saves and rebuilds the
	/// display.
	/// </summary>
	public void UnShieldProbabilityClear(){
		foreach(var L in itemsDataList){
			if(L.Level == 3){                   //屏蔽时只有3级补上了1和2级的概率
				L.Odds /= 3;
			}
		}
		production.SaveTempItemToXml(itemsDataList);
		InitAllBoutiqueList (itemsDataList);
	}

	/// <summary>
	/// Roulette pick over unshielded slots in list order. Example: Odds 0.5, 0.3, 0.2 and a draw of
	/// 0.6 leave 0.1 after the first slot and -0.2 after the second, so the second slot is
	/// returned. If the draw is larger than the unshielded total, it draws again, so at least one
	/// unshielded slot with positive Odds is needed.
	/// </summary>
	public TempItem ComputeBoutiqueByOdds(){         //概率计算出对应是奖励
		float ChangeOdds;
		TempItem tempReturn;
		while (true) {
			ChangeOdds = UnityEngine.Random.Range(0f,1f);
			foreach(TempItem item in itemsDataList){
				if(item.IsShield == false){
					ChangeOdds -= item.Odds;
					if(ChangeOdds <= 0){
						tempReturn = item;
						return tempReturn;	
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Finds the won slot by PositionNumber and copies the fields of a pool entry into it, keeping
	/// its PositionNumber. Then it rebalances Odds with the shield or the normal rule, rebuilds the
	/// display and saves.
	/// </summary>
	public void GetInfomUpdateWheelData(int boutiqueNum,bool isImproveLuck = false){

		Debug.Log("抽完奖品之后刷一个奖品替代之前的奖品");
		if(isImproveLuck){
			UnShieldProbabilityClear();
		}
		foreach(var Ti in itemsDataList){
			if(Ti.PositionNumber == boutiqueNum){
				// Level counts are taken while the won slot is still in the list, so the won
				// slot's own level counts toward its cap.
				TempItem rebackTemp = RandomElementByLevelCount(itemsDataList,isImproveLuck);
				Ti.Id = rebackTemp.Id;
				Ti.Image = rebackTemp.Image;
				Ti.IsShield = rebackTemp.IsShield;
				Ti.ItemBack = rebackTemp.ItemBack;
				Ti.Level = rebackTemp.Level;
				Ti.MainType = rebackTemp.MainType;
				Ti.Odds = rebackTemp.Odds;
				Ti.Type = rebackTemp.Type;
				Ti.ValueNumber = rebackTemp.ValueNumber;
			}	
		}
		if(isImproveLuck){
			ShieldProbabilityClear();
		}else{
			NormalProbabilityClear(itemsDataList);
		}

		
		//itemsDataList 重新保存
		InitAllBoutiqueList(itemsDataList);
		production.SaveTempItemToXml(itemsDataList);
	}


	/// <summary>
	/// Returns the pool entry itself, not a copy; for a level outside 1..5 it returns null.
	/// </summary>
	private TempItem RandomElement(int level){
		switch (level){
			case 1:
			return oneLevel[UnityEngine.Random.Range(0,oneLevel.Count)];
			case 2:
			return twoLevel[UnityEngine.Random.Range(0,twoLevel.Count)];
			case 3:
			return threeLevel[UnityEngine.Random.Range(0,threeLevel.Count)];
			case 4:
			return fourLevel[UnityEngine.Random.Range(0,fourLevel.Count)];
			case 5:
			return fiveLevel[UnityEngine.Random.Range(0,fiveLevel.Count)];
		}
		return null;
	}


	/// <summary>
	/// The integer Random.Range excludes its upper bound, so the normal case draws levels 1 to 4
	/// and the luck case draws levels 3 or 4; level 5 is never drawn. A candidate is accepted when
	/// its level already appears on the wheel, one more slot stays within LevelCapDatas, and its Id
	/// is not already present. Example: four level 3 slots with cap 5 give 5 &lt;= 5, so it is
	/// accepted.
	/// </summary>
	private TempItem RandomElementByLevelCount(List<TempItem> itemsDataList,bool isImproveLuck = false){   //不超出上限的奖励个数
		levelCounts = new Dictionary<int, int>();
		Debug.Log("这里是没有提升幸运的随机");
		foreach(var T in itemsDataList){
			if(levelCounts.ContainsKey(T.Level)){
				levelCounts[T.Level] ++;
			}else{
				levelCounts.Add(T.Level,1);
			}
		}
		TempItem TItem = new TempItem();
		int count;
		for(int i= 0;i<20;i++){     //随机个数。 最多20次
			if(!isImproveLuck){
				TItem = RandomElement(UnityEngine.Random.Range(1,5));
			}else{
				TItem = RandomElement(UnityEngine.Random.Range(3,5));
			}

			if(levelCounts.ContainsKey(TItem.Level)){
				count = levelCounts[TItem.Level];
				count++;
				if((LevelCapDatas[TItem.Level] >= count) && !itemsDataList.Exists(x => x.Id == TItem.Id)){
					return TItem;
				}
			}else{
				continue;
			}
		}
		// After 20 rejected draws, a level 3 or 4 entry is returned without checking the cap or
		// the Id.
		Debug.Log("统计中没有该等级");
		return RandomElement (UnityEngine.Random.Range(3,5));     //如果没有当前随机值，随机出一个3个或者4个等级的
	}
	/// <summary>
	/// changeCount counts unshielded level 1 to 3 slots. smallChange and bigChange have the same
	/// size with opposite sign, so both branches move the total toward 1. Example: a total of 1.12
	/// over 12 slots takes 0.01 off each one. With no matching slot the quotient is not finite, but
	/// no slot is changed.
	/// </summary>
	private void OddsClearUp(bool isBig,List<TempItem> listItem,float oddsSum){
		int changeCount = listItem.Count(x => x.IsShield != true && (x.Level == 1 || x.Level == 2 || x.Level == 3));
		float smallChange = (oddsSum - 1.0f) / changeCount;
		float bigChange = (1.0f - oddsSum) / changeCount;
		if(isBig){
			foreach(var item in listItem){
				if(item.IsShield != true){
					if(item.Level == 1 || item.Level == 2 || item.Level == 3)
					{
						item.Odds = item.Odds - smallChange;
					}
				}
			}			
		}else{
			foreach(var item in listItem){
				if(item.IsShield != true){
					if(item.Level == 1 || item.Level == 2 || item.Level == 3){
						item.Odds = item.Odds + bigChange;
					}
				}
			}
		}
	}

	/// <summary>
	/// Weighted pick from the level 5 pool through UnitRandomItem.
	/// </summary>
	public TempItem TaskBoutiqueByOdds(){
		return UnitRandomItem(fiveLevel);
	}


	/// <summary>
	/// Searches only the level 5 pool; returns null when the Id is not there.
	/// </summary>
	public TempItem GetPrizeByfiveLevelId(int id){
		foreach(var some in fiveLevel){
			if(some.Id == id){
				return some;
			}
		}
		return null;
	}


	/// <summary>
	/// Changes initList in place and returns that same list.
	/// </summary>
	private List<TempItem> SelectLevelDaYuTwo(List<TempItem> initList){
		foreach(var item in initList){
			if(item.Level == 2 || item.Level == 1){
				item.IsShield = true;
				item.ItemBack = LoadBackPicByLevel(item.Level,true);
			}
		}
		return initList;
	}

	/// <summary>
	/// Scales each Odds by the total so the weights add up to 1; for example, 2, 1, 1 become 0.5,
	/// 0.25, 0.25. A rounding remainder left after the loop leads to a new draw. Needs a non-empty
	/// list with a positive total.
	/// </summary>
	private TempItem UnitRandomItem(List<TempItem> temp){
		float sum = 0;
		for(int i=0;i<temp.Count;i++){
			sum += temp[i].Odds;
		}
		List<float> oddsList = new List<float>();
		for(int i=0;i<temp.Count;i++){
			float any = temp[i].Odds/sum;
			oddsList.Add(any);
		}
		float jonsOdds;
		while(true){
		jonsOdds = UnityEngine.Random.Range(0f,1f);
			for(int i=0;i<oddsList.Count;i++){
				jonsOdds -= oddsList[i];
				if(jonsOdds <= 0){
					return temp[i];
				}
			}
		}
	}

	/// <summary>
	/// Needs at least one level 3 slot, because downData[0] is read. If no level 3 slot has Id 14,
	/// the first level 3 slot is replaced in both lists by a new Id 14 item. Its PositionNumber is
	/// left unset; the shuffle in InitItemsDataList assigns it.
	/// </summary>
	private List<TempItem> SpecialHandle(List<TempItem> oldList){
		//获取前三个Temp是level 3级别的
		List<TempItem> downData = new List<TempItem>();
		for(int i=0;i<oldList.Count;i++){
			if(oldList[i].Level == 3){
				downData.Add(oldList[i]);
			}
		}

		Debug.Log("level==3  de  count|" + downData.Count);
		//因为第一次进来前三个固定为 钻石1  金币5 还有宝箱不固定
		if(!checkWantBoutique(downData,14)){    //如果没有钻石进来的话，就强制置换
			oldList[oldList.IndexOf(downData[0])] = downData[0] = new TempItem();
			downData[0].Id = 14;
			downData[0].Image = "bg_diamond";
			downData[0].IsShield = false;
			downData[0].ItemBack = BackColor.orangePic;
			downData[0].Level = 3;
			downData[0].MainType = 1;
			downData[0].Odds = 0.02157f;
			downData[0].Type = 2;
			downData[0].ValueNumber = 10;
		}

		//把随机下来的reDownData重新替换进oldList;
		for(int i=0;i<downData.Count;i++){
			for(int j=0;j<oldList.Count;j++){
				if(oldList[j].Id == downData[i].Id){
					oldList[j] = downData[i];
				}
			}
		}
		return oldList;
	}

	/// <summary>
	/// Linear search; returns true as soon as any entry has the given Id.
	/// </summary>
	private bool checkWantBoutique(List<TempItem> firstChou,int id){   //第一次抽到钻石
		for(int check = 0;check <firstChou.Count;check++){
			if(firstChou[check].Id == id){
				return true;
			}
		}
		return false;
	}
}
