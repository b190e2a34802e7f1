/*
 * Shows a floating reward tip that rises and fades, then destroys itself. Start begins a FadeOut
 * timer of lastTime seconds. While isShowWarn is set, Update moves the object up at speed units
 * per second and lowers the alpha of its labels and texture. The Warn methods fill in the text and
 * picture, then start another timer.
 */
using UnityEngine;
using System.Collections;

public class BoutiquesInTip : MonoBehaviour {
	public float speed = 70;
	public float lastTime = 2.3f;
	public Color texColor;

	public string tip;
	
	public float fontSize = 30;
	
	private float timeCounter;
	private bool  isShowWarn;

	public UILabel getJifen_01;
	public UILabel getJifen_02;
	public UILabel lab_01;
	public UILabel lab_02;
	public UITexture tex_03;
	private float n = 1.0f;
	
	
	void Start() {
		isShowWarn = true;
		timeCounter = lastTime;
		StartCoroutine(FadeOut());
	}
	
	void Update() {
		// on position y increase
		if(isShowWarn){
		// n drops by 0.01 every frame whatever the frame time. The texColor alpha is remaining
		// time divided by (lastTime - 0.5); with lastTime 2.3 and 1.8 seconds left it is 1.0, and
		// it goes above 1 before that.
		n -= 0.01f;
		timeCounter -= Time.deltaTime;
		texColor.a = timeCounter / (lastTime - 0.5f);

		getJifen_01.color = texColor;
		getJifen_02.color = new Color(1f,46f/255f,18f/255f,n);
		lab_01.color = texColor;
		lab_02.color = texColor;
		tex_03.color = new Color(1f,1f,1f,n);

		transform.localPosition += new Vector3(0, 0 + (speed) * Time.deltaTime, 0);
		}
	}
	
	/// <summary>
	/// destroy the tip when time is gone
	/// </summary>
	IEnumerator FadeOut() {
		yield return new WaitForSeconds(lastTime);
		Destroy(this.gameObject);
	}

	private void ShowJiFen(bool isSheid){       //屏蔽什么东西的时候还是有字的
		string str01 = StaticGameScripts.GetSceneScript("LuckWheel").GetScript("YouHasbeen");
		string str02 =StaticGameScripts.GetSceneScript("LuckWheel").GetScript("Lab_LookStr_1");
		getJifen_01.text = str01;
		// Puts "2" in front of the looked-up text when shielded, and "1" otherwise.
		getJifen_02.text = isSheid ? "2"+ str02 : "1" + str02 ;
	}
	
	//赢得 钻石 还是黄金
	public void WarnGetTokenAndWearon(string strStart,string strLast,Texture boutiquePic,bool isSheid = false) {
		lab_01.text = strStart;
		lab_02.text = "X" + strLast;
		tex_03.mainTexture = boutiquePic;
		ShowJiFen(isSheid);
		isShowWarn = true;
		// FadeOut is already running from Start, so the object is destroyed when the earliest
		// running timer ends.
		this.StartCoroutine("FadeOut");
	}

	//弹出屏蔽奖品还是提升奖品 提升幸运
	public void WarnImproveLevelOrOther(string targetName,Texture boutique,bool isUnLock, bool isSheid = false){
		lab_01.text = targetName;
		lab_02.text = isUnLock ? "被解锁" : "的等级已提升";
		tex_03.mainTexture = boutique;
		ShowJiFen(isSheid);
		isShowWarn = true;
		StartCoroutine(FadeOut());
	}

	public void CharacterLeveIsMax(int tokenNum,bool isGold){       //该项技能已满级
		lab_01.text = "该项技能已经满级";
		string TokenStr = isGold? "金币" : "钻石";
		// The format places the token word before the number.
		lab_02.text =string.Format("获得了{1}{0}",tokenNum,TokenStr);
		
	}

	//直接启动 已经获得了小礼物
	public void GetBoutiqueShowXiaoGuo(){
		isShowWarn = true;
	}
}
