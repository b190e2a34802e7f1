/*
 * Static helpers for the player's innate bonuses. The properties read the current additive
 * attributes from PlayerStoreData, GetAttrStrById adds an innate's level bonus to the selected
 * character's base stat for display, and Upgrade pays for and applies one level. A single
 * cooldown, stored as a date string in PlayerStoreData.nextInnateCD, blocks every upgrade until it
 * passes or RemoveCD clears it for diamonds.
 */
using UnityEngine;

public class InnateManager
{
	public static float Hp{
		get{
			return PlayerStoreData.Instance.GetAddAttr((int)CharAttr.HP);
		}
	}
	
	public static float Attack{
		get{
			return PlayerStoreData.Instance.GetAddAttr((int)CharAttr.ATT);
		}
	}
	
	public static float Defense{
		get{
			return PlayerStoreData.Instance.GetAddAttr((int)CharAttr.DEFENSE);
		}
	}
	
	public static float Load{
		get{
			return PlayerStoreData.Instance.GetAddAttr((int)CharAttr.LOAD);
		}
	}
	
	public static float MSpeed{
		get{
			return PlayerStoreData.Instance.GetAddAttr((int)CharAttr.MSPEED);
		}
	}
	
	public static float CritOdds{
		get{
			return PlayerStoreData.Instance.GetAddAttr((int)CharAttr.CRITODDS);
		}
	}

    public static float GetInnateAttribute (CharAttr innate, int level)
    {
        // Innate ids are INNATE_BASEID plus the CharAttr value, and the bonus is the AddNumber of
        // that innate's data at the given level.
        return StaticGameData.GetInnate (CsConst.INNATE_BASEID + (int)innate, level).AddNumber;
    }
    
    public static string GetAttrStrById (CharAttr attr)
    {
        float innatedAttr = GetInnateAttribute (attr, PlayerStoreData.Instance.GetInnateLvl (CsConst.INNATE_BASEID + (int)attr));
        
        float baseAttr = 0;
        LevelData data = StaticGameData.GetCharacterLevelData (PlayerStoreData.Instance.selectedCharID, PlayerStoreData.Instance.Level);
        
        // LOAD has a fixed base of 1, and an attribute with no case here keeps a base of 0.
        switch (attr) {
        case CharAttr.HP:
            baseAttr = data.HP;            
            break;
        case CharAttr.ATT:
            baseAttr = data.ATK;
            break;
        case CharAttr.DEFENSE:
            baseAttr = data.DEF;
            break;
        case CharAttr.LOAD:
            baseAttr = 1f;
            break;
        case CharAttr.MSPEED:
            baseAttr = data.MSpeed;
            break;
        case CharAttr.CRITODDS:
            baseAttr = data.Crit;
            break;
        }
        
        float value = innatedAttr + baseAttr;
        // The {0:0%} format scales by 100 and rounds, so a LOAD total of 1.25 shows as 125%.
        switch (attr) {
        case CharAttr.LOAD:
            return string.Format ("{0:0%}", value);
        case CharAttr.CRITODDS:
            return string.Format ("{0:0%}", value);
        default: 
            return value.ToString ();
        }
    }
    
    /// <summary>
    /// Determines whether the innate upgrade is in CD.
    /// If the left CD time is not 0 the innate can not be upgraded.
    /// </summary>
    public static bool IsInCD (int id, int level)
    {
        // The answer comes from the one stored cooldown, which is the same for every id and level.
        int leftMilliSecond = GetLeftCDTime ();
        if (leftMilliSecond > 0) {
           
            return true;
        }
        return false;
    }
    
    /// <summary>
    /// Upgrade innate (with gold or diamond)
    /// </summary>
    public static bool Upgrade (int id, int level)
    {
        if (IsInCD (id, level)) {
            return false;
        }
        // The target is level + 1, and having no data for it means the innate is already at its
        // top level.
        InnateData nextData = StaticGameData.GetInnate (id, level + 1);
        if (nextData == null) {//max level
            return false;
        }
        // PayType 0 charges gold and any other value charges diamonds by the same Gold amount; the
        // balance is checked before anything is deducted.
        if (nextData.PayType == 0) {//Gold
            if (PlayerStoreData.Instance.Gold < nextData.Gold) {
                return false;
            }
            PlayerStoreData.Instance.Gold -= nextData.Gold;
        } else {
            if (PlayerStoreData.Instance.Diamond < nextData.Gold) {
                return false;
            }
            PlayerStoreData.Instance.Diamond -= nextData.Gold;
        }
        // The level is raised only after payment, and reaching the top level then notifies
        // Counter.
        PlayerStoreData.Instance.UpgradeInnate (id);
        
        //counter
        if (PlayerStoreData.Instance.GetInnate (id).IsMaxLevel ()) {
            Counter.OnInnateMaxlvl ();

        }
			return true;
    }
    
    /// <summary>
    /// Gets the left CD time in seconds.
    /// </summary>
    public static int GetLeftCDTime ()
    {
        string innateCD = PlayerStoreData.Instance.nextInnateCD;
        // A missing date, an unparsable date or a date already past each count as no cooldown and
        // return 0; fractions of a second are truncated.
        if (innateCD == null || innateCD == string.Empty) {
            return 0;
        }
        System.DateTime disabledDate = System.DateTime.Now;
        try {
            disabledDate = System.DateTime.Parse (PlayerStoreData.Instance.nextInnateCD);
        } catch (System.Exception err) {
            Debug.Log (err.ToString ());
            return 0;
        }
        System.TimeSpan timeSpanDate = disabledDate - System.DateTime.Now;
        if (timeSpanDate.TotalSeconds < 0) {
            return 0;
        }
        
        return (int)(timeSpanDate.TotalSeconds);
    }
    
    
    /// <summary>
    /// Removes the innate CD (with diamond).
    /// </summary>
    public static bool RemoveCD ()
    {
        if (PlayerStoreData.Instance.Diamond < DiamondToRemoveCD) {
            return false;
        }
        PlayerStoreData.Instance.Diamond -= DiamondToRemoveCD;
        
        // Clearing the string makes GetLeftCDTime return 0 from then on.
        PlayerStoreData.Instance.nextInnateCD = null;
        
        return true;
    }
    
    /// <summary>
    /// The diamonds needed to remove the CD now.
    /// </summary>
    public static int DiamondToRemoveCD {
        get {
            // One diamond per started 360 seconds, using integer division. With 360 s left,
            // 359/6/60+1 = 1; with 361 s left, 360/6/60+1 = 2. With 0 s left it still gives 1,
            // because -1/6 truncates to 0.
            return (GetLeftCDTime () - 1) / 6 / 60 + 1;
        }
    }
}
