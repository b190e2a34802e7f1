/*
 * Shows a boss's portrait, name and health bar through write-only properties, and IsShow toggles
 * the whole object.
 */
using System.Collections.Generic;
using UnityEngine;


public class BossLife:MonoBehaviour{
	
	public UITexture bossHeadPic;
	public UITexture healthBar;
	
	public TextMesh bossName;
	
	public Texture BossHead {
		set {
			bossHeadPic.mainTexture = value;
		}
	}
	
	public float HpPercentage {
		set{
			// Values at or below 0.00001 are clamped, so the bar's 295-unit width never reaches
			// zero or goes negative.
			if(value <= 0.00001f){
				value = 0.00001f;	
			}
			healthBar.transform.localScale = new Vector3(295 * value , 31,1);
		}
	}
	
	public string BossName {
		set {
			bossName.text = value;
		}
	}
	
	public List<Texture> bossPics;
	
	private Texture bossHead;

	private bool isShow;
	
	public bool IsShow{
		set{
			gameObject.SetActive(value);	
		}	
	}
}
