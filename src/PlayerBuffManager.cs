/*
 * Tracks a character's buffs, keyed by PlayerBuff id. The list keeps their order and the
 * dictionary does the lookups, and both always change together. The first add starts a coroutine
 * that ticks every 0.5 s, counts down auto buffs and removes expired ones. The last removal stops
 * that coroutine and the icon timer. Each buff that has a sprite gets a HUD icon in a row, with
 * its remaining seconds refreshed every 0.5 s.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerBuffManager : MonoBehaviour {
	
	public bool hasGUI = true;
	public GameObject buffIconPrefab;
	
	private CharacterStatus charState;
	private List<BuffBase> buffList;
	private Dictionary<PlayerBuff, BuffBase> buffSet;
	private List<GameObject> buffIconList;
	private Dictionary<PlayerBuff, GameObject> buffIconSet;
	private bool hasBuff = false;
	
	void Awake () {
		charState = GetComponent<CharacterStatus>();
		buffList = new List<BuffBase>();
		buffSet = new Dictionary<PlayerBuff, BuffBase>();
		buffIconList = new List<GameObject>();
		buffIconSet = new Dictionary<PlayerBuff, GameObject>();
	}
	
	public void AddBuff(BuffBase buff) {
		if(!hasBuff) {
			hasBuff = true;
			// Started by name so that StopCoroutine("CheckBuffState") in RemoveBuff can stop it.
			StartCoroutine("CheckBuffState");
		}
		if(!buffSet.ContainsKey(buff.buffID)) {
			buffSet.Add(buff.buffID,buff);
			buffList.Add(buff);
			buff.OnBuffBegin();
			if(hasGUI) {
				AddBuffIcon(buff.buffID);
			}
		} else {
			// A duplicate id refreshes the buff already held and drops the passed instance. Unlike
			// in the other overload, a new buff here always begins.
			buffSet[buff.buffID].RefreshBuff(buff);
		}
	}
	
	public BuffBase AddBuff(PlayerBuff buff) {
		if(!hasBuff) {
			hasBuff = true;
			StartCoroutine("CheckBuffState");
		}
		BuffBase newBuff = null;
		if(!buffSet.ContainsKey(buff)) {
			newBuff = BuffBase.GetBuffInstance(buff, charState);
			buffSet.Add(buff, newBuff);
			buffList.Add(newBuff);
			if(hasGUI) {
				AddBuffIcon(buff);
			}
		}
		// Non-auto buffs come back without OnBuffBegin, and an id already held returns null.
		if(newBuff != null) {
			if(newBuff.auto) {
				newBuff.OnBuffBegin();
			}
		}
		return newBuff;
	}
	
	public void RemoveBuff(PlayerBuff buff) {
		if(buffSet.ContainsKey(buff)) {
			buffSet[buff].OnBuffEnd();
			buffList.Remove(buffSet[buff]);
			buffSet.Remove(buff);
			RemoveBuffIcon(buff);
			if(buffList.Count == 0) {
				hasBuff = false;
				StopCoroutine("CheckBuffState");
				CancelInvoke("UpdateBuffIconCD");
			}
		}
	}
	
	public void RemoveAllBuff() {
		// This ends because each RemoveBuff drops buffList[0], and hasBuff clears once the list is
		// empty.
		while(hasBuff) {
			RemoveBuff(buffList[0].buffID);
		}
	}
	
	public bool HasBuff(PlayerBuff buff) {
		return hasBuff && buffSet.ContainsKey(buff);
	}
	
	public BuffBase GetBuffData(PlayerBuff buff) {
		if(buffSet.ContainsKey(buff)) {
			return buffSet[buff];
		} else {
			return null;
		}
	}
	
	IEnumerator CheckBuffState() {
		while(hasBuff) {
			foreach(BuffBase buff in buffList) {
				// Non-auto buffs never expire here; they only leave through RemoveBuff.
				if(!buff.auto) continue;
				buff.duration -= 0.5f;
				if(buff.duration < 0) {
					RemoveBuff(buff.buffID);
					// RemoveBuff changes buffList, so the loop stops at the first expiry. Buffs
					// after it miss that tick's 0.5 s decrement.
					break;
				}
			}
			yield return new WaitForSeconds(0.5f);
		}
	}
	
	private void AddBuffIcon(PlayerBuff buffID) {
		if(buffIconSet.ContainsKey(buffID)) return;
		GameObject buffIcon = GameObject.Instantiate(buffIconPrefab) as GameObject;
		Transform parent = Camera.mainCamera.GetComponent<BattleSceneNGUI>().mainPanel.transform;
		buffIcon.transform.parent = parent;
		buffIcon.transform.localRotation = Quaternion.identity;
		buffIcon.transform.localScale = new Vector3(64, 64, 1);
		// Icons sit in a row 80 units apart; the third is at x = 10 + 80 * 2 = 170.
		buffIcon.transform.localPosition = new Vector3(10 + 80 * buffIconList.Count, -110, 0);
		
		buffIcon.GetComponent<UISprite>().spriteName = "buff_icon_" + (int)buffID;
		// A buff with no matching sprite gets no icon and is not tracked.
		if(!buffIcon.GetComponent<UISprite>().isValid) {
			GameObject.Destroy(buffIcon);
		} else {
			buffIconList.Add(buffIcon);
			buffIconSet.Add(buffID,buffIcon);
			if(!IsInvoking("UpdateBuffIconCD")) {
				InvokeRepeating("UpdateBuffIconCD",0.1f,0.5f);
			}
		}
	}
	
	private void RemoveBuffIcon(PlayerBuff buffID) {
		if(buffIconSet.ContainsKey(buffID)) {
			buffIconList.Remove(buffIconSet[buffID]);
			GameObject.Destroy(buffIconSet[buffID]);
			buffIconSet.Remove(buffID);
			UpdateBuffIconPosition();
		}
	}
	
	private void UpdateBuffIconPosition() {
		int i = 0;
		foreach(GameObject buffIcon in buffIconList) {
			buffIcon.transform.localPosition = new Vector3(10 + 80 * i++, -110, 0);
		}
	}
	
	private void UpdateBuffIconCD() {
		foreach(PlayerBuff key in buffIconSet.Keys) {
			if(!buffSet.ContainsKey(key)) {
				RemoveBuffIcon(key);break;
			} else {
				// F0 rounds, so 4.6 s shows as "5s". The break after a removal keeps the
				// dictionary from being enumerated after it has changed.
				buffIconSet[key].GetComponentInChildren<TextMesh>().text = buffSet[key].duration.ToString("F0") + "s";
				continue;
			}
		}
	}
}
