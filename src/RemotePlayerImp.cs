/*
 * Player controller for a networked player. Each event hook passes the received values to the
 * matching local component: items and skills to the skill controller, hp and damage to the
 * character status, gold and kills to the battle statistics.
 */
using UnityEngine;

// The player in NetWork Game

public class RemotePlayerImp : PlayerControllerImp {
	
	public RemotePlayerImp()
	{

	}
	
	public override void InitPlayer(GamingCharData charData)
	{
		// Status data is reloaded before the component reset, which reads charState.gamingCharData
		// for the gun.
		charState.ReloadData(charData);
		InitPlayerComponentsSetting();
	}
	
	public override void OnUseItem(int itemID)
	{
		skillController.UseItem(itemID);
	}
	
    public override void OnUseSkill(int skillID, int skillLevel)
	{
		skillController.UseSkill(skillID, skillLevel);
	}
    
    public override void OnGetBuff(PlayerBuff buffID, float duration, float buffValue)
	{
		// The caller's duration and value overwrite the new instance's before it is added.
		BuffBase buff = BuffBase.GetBuffInstance(buffID, charState);
		buff.duration = duration;
		buff.buffValue = buffValue;
		buffManager.AddBuff(buff);
	}
    
    public override void OnGetHeal(int healHp)
	{
		charState.OnHpRecovery(healHp);
	}
    
    public override void OnGetHurt(float damage, int effect, GameObject applier)
	{
		// Damage first goes through ProcessDamageInfo, and only the amount it returns is applied.
		float actDamage = charState.ProcessDamageInfo(damage, effect, applier);

		charState.AcceptDamage(actDamage, effect);
	}
    
    public override void OnProcessDying()
	{
		playerStatistics.OnDeath();

		GetComponent<PlayerAnimation>().OnStartDying();
		
		// InitPlayerComponentsSetting turns the collider, movement and skill controller disabled
		// here back on.
		rigidbody.isKinematic = true;
		collider.enabled = false;
		GetComponent<PlayerMovementMoter>().IsActive = false;
		GetComponent<Weapon>().OnStopShooting();
		GetComponent<SpecialSkillsController>().enabled = false;
	}
    
    public override void OnResurrection()
	{
		charState.CharacterResurrect();
	}
	
    public override void OnPlayerLevelUp(int level)
	{
		charState.OnLevelUp(level);
	}
	
	public override void OnGetGold(int gold)
	{
		playerStatistics.OnCollectGold(gold);
	}

    public override void OnKillZombie(int exp)
	{
		// The exp value goes unused; only the kill is counted.
		playerStatistics.OnKilledZombie();
	}
}
