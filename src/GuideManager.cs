/*
 * Lazily created singleton that starts, finds and ends tutorial guides. Scene and battle events
 * that test PlayerStoreData conditions register a guide for an identifier. Player-action events
 * look up the relevant running guide and step it with OnOperationComplete. Guides unregister
 * themselves on completion, so the dictionary holds only running guides and Activated reports
 * whether any is in progress.
 */
using System.Collections.Generic;
using UnityEngine;

public class GuideManager
{
	private static GuideManager _instance;
	
	private Dictionary<GuideIdentifier, GuideProcessBase> guides;
	
	private GuideManager()
	{
		guides = new Dictionary<GuideIdentifier, GuideProcessBase>();
	}

	public bool Activated
	{
		get
		{
			return guides != null && guides.Count > 0;
		}
	}
	
	public static GuideManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new GuideManager();
			}
			return _instance;
		}
	}
	
	public GuideProcessBase GetGuide(GuideIdentifier indentify)
	{
		if (guides != null && guides.ContainsKey(indentify))
	    {
			return guides[indentify];
		}
		else
		{
			return null;
		}
	}
	
	/// <summary>
	/// Keeps at most one guide per identifier; a repeat call while that guide runs does nothing.
	/// RunGuide is told the numeric identifier before the guide is built, and building it begins
	/// phase 0 through the base constructor. An identifier with no case below still reaches
	/// RunGuide but gets no guide.
	/// </summary>
	void RegisterGuideProcess(GuideIdentifier guideID)
	{
		if (guides == null)
		{
			guides = new Dictionary<GuideIdentifier, GuideProcessBase>();
		}
		if (!guides.ContainsKey(guideID))
		{
			PlayerStoreData.Instance.RunGuide((int)guideID);
			switch (guideID)
			{
			case GuideIdentifier.BattlePlayOperation:		//基本的战斗操作指导
				guides.Add(guideID, new BattleOperationGuide(this));
				break;
			
			case GuideIdentifier.EnterShopOperation:		//进入商店按钮的指导
				guides.Add(guideID, new EnterShopGuide(this));
				break;
			case GuideIdentifier.BuySkillOperation:			//购买技能的指导
				guides.Add(guideID, new BuySkillGuide(this));
				break;
			case GuideIdentifier.DamageItem:	//点攻击道具,接任务的指导
				guides.Add(guideID, new DamageItemGuide(this));
				break;
			case GuideIdentifier.CollectItem:		//收集道具指导
				guides.Add(guideID, new CollectItemGuide(this));
				break;
			case GuideIdentifier.UseBattleShop:		//使用战斗中商店
				guides.Add(guideID, new UseBattleShopGuide(this));
				break;
			case GuideIdentifier.UpgradeWeapon:		//升级武器
				guides.Add(guideID, new UpgradeWeaponGuide(this));
                break;
			case GuideIdentifier.LearnInnate:		//学习天赋
				guides.Add(guideID, new LearnInnateGuide(this));
				break;
			case GuideIdentifier.UseResurrection:		//使用复活
				guides.Add(guideID, new ResurrectionGuide(this));
				break;
			case GuideIdentifier.UseHealthBag:		//使用救命药包
				guides.Add(guideID, new UseHealthBagGuide(this));
				break;
			}
		}
	}
	
	public void UnRegisterGuideProcess(GuideIdentifier guidID)
	{
		if (guides != null && guides.ContainsKey(guidID))
		{
			guides.Remove(guidID);
		}
	}
	
	/********************************/
	//以下是指导流程
	/********************************/
	//进入战斗场景
	public void OnEnterBattleScene()
	{
		// The battle tutorial starts only while maxFinishedMapID is zero or less and HasGuide(0)
		// is true.
		if (PlayerStoreData.Instance.maxFinishedMapID <= 0 && PlayerStoreData.Instance.HasGuide(0))
		{
			RegisterGuideProcess(GuideIdentifier.BattlePlayOperation);
		}
	}
	
	//进入第一个选关场景
	public bool OnEnterSelectLevelScene()
	{
		// Tries four guides in fixed priority: enter shop, buy skill, upgrade weapon, learn
		// innate. Only the first whose conditions hold is registered, and the method then returns
		// false; otherwise it returns true. With maxFinishedMapID 102, HasGuide(1) true, 500 gold
		// and no gun 21, the enter-shop guide starts even if the skill conditions also hold.
		bool canRecordGuid = true;
		//1背包指导
		if(PlayerStoreData.Instance.maxFinishedMapID > 100 && PlayerStoreData.Instance.HasGuide(1) && PlayerStoreData.Instance.Gold >= 400
			&& !PlayerStoreData.Instance.HasGun(21))
		{
			RegisterGuideProcess(GuideIdentifier.EnterShopOperation);
			canRecordGuid = false;
		}
		else
		{
			if(PlayerStoreData.Instance.maxFinishedMapID > 101 && PlayerStoreData.Instance.HasGuide(2) && PlayerStoreData.Instance.Gold > 200
				&& !PlayerStoreData.Instance.SelectedChar.HasSkill(5001)
				&& !PlayerStoreData.Instance.SelectedChar.HasSkill(5006)
				&& !PlayerStoreData.Instance.SelectedChar.HasSkill(5011)
				&& !PlayerStoreData.Instance.SelectedChar.HasSkill(5016))
			{
				RegisterGuideProcess(GuideIdentifier.BuySkillOperation);
				canRecordGuid = false;
			}
			else
			{
				// Gold >= 200 here versus > 200 for the skill guide. With exactly 200 gold the
				// skill branch fails, and this one can still start.
				if (PlayerStoreData.Instance.maxFinishedMapID > 102 && PlayerStoreData.Instance.HasGuide(6) && PlayerStoreData.Instance.Gold >= 200 && PlayerStoreData.Instance.HasGun(21))
				{
					RegisterGuideProcess(GuideIdentifier.UpgradeWeapon);
					canRecordGuid = false;
				}
				else
				{
					if(PlayerStoreData.Instance.maxFinishedMapID > 201 && PlayerStoreData.Instance.HasGuide(7) && PlayerStoreData.Instance.Gold >= 200
						&& PlayerStoreData.Instance.Level >= 4 && PlayerStoreData.Instance.GetInnateLvl(6001) == 0)
					{
						RegisterGuideProcess(GuideIdentifier.LearnInnate);
						canRecordGuid = false;
					}
				}
			}
		}
		return canRecordGuid;
	}
	
	//进入商店
	public void OnEnterShop()
	{
		// Searches the shop guides in the same priority order and steps only the first running one
		// by a single phase.
		GuideProcessBase guide = GetGuide(GuideIdentifier.EnterShopOperation);
		if (guide == null)
		{
			guide = GetGuide(GuideIdentifier.BuySkillOperation);
		}
		if (guide == null)
		{
			guide = GetGuide(GuideIdentifier.UpgradeWeapon);
		}
		if (guide == null)
		{
			guide = GetGuide(GuideIdentifier.LearnInnate);
		}
		if (guide != null)
		{
			guide.OnOperationComplete(false);
		}
	}
	
    //商店中购买或解锁枪
	public void OnBuyGun()
	{
		GuideProcessBase guide = Instance.GetGuide(GuideIdentifier.EnterShopOperation);
		if (guide != null)
		{
			guide.OnOperationComplete(false);
		}
	}

	public void OnUpgradeGun()
	{
		GuideProcessBase guide = Instance.GetGuide(GuideIdentifier.UpgradeWeapon);
		if (guide != null)
		{
			guide.OnOperationComplete(false);
		}
	}
    //商店中尝试购买技能
	public void OnTryUpgradeSkill()
	{
		GuideProcessBase guide = Instance.GetGuide(GuideIdentifier.BuySkillOperation);
		if (guide != null)
		{
			guide.OnOperationComplete(false);
		}
	}
	
	public void OnLearnInnate()
	{
		GuideProcessBase guide = Instance.GetGuide(GuideIdentifier.LearnInnate);
		if (guide != null)
		{
			guide.OnOperationComplete(false);
		}
	}
    //天赋冷却时间返回选择的界面成功
	public void OnEnsureCancelInnateCD()
	{
		// Steps the innate guide exactly as OnLearnInnate does, so either event counts as its next
		// step.
		GuideProcessBase guide = Instance.GetGuide(GuideIdentifier.LearnInnate);
		if (guide != null)
		{
			guide.OnOperationComplete(false);
		}
	}
    //点击商店中的选择项目
	public void OnSelectShopCategory()
	{
		// A running buy-skill guide takes precedence. Otherwise a category click steps the innate
		// guide.
		GuideProcessBase guide = Instance.GetGuide(GuideIdentifier.BuySkillOperation);
		if (guide == null)
		{
			guide = Instance.GetGuide(GuideIdentifier.LearnInnate);
		}
		if (guide != null)
		{
			guide.OnOperationComplete(false);
		}
	}
	
	//战役场景中攻击道具指导
	public void OnSpawnZombieWave(int sceneID, int waveIndex)
	{
		// Both item guides belong to scene 101: wave 1 starts the damage-item guide and wave 2 the
		// collect-item guide, each only while its HasGuide flag is true.
		if (sceneID == 101 && waveIndex == 1 && PlayerStoreData.Instance.HasGuide(3))
		{
			RegisterGuideProcess(GuideIdentifier.DamageItem);
		}
		else if (sceneID == 101 && waveIndex == 2 && PlayerStoreData.Instance.HasGuide(4))
		{
			RegisterGuideProcess(GuideIdentifier.CollectItem);
		}
	}
	
	public void OnEnterGuideBattleShopTrigger()
	{
		if (PlayerStoreData.Instance.HasGuide(5))
		{
			RegisterGuideProcess(GuideIdentifier.UseBattleShop);
		}
	}
	
	public void OnEnterBattleShop()
	{
		GuideProcessBase guide = Instance.GetGuide(GuideIdentifier.UseBattleShop);
		if (guide != null)
		{
			guide.OnOperationComplete(false);
		}
	}
	
	public void OnEquipItemInBattle()
	{
		GuideProcessBase guide = Instance.GetGuide(GuideIdentifier.UseBattleShop);
		if (guide != null)
		{
			guide.OnOperationComplete(false);
		}
	}
	
	public void OnUseItem(int itemID)
	{
		// Item 2002 steps the battle-shop guide and item 2007 the health-bag guide. Any other ID
		// is ignored.
		if (itemID == 2002)
		{
			GuideProcessBase guide = Instance.GetGuide(GuideIdentifier.UseBattleShop);
			if (guide != null)
			{
				guide.OnOperationComplete(false);
			}
		}
        else if (itemID == 2007)//使用救命药包
        {
            GuideProcessBase guide = Instance.GetGuide(GuideIdentifier.UseHealthBag);
            if (guide != null)
            {
                guide.OnOperationComplete(false);
            }
        }
	}
	
	//退出商店
	public void OnExitShop()
	{
		// Same lookup order as OnEnterShop, so leaving the shop also counts as one step of the
		// running shop guide.
		GuideProcessBase guide = Instance.GetGuide(GuideIdentifier.EnterShopOperation);
		if (guide == null)
		{
			guide = GetGuide(GuideIdentifier.BuySkillOperation);
		}
		if (guide == null)
		{
			guide = GetGuide(GuideIdentifier.UpgradeWeapon);
		}
		if (guide == null)
		{
			guide = GetGuide(GuideIdentifier.LearnInnate);
		}
		if (guide != null)
		{
			guide.OnOperationComplete(false);
		}
	}
	
	public void OnPlayerDeath()
	{
		if (PlayerStoreData.Instance.HasGuide(8))
		{
			RegisterGuideProcess(GuideIdentifier.UseResurrection);
		}
	}
	
	public void OnResurrection()
	{
		GuideProcessBase guide = Instance.GetGuide(GuideIdentifier.UseResurrection);
		if(guide != null)
		{
			// Ends the resurrection guide directly instead of stepping a phase, whichever phase it
			// is in.
			guide.OnGuideComplete();
		}
	}
	
	public void OnPlayerEndangered()
	{
		if (PlayerStoreData.Instance.HasGuide(9))
		{
			RegisterGuideProcess(GuideIdentifier.UseHealthBag);
		}
	}
}
