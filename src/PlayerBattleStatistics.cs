/*
 * Counts deaths, collected gold and killed zombies for one battle, and prices resurrection from
 * the death count.
 */
using UnityEngine;

public class PlayerBattleStatistics : MonoBehaviour {
	private int deathCount = 0;
	public int DeathCount {
		get {
			return deathCount;
		}
	}
	private int goldCollect = 0;
	public int GoldCollect {
		get {
			return goldCollect;
		}
	}
	private int zombieKilledCount = 0;
	public int ZombieKilledCount {
		get {
			return zombieKilledCount;
		}
	}

	/// <summary>
	/// Three diamonds per death, kept within 3..20: 0 deaths give 3, 4 give 12, and 7 or more give
	/// 20.
	/// </summary>
	public int ResurrectionDiamond {
		get {
			return Mathf.Clamp(deathCount * 3, 3, 20);
		}
	}

	public void OnCollectGold(int gold) {
		goldCollect += gold;
	}
	public void OnKilledZombie() {
		zombieKilledCount ++;
	}
	public void OnDeath() {
		deathCount ++;
	}

}
