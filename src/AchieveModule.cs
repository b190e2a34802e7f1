/*
 * Tracks achievement progress and pays out rewards. Each public handler scans the static
 * achievement table, picks entries by their MainType and Type codes, and updates the player's
 * saved record for each match. Counting entries go through OnAddCount, which adds to the record's
 * Arg and finishes the entry once Arg reaches Value2. Collection entries (weapons, weapon grades,
 * innates, skills) instead overwrite Arg with a fresh count taken from PlayerStoreData. OnAchieve
 * marks the record finished, adds diamonds and sends a notification to a scene object. All state
 * lives in StaticGameData and PlayerStoreData; the singleton itself holds none.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class AchieveModule {
    //*static instance
    private static AchieveModule m_AchieveModule;

    //*server Achieve
    private List<Achievement> StaticAchieveData {
        // Read from StaticGameData on every access and not cached here.
        get {
            return StaticGameData.AchievementList;
        }
    }

    //*Client Achive
    private AchieveStoreData MyAchieve {
        get {
            // Saved per-player progress; every handler reads and writes records through
            // GetAchieveData by achievement Index.
            return PlayerStoreData.Instance.achieveData;
        }
    }


    public static AchieveModule Instance {
        get {
            // Created lazily on first access.
            if (m_AchieveModule == null) {
                m_AchieveModule = new AchieveModule();
            }
            return m_AchieveModule;
        }
    }

    public AchieveModule() {
    }


	/// <summary>
	/// MainType 1: Type 1 counts every kill, while Type 2 counts only kills whose damage type is
	/// SceneObj.
	/// </summary>
	public void OnKillMonster(DamageType dmgType) {
		foreach (Achievement data in StaticAchieveData) {
			if (data.MainType == 1) {
				if (data.Type == 1) {
					OnAddCount(data);
				} else if (data.Type == 2) {
					if (dmgType == DamageType.SceneObj) {
						OnAddCount(data);
					}
				}
			}
		}
	}

	public void OnDestoryObj() {
		foreach (Achievement data in StaticAchieveData) {
			if (data.MainType == 1 && data.Type == 3) {
				OnAddCount(data);
			}
		}
	}

	public void OnUseItem() {
		foreach (Achievement data in StaticAchieveData) {
			if (data.MainType == 1 && data.Type == 4) {
				OnAddCount(data);
			}
		}
	}

	public void OnUseSkill() {
		foreach (Achievement data in StaticAchieveData) {
			if (data.MainType == 1 && data.Type == 5) {
				OnAddCount(data);
			}
		}
	}

	/// <summary>
	/// MainType 2: Type 1 counts clears of the map whose id equals Value1, Type 2 counts low-health
	/// clears, and Type 3 counts clears whose time is at least Value1.
	/// </summary>
	public void OnCompleteScene(int mapId, float HpPercent, float time) {
		foreach (Achievement data in StaticAchieveData) {
			if (data.MainType == 2) {
				if (data.Type == 1) {
					if (data.Value1 == mapId) {
						OnAddCount(data);
					}
				} else if (data.Type == 2) {
					// Value1 is a percentage and HpPercent a fraction: with Value1 30 the limit is
					// 0.30, so 0.25 counts and 0.5 does not; exactly 0 never counts.
					if (HpPercent <= data.Value1 / 100f && HpPercent != 0){
						OnAddCount(data);
					}
				} else if (data.Type == 3) {
					if (time >= data.Value1) {
						OnAddCount(data);
					}
				}
			}
		}
	}

	public void OnGetGold(int gold) {
		foreach (Achievement data in StaticAchieveData) {
			if (data.MainType == 3 && data.Type == 1) {
				// The gold amount is the increment, so Value2 is a running total: with Value2
				// 1000, pickups of 400 and then 700 give Arg 1100 and finish on the second.
				OnAddCount(data, gold);
			}
		}
	}

	public void OnGetWeapon(int weaponid = 0) {
		foreach (Achievement aData in StaticAchieveData) {
			if (aData.MainType == 3 && aData.Type == 2) {
				AchieveData saveData = MyAchieve.GetAchieveData(aData.Index);
				if (saveData.State == TaskState.Finished) {
					continue;
				}
				// Arg is replaced, not incremented, so it always equals the current size of the
				// gun pack.
				saveData.Arg = PlayerStoreData.Instance.gunPack.Count;
                if (GlobalPlayerInfo.Instance.currentMapID == CsConst.ProperMapId) {
                    // On the map whose id is CsConst.ProperMapId one weapon is left out of the
                    // count, so 5 guns there give Arg 4.
                    saveData.Arg -= 1;
                }
                // Completion also waits until RemoveExperienceWeapon is false, but the new count
                // is stored either way.
                if ((saveData.Arg >= aData.Value2) && (!GlobalPlayerInfo.Instance.RemoveExperienceWeapon)) {
					OnAchieve(aData, saveData);
				}
			}
		}
	}

	public void OnUnlockChar(int charId) {
		foreach (Achievement data in StaticAchieveData) {
			if (data.MainType == 3 && data.Type == 3) {
				if (data.Value1 == charId) {
					OnAddCount(data);
				}
			}
		}
	}

	public void OnCharLvlup(int level) {
		foreach (Achievement data in StaticAchieveData) {
			if (data.MainType == 4 && data.Type == 1) {
				// Each call at or above level Value1 adds one, so Value2 sets how many such
				// level-up events are needed.
				if (level >= data.Value1) {
					OnAddCount(data);
				}
			}
		}
	}

	public void OnWeaponLvlup() {
		foreach (Achievement aData in StaticAchieveData) {
			if (aData.MainType == 4 && aData.Type == 2) {
				AchieveData saveData = MyAchieve.GetAchieveData(aData.Index);
				if (saveData.State == TaskState.Finished) {
					continue;
				}
				List<CharacterArmData> packList = PlayerStoreData.Instance.gunPack;
				int count = 0;
				foreach (CharacterArmData data in packList) {
					// Value1 is the minimum grade and Value2 the number of weapons needed: with
					// Value1 3, Value2 2 and grades 1, 3, 5 the count is 2 and the entry finishes.
					if (data.grade >= aData.Value1) {
						count++;
					}
				}
				saveData.Arg = count;
				if (saveData.Arg >= aData.Value2) {
					OnAchieve(aData, saveData);
				}
			}
		}
	}

	public void OnInnateMaxlvl() {
		foreach (Achievement aData in StaticAchieveData) {
			if (aData.MainType == 4 && aData.Type == 3) {
				AchieveData saveData = MyAchieve.GetAchieveData(aData.Index);
				if (saveData.State == TaskState.Finished) {
					continue;
				}
				List<CharacterInnateData> innateList = PlayerStoreData.Instance.innateList;
				int count = 0;
				// Counts innates that are at max level; Value2 is how many are needed.
				foreach (CharacterInnateData iData in innateList) {
					if (iData.IsMaxLevel()) {
						count++;
					}
				}
				saveData.Arg = count;
				if (saveData.Arg >= aData.Value2) {
					OnAchieve(aData, saveData);
				}
			}
		}
	}

	public void OnSkillMaxlvl() {
		foreach (Achievement aData in StaticAchieveData) {
			if (aData.MainType == 4 && aData.Type == 4) {
				AchieveData saveData = MyAchieve.GetAchieveData(aData.Index);
				if (saveData.State == TaskState.Finished) {
					continue;
				}
				CharacterStoreData[] charData = PlayerStoreData.Instance.charData;
				int count = 0;
				// Counts max-level skills across the obtained skills of every character in
				// charData.
				foreach (CharacterStoreData data in charData) {
					foreach (CharacterSkillData sData in data.obtainedSkillList) {
						if (sData.IsMaxLvl()) {
							count++;
						}
					}
				}
				saveData.Arg = count;
				if (saveData.Arg >= aData.Value2) {
					OnAchieve(aData, saveData);
				}
			}
		}
	}

	public void OnFinishTask() {
		foreach (Achievement data in StaticAchieveData) {
			if (data.MainType == 5 && data.Type == 1) {
				OnAddCount(data);
			}
		}
	}

	public void OnAddBattleTime(float fTime) {
		foreach (Achievement data in StaticAchieveData) {
			if (data.MainType == 6 && data.Type == 1) {
				AchieveData saveData = MyAchieve.GetAchieveData(data.Index);
				if (saveData.State == TaskState.Finished) {
					continue;
				}
				// The fractional part of each call's time is dropped before adding, so Arg holds
				// whole seconds.
				saveData.Arg += (int)fTime;
				// Integer division turns seconds into whole hours: Arg 7199 gives 1 and 7200 gives
				// 2, so Value2 is in hours.
				if (saveData.Arg / 3600 >= data.Value2) {
					OnAchieve(data, saveData);
				}
			}
		}
	}

	private void OnAddCount(Achievement data, int add = 1) {
		AchieveData saveData = MyAchieve.GetAchieveData(data.Index);
		// Once finished, further events leave the record untouched.
		if (saveData.State == TaskState.Finished) {
			return;
		}
		saveData.Arg += add;
		if (saveData.Arg >= data.Value2) {
			OnAchieve(data, saveData);
		}
	}

	private void OnAchieve(Achievement data, AchieveData saveData) {
		// Guards repeat payouts when a collection handler calls this again for the same record.
		if (saveData.State == TaskState.Finished) {
			return;
		}

		saveData.State = TaskState.Finished;
		saveData.FinishTime = DateTime.Now.ToString();
		Debug.Log("成就达成：ID-" + data.Index + ";" + data.Des);
		// The reward is granted whether or not the notification object is found below.
		PlayerStoreData.Instance.Diamond += data.GainMoney;
        GameObject obj = GameObject.Find(CsConst.NOTIFY_OBJNAME);
        if (obj != null) {
            NotifyData ntDataProcess = new NotifyData();
            ntDataProcess.Type = NotifyType.Achievement;
            ntDataProcess.TaskName = data.Des;
            ntDataProcess.CurCount = saveData.Arg;
            ntDataProcess.ObjectCount = data.Value2;
            ntDataProcess.Gold = data.GainMoney;
            ntDataProcess.TaskIcon = data.Image;
            obj.SendMessage("TaskFinishNotify", ntDataProcess);
        }
	}
}
