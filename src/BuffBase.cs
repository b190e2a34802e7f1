/*
 * Base class for player buffs on a CharacterStatus. It holds the buff id, duration and value plus
 * a named float store, and defines begin, update, end and refresh hooks for subclasses. The
 * default begin hook loads a prefab named after the buff id from Resources and attaches it to the
 * character; the default end hook destroys it. GetBuffInstance maps the known PlayerBuff values to
 * their subclasses and falls back to a plain BuffBase.
 */
using UnityEngine;
using System.Collections.Generic;


public class BuffBase
{
	public PlayerBuff buffID;
	public bool auto;
	public float duration;
	public float buffValue;
	
	protected Dictionary<string, float> buffData;	
	protected CharacterStatus charState;
	

	private GameObject buffFXObj;

	public BuffBase(PlayerBuff buff, CharacterStatus charState)
	{
		buffID = buff;
		this.charState = charState;
		buffData = new Dictionary<string, float>();
		auto = true;
	}

	public virtual string BuffInfo{
		get{
			return string.Empty;
		}
	}

	/// <summary>
	/// Inserts or overwrites, so a repeated name keeps only the last value.
	/// </summary>
	public void SetFloat(string name, float value)
	{
		if(!buffData.ContainsKey(name))
			buffData.Add(name, value);
		else
			buffData[name] = value;
	}
	
	public float GetFloat(string name)
	{
		// Throws KeyNotFoundException for a name that was never set.
		return buffData[name];
	}
	
	public virtual void OnBuffBegin()
	{
		Debug.Log("Load Resources Buff/Buff_" + buffID.ToString());
		Object objPrefab = Resources.Load("Buff/Buff_" + buffID.ToString());
		
		// With no matching prefab the buff runs without an effect.
		if(!objPrefab) return;	
		Debug.Log("Instantiate FX");
		buffFXObj = Object.Instantiate(objPrefab) as GameObject;
		if(buffFXObj != null) {
			// The effect follows the character, one unit above its origin.
			buffFXObj.transform.parent = charState.transform;
			buffFXObj.transform.localPosition = new Vector3(0, 1, 0);
		}

	}
	
	public virtual void OnBuffUpdate()
	{

	}
	
	public virtual void OnBuffEnd()
	{
		if(buffFXObj != null) {
			Object.Destroy(buffFXObj);
		}
	}

	/// <summary>
	/// Does nothing by default, so a plain buff ignores a re-applied buff.
	/// </summary>
	public virtual void RefreshBuff(BuffBase newBuff)
	{
	}

	public static BuffBase GetBuffInstance(PlayerBuff buffID, CharacterStatus charState)
	{
		switch(buffID){
		case PlayerBuff.CarryBatery:
			return new CarryBateryBuff(charState);
		case PlayerBuff.ExtraAttack:
			return new ExtraAttackBuff(charState);
		case PlayerBuff.ExtraHp:
			return new ExtraHpBuff(charState);
		case PlayerBuff.ExtraGold:
			return new ExtraGoldBuff(charState);
		case PlayerBuff.ExtraExp:
			return new ExtraExpBuff(charState);
		case PlayerBuff.Frozen:
			return new FrozenBuff(charState);
		case PlayerBuff.DmgAbsorb:
			return new ShieldBuff(charState);
		case PlayerBuff.SpeedUp:
			return new SpeedUpBuff(charState);
		}
		// Any id without a case gets a plain buff with only the default effect hooks.
		return new BuffBase(buffID, charState); 
	}
}
