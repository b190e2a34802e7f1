/*
 * Stores all persistent player progress in one object, XML-serialized through a Rijndael
 * CryptoStream to PlayerData.xml under the persistent data path. Instance loads the file on first
 * access or, when none exists, builds a new-player state with four characters, one starting map
 * and two guns. Gold and Diamond are kept only as encrypted strings and are decrypted on every
 * read. The Level, Exp, Gold and Diamond setters raise change events. Map progress lives in
 * mapData, with a lazily built per-scene index, MapAccess, that UnlockMap keeps in step.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Xml.Serialization;
using System.Collections.Generic;

[System.Serializable]
public class PlayerStoreData {
    
  [XmlAttribute]
public string cryptgold = string.Empty;

[XmlAttribute]
public string cryptdiamond = string.Empty;

  [XmlAttribute]
  [Obsolete("Use Exp Instead (for other class)")]
  public int exp = 0;
  
  [XmlAttribute]
  [Obsolete("Use Level Instead (for other class)")]
  public int level = 1;
  
  [XmlAttribute]
  public int selectedCharID = 1;
  [XmlAttribute]
  public bool endlessModeUnlocked = false;
  
  [XmlAttribute]
  public byte specSignCount = 0;
  
  [XmlAttribute]
  public int maxFinishedMapID = -1;
  
  /// <summary>
  /// XmlIgnore keeps these wrapper properties out of the file; the fields they wrap are the ones
  /// saved.
  /// </summary>
  [XmlIgnore]
  public int Level
  {
      get {    return level;  }
      // Counter is told only when the level rises. onLevelChanged fires on every set, even when
      // the value is unchanged.
      set {   if (value > level && Instance != null){ Counter.OnCharLvlup(value); }  level = value;  if (onLevelChanged != null){ onLevelChanged(value); }}
  }
  [XmlIgnore]
  public int Exp
  {
      get {    return exp;  }
      set {   exp = value; if (onExpChanged != null){ onExpChanged(value); }    }
  }
  [XmlIgnore]
  public int Gold
  {
      // An empty string is first replaced with an encrypted 0 and the getter returns 0. A value
      // that fails to decrypt or parse is logged and likewise reset to 0, so reads never throw.
      get {
        try
        {
          if(cryptgold == string.Empty)
          {
            cryptgold = Crypt.Encrypt(0+string.Empty,"gold");
            return 0;
          }
          return (int)int.Parse(Crypt.Decrypt(cryptgold,"gold"));  
        }
        catch (Exception e)
        {
          UnityEngine.Debug.Log(e.ToString());
          cryptgold = Crypt.Encrypt(0+string.Empty,"gold"); 
          return 0;  
        }
          
            
        }
      // Only an increase is reported to Counter, as the difference: going from 100 to 150 reports
      // 50. Every set re-encrypts the value and raises onGoldChanged.
      set {
      if(value>this.Gold){

        Counter.OnGetGold(value-this.Gold);
      }
        cryptgold = Crypt.Encrypt(value.ToString(),"gold");
          if (onGoldChanged != null){ onGoldChanged(value); }    
    }
  }
  
  [XmlIgnore]
  public int Diamond
  {
      get {
        try
        {
          if(cryptdiamond == string.Empty)
          {
            cryptdiamond = Crypt.Encrypt(0+string.Empty,"diamond");
            return 0;
          }
          return (int)int.Parse(Crypt.Decrypt(cryptdiamond,"diamond"));  
        }
        catch (Exception e)
        {
          UnityEngine.Debug.Log(e.ToString());
          cryptdiamond = Crypt.Encrypt(0+string.Empty,"diamond"); 
          return 0;  
        }
      }
      // Unlike Gold, a change here is not reported to Counter.
      set {   
        cryptdiamond = Crypt.Encrypt(value.ToString(),"diamond");
            if (onDiamondChanged != null){ onDiamondChanged(value); }   }
  }
  
  [XmlIgnore]
  public float ExpPercentage { get { return (float)Exp / (float)StaticGameData.GetLevelExp(Level); }   }
  [XmlIgnore]
  public CharacterStoreData SelectedChar { get { return charData[selectedCharID - 1]; } }

private Dictionary<int, List<MapStoreData>> mapAccess = null;

/// <summary>
/// Built once on first use by grouping mapData by scene ID. The lists hold the same MapStoreData
/// objects as mapData, so star updates made through mapData show here too.
/// </summary>
private Dictionary<int, List<MapStoreData>> MapAccess
{
	get
	{
		if (mapAccess == null)
		{
			mapAccess = new Dictionary<int, List<MapStoreData>>();
			foreach (MapStoreData mapStore in mapData)
			{
				int SceneID = MapData.GetSceneID(mapStore.mapID);
				if (!mapAccess.ContainsKey(SceneID))
				{
					mapAccess.Add(SceneID, new List<MapStoreData>());
				}
				
				mapAccess[SceneID].Add(mapStore);
			}
		}
		return mapAccess;
	}
}

public CharacterStoreData[] charData;

public event OnPlayerValueChanged onExpChanged;
public event OnPlayerValueChanged onLevelChanged;
public event OnPlayerValueChanged onGoldChanged;
public event OnPlayerValueChanged onDiamondChanged;

[XmlAttribute]
public string playerName = "Manic";

[UnityEngine.HideInInspector]
[XmlAttribute]
public int maxFinishedMapIDForSelectLevel = 0;

public GameSetting settings;


public List<CharacterInnateData> innateList;
public List<CharacterArmData> gunPack;
public List<CharacterItemData> itemsList;  
public List<MapStoreData> mapData;
[XmlAttribute]
public int[] itemPackage;

[XmlAttribute]
public string lastSignTime = string.Empty;


 [XmlAttribute]
 public bool HasFirstCharge=false; //是否已经进行了首次充值
 [XmlAttribute]
 public bool PrizeLingQuState=false; //是否领取中奖 or not lingqu Prize
 [XmlAttribute]
 public bool SelectLevelState=false;

 [XmlAttribute]
 public bool[] AddUpGetPrizeStates = new bool[6]; //每日领取  or Don't Lingqu
 [XmlAttribute]
 public bool[] PrizeHaveOrNo  = new bool[6]; //中奖？ or Not
 [XmlAttribute]
 public int CumulaRecharge=0; //累计充值(while pay success)
 [XmlAttribute]
 public int CumulaFinal=0;
  [XmlAttribute]
  public int LocateItem=-1;
 [XmlAttribute]
 public bool HasDownloadExtendPackage=false;
 [XmlAttribute]
 public bool HasDownloadNewPackage=false;

 [XmlAttribute]
 public bool EndlessHasUnlock=false; //无尽模式是否解锁，在新手流程进行之前，首次挑战之后解锁
 [XmlAttribute]
 public bool firstPlayGame=true;


[XmlAttribute]
public int latestShowUnlockAlertSceneID = 1;

public TaskStoreData taskData;

public AchieveStoreData achieveData;

public string nextInnateCD;

[XmlAttribute]
public bool CanCreateBoxWeapon = true;

[XmlAttribute]
public bool AssignSceneUnLock;

public List<int> remainGuides;

public List<int> avaliableLoadingInfoIDs;

  [XmlAttribute]
  public int ChallengeEndlessTimes = 0;
  
  [XmlAttribute]
  public int  EndlessTimesToday=0;
  [XmlAttribute] public string EndlessDay = string.Empty; //无尽挑战次数所计的那一天

private static PlayerStoreData m_StoredData;
public static PlayerStoreData Instance
{
	get
	{
		if (m_StoredData == null)
		{
			LoadData();
		}
		return m_StoredData;
	}
}

/// <summary>
/// The key and IV come from fixed labels, so LoadData can decrypt with the same ones. The file is
/// rewritten in full each time.
/// </summary>
public void SaveData()
{
    var csp = Rijndael.Create();
    csp.Key = Crypt.GetLegalKey("save");
    csp.IV = Crypt.GetLegalIV("saveiv");
    
    EncryptAndSerialize(FilePath, csp);
}

private static void LoadData()
{
	try
	{
        // When the file is missing, a new-player state is built. Any exception is only logged, and
        // while m_StoredData stays null each Instance read tries again.
        if (File.Exists(FilePath))
        {
             var csp = Rijndael.Create();
            csp.Key = Crypt.GetLegalKey("save");
            csp.IV = Crypt.GetLegalIV("saveiv");
            m_StoredData = DecryptAndDeserialize(FilePath,csp);
	    }
        else
        {
            m_StoredData = new PlayerStoreData();
            
            // Only the first character starts unlocked. The other three carry unlock prices: the
            // first of them is paid in money, the other two in diamonds.
            m_StoredData.charData = new CharacterStoreData[4];
            m_StoredData.charData[0] = new CharacterStoreData(1, "Cohen", 1, false);
            m_StoredData.charData[1] = new CharacterStoreData(2, "Roy", 11, true);
	   		m_StoredData.charData[2] = new CharacterStoreData(3, "Bernard", 11, true);  
	   		m_StoredData.charData[3] = new CharacterStoreData(4, "Ruby", 51, true);//ruby
	   		 
	   		m_StoredData.charData[1].useDiamond=false;
	   		m_StoredData.charData[1].unlockMoney=5000; //解锁花费
	   		 
	   		m_StoredData.charData[2].useDiamond=true;
	   		m_StoredData.charData[2].unlockMoney=500;
	   		   
	   		m_StoredData.charData[3].useDiamond=true;
	   		m_StoredData.charData[3].unlockMoney=1000;
	   	
	        // Both item slots start empty; -1 marks an empty slot, the same value RefreshItemPack
	        // writes.
	        m_StoredData.itemPackage = new int[2];
	        m_StoredData.itemPackage[0] = -1;
            m_StoredData.itemPackage[1] = -1;
	       
	        m_StoredData.settings = new GameSetting();
            m_StoredData.innateList = new List<CharacterInnateData>();
            m_StoredData.itemsList = new List<CharacterItemData>();
            m_StoredData.mapData = new List<MapStoreData>();
            // Only map 101 starts accessible.
            m_StoredData.mapData.Add(new MapStoreData(101, 0, 0));
            m_StoredData.taskData = new TaskStoreData();
            m_StoredData.achieveData = new AchieveStoreData();
            m_StoredData.gunPack = new List<CharacterArmData>();
            m_StoredData.gunPack.Add(new CharacterArmData(1, 0));
            m_StoredData.gunPack.Add(new CharacterArmData(11, 0));
      
      m_StoredData.remainGuides = new List<int>();
      
      // Guides 0 to 9 start pending, and RunGuide removes them.
      for (int i = 0; i < 10; ++i)
      {
        m_StoredData.remainGuides.Add(i);
      }
      
      m_StoredData.avaliableLoadingInfoIDs = new List<int>();
        }
	}
	catch (System.Exception e)
	{
		UnityEngine.Debug.LogException(e);
	}
}

public static string FilePath
{
	get
	{
		return UnityEngine.Application.persistentDataPath + "/PlayerData.xml";
	}
}

private void EncryptAndSerialize(string filename, SymmetricAlgorithm key)
{
    // FileMode.Create truncates an existing file. The inner CryptoStream is disposed first, which
    // writes the final padded block before the file closes.
    using (FileStream fs = new FileStream(filename, FileMode.Create, FileAccess.Write))
    {
        using (CryptoStream crStream = new CryptoStream(fs, key.CreateEncryptor(), CryptoStreamMode.Write))
        {
            XmlSerializer xs = new XmlSerializer(typeof(PlayerStoreData));
            xs.Serialize(crStream, this);
        }
    }
}

private static PlayerStoreData DecryptAndDeserialize(string filename, SymmetricAlgorithm key)
{
    using (FileStream fs = new FileStream(filename, FileMode.Open))
    {
        using (CryptoStream crStream = new CryptoStream(fs, key.CreateDecryptor(), CryptoStreamMode.Read))
        {
            XmlSerializer xs = new XmlSerializer(typeof(PlayerStoreData));
            return (PlayerStoreData)xs.Deserialize(crStream);
        }
    }
}

/// <summary>
/// Returns false without adding anything at the maximum level. Otherwise, excess experience carries
/// through as many levels as it covers: at a level needing 100 with 80 held, adding 150 gives 230,
/// then 130 after one level up, and so on while the next requirement is met. Each step goes through
/// the setters, so events fire every time.
/// </summary>
public bool AddExp(int iExp)
{

	if (Level == CsConst.MaxLevel){ return false;}
	Exp = Exp + iExp;
	
	bool leveldup = false;
	while (Exp >= StaticGameData.GetLevelExp(Level))
	{
		Exp -= StaticGameData.GetLevelExp(Level);
		++Level;
		leveldup = true;
	}
	
	return leveldup;
}

public bool CanUseGun(int gunID)
{
	// Checks the shop's weapon list for the selected character, not the guns the player owns.
	foreach (int id in StaticGameData.ShopWeapons[selectedCharID].weapons)
	{
		if (id == gunID)
		{
			return true;
		}
	}
	return false;
}

public bool HasGun(int gunID)
{
	foreach (CharacterArmData arm in gunPack)
	{
		if (arm.id == gunID)
		{
			return true;
		}
	}
	return false;
}

public CharacterArmData GetGun(int gunID)
{
	foreach (CharacterArmData arm in gunPack)
	{
		if (arm.id == gunID)
		{
			return arm;
		}
	}
	return null;
}

public void BuyGun(int gunID)
{
	// Buying a gun already owned adds nothing, keeping one entry per ID.
	if (!HasGun(gunID))
	{
		gunPack.Add(new CharacterArmData(gunID, 0));
	}
}

/// <summary>
/// Removes the entry with this ID from gunPack and saves right away.
/// </summary>
public void RemoveGun(int gunID)
{
	if (HasGun(gunID))
	{
		for (int i = 0; i < gunPack.Count; i++)
		{
			if (gunPack[i].id == gunID)
			{
				gunPack.Remove(gunPack[i]);
				SaveData();
			}
		}
	}
}

//升级武器，武器的id和等级
public void UpgradeGun(int gunID, int grade)
{
	// Only the first entry with the ID is updated. A gun that isn't owned is ignored.
	foreach (CharacterArmData arm in gunPack)
	{
		if (arm.id == gunID)
		{
			arm.grade = grade;
			break;
		}
	}
}

public bool HasItem(int itemID)
{
	foreach (CharacterItemData item in itemsList)
	{
		if (item.itemID == itemID)
		{
			return true;
		}
	}
	return false;
}

public CharacterItemData GetItem(int itemID)
{
	foreach (CharacterItemData item in itemsList)
	{
		if (item.itemID == itemID)
		{
			return item;
		}
	}
	return null;
}

public int GetItemNum(int itemID)
{
	foreach (CharacterItemData item in itemsList)
	{
		if (item.itemID == itemID)
		{
			return item.number;
		}
	}
	return 0;
}

/// <summary>
/// Adds to an existing stack, or creates a new entry holding num.
/// </summary>
public void BuyItem(int itemID, int num = 1)
{
	CharacterItemData item = GetItem(itemID);
	
	if (item != null)
	{
		item.number += num;
	}
	else
	{
		itemsList.Add(new CharacterItemData(itemID, num));
	}
}

public void UseItem(int itemID)
{
	CharacterItemData item = GetItem(itemID);
	
	// The count stops at 0, and the empty entry remains in itemsList.
	if (item != null && item.number > 0 )
	{
		--item.number;
	}
}

/// <summary>
/// For each itemPackage slot whose item has run out, drops the item entry and sets the slot to -1.
/// i tracks the slot index.
/// </summary>
public void RefreshItemPack()
{
	int i = 0;
	foreach (int itemID in PlayerStoreData.Instance.itemPackage)
	{
		CharacterItemData item = GetItem(itemID);
		if (item != null && item.number == 0)
		{
			itemsList.Remove(item);
			PlayerStoreData.Instance.itemPackage[i] = -1;
		}
		++i;
	}
}

/// <summary>
/// Returns false for an innate already owned. A new innate starts at level 1, and nextInnateCD is
/// set to now plus that level's cooldown in seconds, stored as a DateTime string.
/// </summary>
public bool AddInnate(int id)
{
	if (GetInnate(id) != null)
	{
		return false;
	}
	CharacterInnateData charInnate = new CharacterInnateData();
	charInnate.innateId = id;
	charInnate.level = 1;
	innateList.Add(charInnate);
    InnateData innateData = StaticGameData.GetInnate(id, charInnate.level);
    DateTime dt = DateTime.Now.AddSeconds(innateData.InnateCDTime);
    PlayerStoreData.Instance.nextInnateCD = dt.ToString();
	return true;
}

/// <summary>
/// GetNextInnateLvl returns the current level when no data exists for the next one, so the level
/// rises only below the maximum. The method returns true in every case, including at the maximum.
/// </summary>
public bool UpgradeInnate(int id)
{
	CharacterInnateData charInnate = GetInnate(id);
	if (charInnate == null)
	{
		AddInnate(id);
	}
	else if (charInnate.level != GetNextInnateLvl(id))
	{
		charInnate.level++;
        InnateData innateData = StaticGameData.GetInnate(id, charInnate.level);
        DateTime dt = DateTime.Now.AddSeconds(innateData.InnateCDTime);
        MobclickAgent.OnUpgradeInnate(innateData.InnateName,charInnate.level);
        PlayerStoreData.Instance.nextInnateCD = dt.ToString();
	}
	return true;
}

public CharacterInnateData GetInnate(int id)
{
	foreach (CharacterInnateData charInnate in innateList)
	{
		if (charInnate.innateId == id)
		{
			return charInnate;
		}
	}
	return null;
}

public int GetInnateLvl(int id)
{
	CharacterInnateData charInnate = GetInnate(id);
	if (charInnate != null)
	{
		return charInnate.level;
	}
	return 0;
}

/// <summary>
/// At level 2, returns 3 if level 3 data exists and 2 otherwise. An innate not yet owned asks for
/// level 1.
/// </summary>
public int GetNextInnateLvl(int id)
{
	int lvl = GetInnateLvl(id) + 1;
	InnateData innate = StaticGameData.GetInnate(id, lvl);
	
	if (innate == null)
	{
		return lvl - 1;
	}
	return lvl;
}

public float GetAddAttr(int attr)
{
	// Innate IDs are INNATE_BASEID plus the attribute number. An innate not yet owned is looked up
	// at level 0.
	int id = CsConst.INNATE_BASEID + attr;
	InnateData innate = StaticGameData.GetInnate(id, GetInnateLvl(id));
	return innate.AddNumber;
}

/// <summary>
/// A scene's first map is sceneID * 100 + 1, such as 301 for scene 3. Scene 11 is the exception:
/// its first map is 1102.
/// </summary>
public bool IsSceneAccessable(int sceneID)
{
	int mapID = 0;
    if(sceneID==11)
    {
        mapID = sceneID*100+2;
    }else
    {
        mapID = (sceneID * 100) + 1;
    }
    
    
	return IsMapAccessable(mapID);
}

public bool IsMapAccessable(int mapID)
{
	int SceneID = MapData.GetSceneID(mapID);
	if (!MapAccess.ContainsKey(SceneID))
	{
		return false;
	}
	
	foreach (MapStoreData store in MapAccess[SceneID])
	{
		if (store.mapID == mapID)
		{
			return true;
		}
	}
	return false;
}

public bool IsMapFinished(int mapID)
{
	int SceneID = MapData.GetSceneID(mapID);
	if (!MapAccess.ContainsKey(SceneID))
	{
		return false;
	}
	
	foreach (MapStoreData store in MapAccess[SceneID])
	{
		if (store.mapID == mapID)
		{
			// A map counts as finished once it has at least one star.
			if (store.star > 0)
			{
				return true;
			}
		}
	}
	return false;
}

/// <summary>
/// Returns -1 when the scene is already open, and otherwise UnlockMap's result for its first map.
/// </summary>
public int UnlockScene(int sceneID)
{
	int mapID = 0;
	if (IsSceneAccessable(sceneID))
	{
		return -1;
	}
	
	if(sceneID==11)
	{
		mapID = sceneID*100+2;
	}else
	{
		mapID = (sceneID * 100) + 1;
	}
	
	return UnlockMap(mapID);
}

public int UnlockMap(int mapID)
{   
    UnityEngine.Debug.Log("UnlockMap ="+mapID);
	if (IsMapAccessable(mapID))
	{
		return -1;
	}
	
	// A new scene gets its index list here so MapAccess and mapData stay in step. A new map starts
	// with no stars and a best time of 0, and TaskModule rolls tasks for it.
	int SceneID = MapData.GetSceneID(mapID);
	if (!MapAccess.ContainsKey(SceneID))
	{
		MapAccess.Add(SceneID, new List<MapStoreData>());
	}
	MapStoreData store = new MapStoreData(mapID, 0, 0);
	mapData.Add(store);
	MapAccess[SceneID].Add(store);
	TaskModule.Instance.RandomTaskByMapId(mapID);
	
	return store.mapID;
}

/// <summary>
/// Goes through scenes 2 up to SCENE_COUNT that aren't open yet. A scene is unlocked when the total
/// stars reach SceneDatas[i], which is that scene's entry, and the previous scene's gate map is
/// finished. The gate map is 102 for scene 1, 1105 for scene 11, and otherwise map 4 of the scene,
/// such as 304 before scene 4.
/// </summary>
public void CheckStarUnlock()
{
	int star = GetTotalStar();  
	UnityEngine.Debug.Log(star);
	for (int i = 1; i < CsConst.SCENE_COUNT; ++i)
	{
		int currentScene = i + 1;
		if (IsSceneAccessable(currentScene))
		{
			continue;
		}
		
		int preMap;
		if(i==11)
		{
			preMap = i*100+5;
		}else
		{
		    preMap = (i * 100) + ((i == 1) ? 2 : 4);
		}
		
		
		UnityEngine.Debug.Log("totalStart="+star);
		UnityEngine.Debug.Log("static scene data "+i+" UnlockStar="+StaticGameData.SceneDatas[i].unlockStar);
		
		
 
		if (star >= StaticGameData.SceneDatas[i].unlockStar && IsMapFinished(preMap))
		{
			UnlockScene(currentScene);
		}
	}
}


/// <summary>
/// Overwrites the star count and best time even when the new values are lower, then re-checks
/// star-gated scene unlocks.
/// </summary>
public void SetMapScore(int mapID, int star, int best)
{
	foreach (MapStoreData mapStore in mapData)
	{
		if (mapStore.mapID == mapID)
		{
			mapStore.star = star;
			mapStore.bestTime = best;
		}
	}
	CheckStarUnlock();
}

public int GetMapScore(int mapID)
{
	foreach (MapStoreData mapStore in mapData)
	{
		if (mapStore.mapID == mapID)
		{
			return mapStore.star;
		}
	}
	return 0;
}

public int GetTotalStar()
{
	int star = 0;
	foreach (MapStoreData mapStore in mapData)
	{
		star = star + mapStore.star;
	}
	return star;
}

public int GetMapBesttime(int mapID)
{
	foreach (MapStoreData mapStore in mapData)
	{
		if (mapStore.mapID == mapID)
		{
			return mapStore.bestTime;
		}
	}
	return 0;
}

public bool HasGuide(int guideID)
{
  foreach (int id in remainGuides)
  {
    if (id == guideID)
    {
    	return true;
    }
  }
  return false;
}
  
public void RunGuide(int guideID)
{
  foreach (int id in remainGuides)
  {
    if (id == guideID)
    {
      // The break is required: removing from the list and continuing the foreach would make the
      // enumerator throw on its next step.
      remainGuides.Remove(id);
      break;
    }
  }
}

public bool HasLoadingInfo(int infoID)
{
  foreach (int id in avaliableLoadingInfoIDs)
  {
  	if (id == infoID)
  	{
  		return true;
  	}
  }
  return false;
}

//独立出来的类能取到的游戏内信息必须要经由下一个类代理给主类，原因是xml的序列化问题
public GamingCharData GetGamingCharData()
{
	GamingCharData ret = new GamingCharData();
	
	ret.charName = playerName;
	ret.charID = selectedCharID;
	ret.level = Level; 
	ret.gunID = SelectedChar.outfit.currentGunID;
	// GetGun returns null for a gun that isn't owned, so the current gun must be in gunPack.
	ret.gunGrade = GetGun(SelectedChar.outfit.currentGunID).grade;
	
	ret.innateLevel = new int[6];
	// Collects innate levels for IDs INNATE_BASEID + 1 through + 6, with 0 for any not owned.
	for (int i = 0; i < 6; i++)
	{
		ret.innateLevel[i] = GetInnateLvl(CsConst.INNATE_BASEID + i + 1);
	}
	
	return ret;
}

/// <summary>
/// Works like the overload above, but for the given gun, which must also be in gunPack.
/// </summary>
public GamingCharData GetGamingCharData(int gunId)
{
	GamingCharData ret = new GamingCharData();
	
	ret.charName = playerName;
	ret.charID = selectedCharID;
	ret.level = Level; 
	ret.gunID = gunId;
	ret.gunGrade = GetGun(gunId).grade;
	
	ret.innateLevel = new int[6];
	for (int i = 0; i < 6; i++)
	{
		ret.innateLevel[i] = GetInnateLvl(CsConst.INNATE_BASEID + i + 1);
	}
	
	return ret;
}
}
