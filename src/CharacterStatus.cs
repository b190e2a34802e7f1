/*
 * Keeps a player character's live state: hit points, derived combat stats, damage handling,
 * level-up, healing and resurrection. GamingCharData carries the per-run values (hp, level, gun,
 * innate levels). CharacterStatus combines them with the level table row in attributes and the
 * modifiers in buffAttribute, computing each stat when it is read. ProcessDamageInfo returns a
 * reduced damage amount without touching hp, while AcceptDamage subtracts an amount and handles
 * death. Awake must run and ReloadData must be called before any stat is read, since the getters
 * read attributes, buffAttribute and gamingCharData.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class GamingCharData  {
	public int hp;		// current hp of character
	public int level;
	public string charName;
	public int charID;
	public int gunID;
	public int gunGrade;
	public int[] innateLevel;
	
	public GamingCharData (){}
	
	public GamingCharData (string charName, int charID, int level, int gunID, int gunGrade, int[] innateLevels)
	{
		this.charName = charName;
		this.level = level;
		this.charID = charID;
		this.gunGrade = gunGrade;
		this.gunID = gunID;
		innateLevel = innateLevels;
	}
	
	public float GetInnateData(CharAttr innateType)
	{
		// The innate level sits at the attribute's enum value minus one, so enum value 1 reads
		// element 0; the array needs an entry for every attribute that is read.
		return InnateManager.GetInnateAttribute(innateType, innateLevel[(int)innateType-1]);
	}
	
	public PlayerInfo ToPlayerInfo()
	{
		// The first two PlayerInfo arguments are zero, and the innate levels are copied into a new
		// list.
		return new PlayerInfo(0, 0, charName, level, charID, gunID, gunGrade, new List<int>(innateLevel));
	}
}

public class CharacterStatus : DamagableObject {


	public GamingCharData gamingCharData;
	public SoundFXController soundFX;

	public AudioClip adiRun;
	public AudioClip adiWalk;
	public AudioClip adiOnHit;
	public AudioClip adiDead;

	public AudioClip[] adiSkills;
	
	[HideInInspector]
	public LevelData attributes;
	[HideInInspector]
	public PlayerBuffManager buffManager;
	[HideInInspector]
	public BuffAttribute buffAttribute;
	

	private PlayerController playerController;
	
	private Color mainColor;
	
	public event OnPlayerValueChanged onHpChanged;		// delegate for hp bar
	public event OnPlayerValueChanged onMaxHpChanged;	// delegate for hp bar
	
	private PlayerController PlayerController
	{
		get
		{
			if(playerController == null)
			{
				playerController = GetComponent<PlayerController>();
			}
			return	playerController;
		}
	}
	
	public int CurrentHp {
		get
		{
			return gamingCharData.hp;
		}
		set
		{
			gamingCharData.hp = value;
			if(onMaxHpChanged != null)
				onMaxHpChanged(MaxHp);
			if(onHpChanged != null)
				onHpChanged(value);
		}
	}
	
	public int MaxHp {
		get
		{
			// Flat bonuses add first and the percentage multiplies after. For example, HP 100,
			// buff 20, innate 30 and hpPer 0.1 give 150 * 1.1 = 165, with the fraction truncated.
			return (int)((attributes.HP + buffAttribute.hp + gamingCharData.GetInnateData(CharAttr.HP)) * (1 + buffAttribute.hpPer));
		}
	}
	
	public int Atk {
		get
		{
			return (int)(attributes.ATK + gamingCharData.GetInnateData(CharAttr.ATT));
		}
	}
	
	public float Def {
		get
		{
			return (attributes.DEF + buffAttribute.def + gamingCharData.GetInnateData(CharAttr.DEFENSE)) * (1 + buffAttribute.defPer);
		}
	}
	
	public float MSpeed {
		get
		{
			// x(1 + gamedata)(1 + buff)
			return attributes.MSpeed * (1 + gamingCharData.GetInnateData(CharAttr.MSPEED)) * (1 + buffAttribute.mSpeedPer);
		}
	}
	
	public float ASpeedPer {
		get
		{
			// Returned as a multiplier: aSpeedPer 0.25 gives 1.25.
			return 1 + buffAttribute.aSpeedPer;
		}
	}
	
	public float LoaderPer {
		get
		{
			return buffAttribute.loaderPer + gamingCharData.GetInnateData(CharAttr.LOAD);
		}
	}
	
	public float RangePer {
		get
		{
			return buffAttribute.rangePer;
		}
	}
	
	public float CritProb {
		get
		{
			return attributes.Crit + buffAttribute.critProb + gamingCharData.GetInnateData(CharAttr.CRITODDS);
		}
	}
	
	public float CritRate {
		get
		{
			return attributes.CritRate + buffAttribute.critRate;
		}
	}
	public float ExpRate {
		get
		{
			return buffAttribute.expPer;
		}
	}
	
	public float DPS {
		get
		{
			// gunGrade is used directly as an index into the weapon's power array.
			return StaticGameData.GetWeaponData(gamingCharData.gunID).power[gamingCharData.gunGrade] + gamingCharData.GetInnateData(CharAttr.ATT);
		}
	}
	

	void Awake()
	{
		mainColor = Color.white;
		
		buffManager = GetComponent<PlayerBuffManager>();
		// SkillBase constructors keep a reference to this instance, so replacing it later would
		// detach them.
		buffAttribute = new BuffAttribute();
	}
	
	public void ReloadData(GamingCharData charData)
	{
		gamingCharData = charData;
		// Order matters: the level row must be loaded before MaxHp and MSpeed are read below.
		attributes = StaticGameData.GetCharacterLevelData(gamingCharData.charID, gamingCharData.level);
		CurrentHp = MaxHp;
		// Movement speed is pushed to the motor here rather than read live.
		GetComponent<PlayerMovementMoter>().WalkSpeed = MSpeed;
		alive = true;
	}

	public float ProcessDamageInfo(float dmg, int effect, GameObject shooter)
	{
		// Dead or invincible targets take nothing, and no rebound or shield side effects run.
		if(CurrentHp <= 0)
		{
			return 0;
		}
		if(buffManager.HasBuff(PlayerBuff.Invincible))
		{
			return 0;
		}
		if(buffManager.HasBuff(PlayerBuff.DmgRebound))
		{
			// Rebound reflects a share of the raw damage to the shooter, with a minimum of 1
			// point. For example, 40 damage at 0.5 sends back 20; the player then takes none and
			// the effect is cancelled.
			int returnDmg = (int)(dmg * buffManager.GetBuffData(PlayerBuff.DmgRebound).GetFloat("ReboundPercentage"));
			if(returnDmg < 1)
				returnDmg = 1;
			shooter.SendMessage("ApplyDamage", new BuffDmgInfo(returnDmg, 0, gameObject, DamageType.Skill, 0));
			dmg = 0;
			effect = 0;
		}
		else dmg = dmg * dmg / (dmg + (Def * 0.5f));
		if(buffManager.HasBuff(PlayerBuff.DmgAbsorb))
		{
			ShieldBuff shield = buffManager.GetBuffData(PlayerBuff.DmgAbsorb) as ShieldBuff;
			// The shield soaks damage first. For example, 30 damage against a 20-point shield
			// leaves 10 damage and an empty shield. Any shield buff cancels the hit's effect, even
			// when it is drained.
			if(dmg <= shield.buffValue)
			{
				shield.buffValue -= dmg;
				dmg = 0;
			}
			else if(shield.buffValue > 0)
			{
				dmg -= shield.buffValue;
				shield.buffValue = 0;
			}
			effect = 0;
		}
		
		// Any nonzero remaining damage is raised to at least 1, so 0.4 becomes 1.
		if(dmg > 0)	dmg = Mathf.Max(dmg, 1);
		
		return dmg;
	}
	
	public void AcceptDamage(float dmg, int effect)
	{
		// Hits are ignored once dead, so the death branch runs a single time.
		if(!alive)
			return;
		
		soundFX.PlayOneShot(adiOnHit, 1);
		
		// Fractional damage is truncated: 0.9 removes nothing but still plays the hit sound and
		// flash.
		CurrentHp -= (int)dmg;
		// Effect 2 flashes cyan; any other effect flashes red.
		StartCoroutine(OnHurtChangeColor(effect == 2 ? Color.cyan : Color.red));
		if(CurrentHp <= 0)
		{
			// Clamps to zero, which fires the hp events a second time.
			CurrentHp = 0;
			alive = false;
			soundFX.PlayOneShot(adiDead, 2);
			PlayerController.OnStartDying();
		}
		else
		{
			// Below 30% of max hp, for example under 30 of 100, the guide is notified on every
			// such hit.
			if(CurrentHp < MaxHp * 0.3f)
				GuideManager.Instance.OnPlayerEndangered();
			// Only a surviving hit with effect 2 adds Frozen.
			if(alive && effect == 2)
				buffManager.AddBuff(PlayerBuff.Frozen);
		}
	}
	
	private IEnumerator OnHurtChangeColor(Color color)
	{
		// Tints every skinned mesh for 0.2 seconds, then restores white.
		foreach (SkinnedMeshRenderer smr in GetComponentsInChildren<SkinnedMeshRenderer>()) {
			smr.material.color = color;
		}
		yield return new WaitForSeconds(0.2f);
		foreach (SkinnedMeshRenderer smr in GetComponentsInChildren<SkinnedMeshRenderer>()) {
			smr.material.color = mainColor;
		}
	}
	
	public int ActualAddExp(int exp)
	{
		// No exp is given at the level cap. Otherwise exp is scaled and truncated: 25 exp at
		// expPer 1.5 gives 37.
		if(gamingCharData.level == CsConst.MaxLevel)
			return 0;
		return (int)(exp * ExpRate);
	}
	
	public void OnLevelUp(int level)
	{
		gamingCharData.level = level;
		attributes = StaticGameData.GetCharacterLevelData(gamingCharData.charID, level);
		// A level-up refills hp to the new maximum before the blast spawns.
		CurrentHp = MaxHp;
		LevelUpBlast();
	}
	
	private void LevelUpBlast()
	{	
		// Spawns the Rebirth prefab parented to the player, dealing three times DPS.
		GameObject blast = Instantiate(Resources.Load("Skill/Rebirth"), transform.position, Quaternion.identity) as GameObject;
		blast.transform.parent = transform;
		RebirthAOE rebirth = blast.GetComponent<RebirthAOE>();
		rebirth.player = gameObject;
		rebirth.dmg = DPS * 3;
	}
	
	public int ActualCollectGold(int gold)
	{
		// For example, 100 gold at goldGainPer 1.5 gives 150.
		return (int)(gold * buffAttribute.goldGainPer);
	}
	
	public int OnHpRecovery(int hp)
	{
		// Heals at most the missing hp and returns the amount applied. For example, max 100,
		// current 90 and a heal of 25 restore 10.
		int remainHp = MaxHp - CurrentHp;
		int actualHp = (hp < remainHp) ? hp : remainHp;
		CurrentHp += actualHp;
		return actualHp;
	}
	
	public void CharacterResurrect()
	{
		// Invincible stays on until ResurrectionAnim finishes and removes it.
		buffManager.AddBuff(PlayerBuff.Invincible);
		CurrentHp = MaxHp;
		
		collider.enabled = true;
		// The radius starts at 0 so ExpandCollider can grow it from nothing.
		GetComponent<CapsuleCollider>().radius = 0;
		
		StartCoroutine(ResurrectionAnim());
	}
	
	public void CharacterResurrectWhenChangeGun()
	{
		StartCoroutine(ResurrectionAnimWhenChangeGun());
	}
	
	private IEnumerator ResurrectionAnimWhenChangeGun()
	{
		PlayerAnimation playerAnimation = GetComponent<PlayerAnimation>();
		// Gun-change revival plays one second of the run animation, then the same restore steps as
		// ResurrectionAnim, without wings or a blast.
		animation.Play(playerAnimation.run.name);
		yield return new WaitForSeconds(1);
		
		StartCoroutine(ExpandCollider());
		playerAnimation.OnAlive();
		foreach(Renderer renderer in GetComponentsInChildren<Renderer>())
		{
			renderer.enabled = true;
		}
		GetComponent<PlayerMovementMoter>().IsActive = true;
		GetComponent<Weapon>().OnReloadComplete();
		GetComponent<SpecialSkillsController>().enabled = true;
		foreach(Transform i in GetComponent<Weapon>().gunTransforms)
		{
			// Missing guns, and guns without a MuzzleFlash child, are skipped.
			Transform muzzleFlash = i ? i.FindChild("MuzzleFlash") : null;
			if(muzzleFlash)
				muzzleFlash.renderer.enabled = false;
		}
		alive = true;
		buffManager.RemoveBuff(PlayerBuff.Invincible);
		PlayerController.OnFinishResurrection();
	}
	
	private IEnumerator ResurrectionAnim()
	{
		PlayerAnimation playerAnimation = GetComponent<PlayerAnimation>();
		// After one second the wings attach to Bip01, the collider expands and a blast fires. The
		// rest of the rebirth clip then plays before control returns.
		animation.Play(playerAnimation.rebirth.name);
		yield return new WaitForSeconds(1);
		
		GameObject wing = Instantiate(Resources.Load("Battle/wings_1")) as GameObject;
		wing.transform.parent = transform.FindChild("Bip01");
		wing.transform.localRotation = Quaternion.Euler(0, 90, 90);
		wing.transform.localPosition = new Vector3(0.2f, 0, 0.35f);
		wing.animation.Play();
		
		StartCoroutine(ExpandCollider());

		LevelUpBlast();
		// Subtracts the second already waited, so the total wait matches the clip length.
		yield return new WaitForSeconds(playerAnimation.rebirth.length - 1);
		
		Destroy(wing);
		
		playerAnimation.OnAlive();
		foreach(Renderer renderer in GetComponentsInChildren<Renderer>())
		{
			renderer.enabled = true;
		}
		GetComponent<PlayerMovementMoter>().IsActive = true;
		GetComponent<Weapon>().OnReloadComplete();
		GetComponent<SpecialSkillsController>().enabled = true;
		foreach(Transform t in GetComponent<Weapon>().gunTransforms)
		{
			try{
				// A missing gun or MuzzleFlash throws, and the catch absorbs it.
				t.FindChild("MuzzleFlash").renderer.enabled = false;
				Debug.Log("it is  have MuzzleFlash in this Weapon");
			}catch {
				Debug.Log("it is not have MuzzleFlash in this Weapon");
			}
		}
		
		alive = true;
		buffManager.RemoveBuff(PlayerBuff.Invincible);
		PlayerController.OnFinishResurrection();
	}
	
	private IEnumerator ExpandCollider()
	{
		// The radius grows by 6 units per second up to 3, about half a second, stepping once per
		// physics update. It then snaps to 0.3 and physics is re-enabled.
		while(GetComponent<CapsuleCollider>().radius < 3)
		{
			GetComponent<CapsuleCollider>().radius += Time.deltaTime * 6;
			yield return new WaitForFixedUpdate();
		}
		GetComponent<CapsuleCollider>().radius = 0.3f;
		rigidbody.isKinematic = false;
	}
	
	public void PlayCharSoundFX(AudioClip clip)
	{
		// Null clips are ignored.
		if(clip)
			soundFX.PlayOneShot(clip, 0);
	}

}
