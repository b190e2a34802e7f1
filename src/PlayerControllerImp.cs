/*
 * Base component for a player object. On Awake it caches the sibling movement, status, buff, skill
 * and animation components and adds a battle statistics component. Its virtual event hooks are
 * empty here, for subclasses to fill in. It also turns joystick input into movement and facing on
 * the movement component. A shared routine brings a player's components and weapon back to a live
 * state.
 */
using UnityEngine;

public class PlayerControllerImp : MonoBehaviour {
    
    protected PlayerMovementMoter playerMoter;
    protected CharacterStatus charState;
    protected PlayerBuffManager buffManager;
    protected SpecialSkillsController skillController;
    protected PlayerAnimation animController;
    protected PlayerBattleStatistics playerStatistics;
	
    protected virtual void Awake()
	{
		animController = GetComponent<PlayerAnimation>();
		playerMoter = GetComponent<PlayerMovementMoter>();
		skillController = GetComponent<SpecialSkillsController>();
		charState = GetComponent<CharacterStatus>();
		buffManager = GetComponent<PlayerBuffManager>();
		// The statistics component is created here rather than fetched, so it does not need to be
		// on the prefab.
		playerStatistics = gameObject.AddComponent<PlayerBattleStatistics>();
	}
	
	public virtual void InitPlayer(GamingCharData charData)
	{
		
	}
	
	public virtual void ResetPlayer()
	{
		
	}
	
	/// <summary>
	/// Returns a player to a live, visible, controllable state: it re-enables the collider,
	/// animation, movement, skills and buffs, shows the light, shadows and skinned meshes, refills
	/// hp to MaxHp and sets up the weapon from the character's gun ID and grade.
	/// </summary>
	protected void InitPlayerComponentsSetting()
	{
		GetComponent<Collider>().enabled = true;
		GetComponent<PlayerAnimation>().enabled = true;
		GetComponent<PlayerMovementMoter>().enabled = true;
		GetComponent<SpecialSkillsController>().enabled = true;
		GetComponent<PlayerBuffManager>().enabled = true;
		
		transform.FindChild("light").gameObject.SetActive(true);
		transform.FindChild("shadows").gameObject.SetActive(true);
		animation.Play();
		
		SkinnedMeshRenderer[] smrs = GetComponentsInChildren<SkinnedMeshRenderer>();
		foreach(SkinnedMeshRenderer smr in smrs)
				smr.enabled = true;
		
		gameObject.SetActive(true);
		GetComponent<PlayerMovementMoter>().IsActive = true;
		CharacterStatus charState = GetComponent<CharacterStatus>();
		charState.alive = true;
		charState.CurrentHp = charState.MaxHp;
		
		// The weapon is built from charState.gamingCharData, so that data must already be loaded
		// when this method runs.
		GetComponent<Weapon>().InitWeapon(StaticGameData.GetWeaponData(charState.gamingCharData.gunID), 
										  GetComponent<CharacterStatus>(), 
										  charState.gamingCharData.gunGrade );//the gun grad control
	}
	
	/// <summary>
	/// Stick input is 2D and its y becomes world z; MoveDir normalises it, so any non-zero tilt
	/// moves at full walk speed.
	/// </summary>
	public virtual void SyncMoveDir(Vector2 dir)
	{
		if(dir == Vector2.zero)
			animController.leftJoystickActive = false;
		else
			animController.leftJoystickActive = true;

		playerMoter.MoveDir = new Vector3(dir.x, 0, dir.y);
	}
		
	public virtual void SyncShootDir(Vector2 dir)
	{
		// Aiming slows walking to 60%: with MSpeed 5 the walk speed is 3 while the right stick is
		// held and back to 5 on release. A zero aim also clears FaceDir, so the character turns
		// toward its move direction instead.
		if(dir == Vector2.zero)
		{
			animController.rightJoystickActive = false;
			playerMoter.WalkSpeed = charState.MSpeed;
		}
		else if(dir != Vector2.zero)
		{
			animController.rightJoystickActive = true;			
			playerMoter.WalkSpeed = charState.MSpeed * 0.6f;
		}
		playerMoter.FaceDir = new Vector3(dir.x, 0, dir.y);
	}
	
	public virtual void OnUseItem(int itemID)
	{
		
	}
	    
	public virtual void OnUseSkill(int skillID, int skillLevel)
	{
		
	}
	
	public virtual void OnUnlockSkill()
	{
		
	}
    
	public virtual void OnGetGold(int gold)
	{
	    
	}
	
	public virtual void OnGetBuff(PlayerBuff buffID, float duration, float buffValue)
	{
		
	}
    
	public virtual void OnGetHeal(int healHp)
	{
		
	}
    
	public virtual void OnGetHurt(float damage, int effect, GameObject applier)
	{
		
	}
    
	public virtual void OnProcessDying()
	{
	}
    
	public virtual void OnDeath()
	{
	}
    
	public virtual void OnResurrection()
	{
	}
    
	public virtual void OnFinishResurrection()
	{
    
	}
    
	public virtual void OnKillZombie(int exp)
	{
    
	}
    
	public virtual void OnPlayerLevelUp(int level)
	{
	}
    
	public virtual void DebugActualDamage(float dmg)
    {
    }
}
