/*
 * Draws a modal information board with IMGUI. ShowInfoBroad or ShowPromoteBroad stores the board
 * ID, a caller's drawing callback and button captions, enables the component and starts PopUp,
 * after which OnGUI calls DrawBoard on every GUI pass. While an animation runs, DrawBoard draws
 * only the backdrop and board. Afterwards it runs the callback and draws buttons that play a
 * sound, send OnInfoBoardYes or OnInfoBoardBack with the board ID, and start ShrenkIn, which
 * disables the component when done. Layout values are in a 1024x768 space scaled by CsGUI.
 */
using System.Collections.Generic;

public class CommonInfoBroad : UnityEngine.MonoBehaviour {
	
	public UnityEngine.GUISkin mySkin ;
	public UnityEngine.Texture2D texInfoBoard;	
	
	public UnityEngine.AudioClip adiYes;
	public UnityEngine.AudioClip adiNo;
	public UnityEngine.AudioClip adiShowup;
	public SoundFXController soundPlayer;
	
	public delegate void ShowInfoFunc();
	/// <summary>
	/// Caller-supplied drawer, run inside DrawBoard only after the animations finish; null draws no
	/// body.
	/// </summary>
	ShowInfoFunc infoFunc;
	
	string yesButton;
	string backButton;
	
	/// <summary>
	/// Selects the button layout in DrawBoard and is passed as the argument of the SendMessage
	/// calls.
	/// </summary>
	Board broadID;
	
	bool playPopupAnimation=false;
	bool playShrenkinAnimation=false;
	
	/// <summary>
	/// Final board rectangle set by the Show methods; PopUp grows toward it and ShrenkIn shrinks
	/// from it.
	/// </summary>
	UnityEngine.Rect targetRect;
	/// <summary>
	/// Rectangle actually drawn each pass, rewritten by the animation coroutines.
	/// </summary>
	UnityEngine.Rect boardRect;
	UnityEngine.GUIStyle shopButtonStyle;
	
	UnityEngine.GUIStyle buyButtonStyle;
	UnityEngine.GUIStyle suitButtonStyle;
	
	UnityEngine.GUIStyle infoStyle;
	
	/// <summary>
	/// Falls back to a SoundFXController on the same GameObject when the field is unassigned.
	/// </summary>
	public SoundFXController SoundPlayer
    {
        get
        {
            if (!soundPlayer)
            {
                soundPlayer = GetComponent<SoundFXController>();
            }
            return soundPlayer;
        }
    }
	
	// Use this for initialization
	void Start () {
		
		// Font sizes and top padding are scaled by the vertical ratio to a 768-high layout. Buy
		// and operate buttons also get 1.5 times their skin font size. Needs mySkin with the three
		// named styles.
		infoStyle = new UnityEngine.GUIStyle();
		infoStyle.font = mySkin.font;
		infoStyle.fontSize = (int)CsGUI.CY(30);
		infoStyle.normal.textColor = UnityEngine.Color.white;
		infoStyle.alignment = UnityEngine.TextAnchor.MiddleCenter;
		infoStyle.fontStyle = UnityEngine.FontStyle.Bold;
		
		shopButtonStyle = new UnityEngine.GUIStyle(mySkin.GetStyle("btnSelectGame"));
		shopButtonStyle.fontSize = (int)CsGUI.CY(shopButtonStyle.fontSize);
		shopButtonStyle.padding.top = (int)CsGUI.CY(shopButtonStyle.padding.top);
		buyButtonStyle = new UnityEngine.GUIStyle(mySkin.GetStyle("btnBuyItem"));
		buyButtonStyle.fontSize = (int)CsGUI.CY(buyButtonStyle.fontSize*1.5f);
		buyButtonStyle.padding.top = (int)CsGUI.CY(buyButtonStyle.padding.top);
		
		
		suitButtonStyle = new UnityEngine.GUIStyle(mySkin.GetStyle("btnOperateItem"));
		suitButtonStyle.fontSize = (int)CsGUI.CY(suitButtonStyle.fontSize*1.5f);
		suitButtonStyle.padding.top = (int)CsGUI.CY(suitButtonStyle.padding.top);
	}
	
	void OnGUI (){
		UnityEngine.GUI.skin = mySkin;
		// Lower depth draws on top, so -20 puts the board in front of GUI drawn at higher depth.
		UnityEngine.GUI.depth = -20;
		DrawBoard(broadID);
	}
		
	/// <summary>
	/// 显示信息面板
	/// </summary>
	/// <param name='id'>
	/// 信息板ID
	/// </param>
	/// <param name='showInfo'>
	/// 绘制信息的函数
	/// </param>
	/// <param name='yes'>
	/// Yes按钮文字
	/// </param>
	/// <param name='back'>
	/// Back按钮文字，传入null删除此按钮
	/// </param>
	public void ShowInfoBroad(Board id,  ShowInfoFunc showInfo, string yes="YES", string back=null, float autoCloseDelay = 0){
		// Each call resets state and starts a new PopUp without stopping running coroutines; a
		// ShrenkIn in progress quits when it sees playPopupAnimation set.
		if (audio) audio.PlayOneShot(adiShowup);
		broadID = id;
		infoFunc = showInfo;
		yesButton = yes;
		backButton = back;
		
		playShrenkinAnimation = false;
		playPopupAnimation = true;
		targetRect = CsGUI.CRect(180,210,664,367,UIRelative.AllRelative);
		StartCoroutine(PopUp());
		// With autoCloseDelay of 0 or less, the board stays until a button is pressed.
		if (autoCloseDelay > 0) // 计时自动关闭
		{
			StartCoroutine( WaitForClose(autoCloseDelay) );
		}
		// Re-enabling turns OnGUI back on after ShrenkIn disabled the component.
		enabled = true;
	}	
	
	/// <summary>
	/// Like ShowInfoBroad, but with a larger target rectangle, no auto-close, and captions for the
	/// buy and back buttons of the promotion layout.
	/// </summary>
	public void ShowPromoteBroad(Board id, ShowInfoFunc showFunc, string buy, string play )
	{
		if (audio) audio.PlayOneShot(adiShowup);
		broadID = id;
		infoFunc = showFunc;
		
		playShrenkinAnimation = false;
		playPopupAnimation = true;
		
		yesButton = buy;
		backButton = play;
		
		targetRect = CsGUI.CRect(65,160,894,480,UIRelative.AllRelative);
		StartCoroutine(PopUp());
		enabled = true;
	}
	
	void DrawBoard(Board id)
	{
		// A full-screen box, then the board texture at the current animated rectangle.
		UnityEngine.GUI.Box(new UnityEngine.Rect(0,0,UnityEngine.Screen.width,UnityEngine.Screen.height),string.Empty);
		UnityEngine.GUI.DrawTexture(boardRect, texInfoBoard);
		
		if( playPopupAnimation || playShrenkinAnimation )
		{
			// While animating, this invisible full-screen button captures clicks; no buttons are
			// drawn and the callback is not run.
			UnityEngine.GUI.Button(new UnityEngine.Rect(0,0,UnityEngine.Screen.width,UnityEngine.Screen.height),string.Empty,"Label");
			return;
		}
		
		if (infoFunc != null) infoFunc();
		
		// Promotion boards use the wider buy/operate layout, drawn whatever the captions are.
		if ( id == Board.WEAPON_PROMOTION || id == Board.ITEM_PROMOTION || id == Board.WEAPON_PROMOTION_FAIL || id == Board.ITEM_PROMOTION_FAIL )		// 商店用的信息板
		{
			if (UnityEngine.GUI.Button(	CsGUI.CRect(395,500,180,82,UIRelative.AllRelative), backButton, suitButtonStyle)) {
				// If a receiver opens another board from these messages, the playPopupAnimation
				// check in ShrenkIn stops this shrink.
				SoundPlayer.PlayOneShot(adiNo, 0); // 关闭
				StartCoroutine(ShrenkIn());
				SendMessage("OnInfoBoardBack",id, UnityEngine.SendMessageOptions.DontRequireReceiver);
			}
			if (UnityEngine.GUI.Button(	CsGUI.CRect(605,500,240,82,UIRelative.AllRelative), yesButton, buyButtonStyle)) {
				SoundPlayer.PlayOneShot(adiYes, 0); // 关闭
				SendMessage("OnInfoBoardYes",id, UnityEngine.SendMessageOptions.DontRequireReceiver);
				StartCoroutine(ShrenkIn());
			}	
		}else if (backButton != null) {
			if (UnityEngine.GUI.Button(	CsGUI.CRect(260,460,206,89,UIRelative.AllRelative), backButton, shopButtonStyle)) {
				SoundPlayer.PlayOneShot(adiNo, 0); // 关闭
				StartCoroutine(ShrenkIn());
				SendMessage("OnInfoBoardBack",id, UnityEngine.SendMessageOptions.DontRequireReceiver);
			}
			if (UnityEngine.GUI.Button(	CsGUI.CRect(550,460,206,89,UIRelative.AllRelative), yesButton, shopButtonStyle)) {
				SoundPlayer.PlayOneShot(adiYes, 0); // 关闭
				SendMessage("OnInfoBoardYes",id, UnityEngine.SendMessageOptions.DontRequireReceiver);
				StartCoroutine(ShrenkIn());
			}	
		}else if (yesButton != null) {
			if (UnityEngine.GUI.Button(	CsGUI.CRect(406,460,206,89,UIRelative.AllRelative), yesButton, shopButtonStyle)) {
				SoundPlayer.PlayOneShot(adiYes, 0); // 关闭
				SendMessage("OnInfoBoardYes",id, UnityEngine.SendMessageOptions.DontRequireReceiver);
				StartCoroutine(ShrenkIn());
			}
		}
		
		// Drawn after the real buttons so those take clicks first; other clicks land on this
		// invisible button.
		UnityEngine.GUI.Button(new UnityEngine.Rect(0,0,UnityEngine.Screen.width,UnityEngine.Screen.height),string.Empty,"Label");
	}
	
	/// <summary>
	/// Two phases of seven frames each, adding 0.015 per frame until 0.1 is reached. It grows from
	/// a zero-size rect at the layout centre to a fixed middle rect, then morphs to targetRect. The
	/// timing is per frame, not per second.
	/// </summary>
	System.Collections.IEnumerator PopUp()
	{
		playShrenkinAnimation = false;
		float timeCounter  = 0;
		
		while( timeCounter < 0.1f )
		{
			timeCounter += 0.015f;
			boardRect = CsGUI.LerpRect(CsGUI.CRect(512,384,0,0,UIRelative.AllRelative), CsGUI.CRect(130,160,764,467,UIRelative.AllRelative), timeCounter/0.1f);
			yield return new UnityEngine.WaitForEndOfFrame();
		}
		
		timeCounter = 0;
		while( timeCounter < 0.1f )
		{
			timeCounter += 0.015f;
			// The final step assigns targetRect exactly.
			if( timeCounter >= 0.1f )
				boardRect = targetRect;
			else
				boardRect = CsGUI.LerpRect(CsGUI.CRect(130,160,764,467,UIRelative.AllRelative), targetRect, timeCounter/0.1f);
			yield return new UnityEngine.WaitForEndOfFrame();
		}
		
		playPopupAnimation = false;
		
	}
	
	/// <summary>
	/// Shrinks toward a small rect at (480,800) in layout units, below the 768-high layout, over
	/// seven frames. It then disables the component so OnGUI stops.
	/// </summary>
	System.Collections.IEnumerator ShrenkIn()
	{
		playShrenkinAnimation = true;
		
		float timeCounter = 0;
		while( timeCounter < 0.1f )
		{
			// A board shown mid-shrink takes over, and this coroutine quits without disabling the
			// component.
			if( playPopupAnimation ) // for insurance
			{
				playShrenkinAnimation = false;
				yield break;
			}
			
			timeCounter += 0.015f;
			boardRect = CsGUI.LerpRect(targetRect, CsGUI.CRect(480, 800, 64,0,UIRelative.AllRelative), timeCounter/0.1f);
			yield return new UnityEngine.WaitForEndOfFrame();
		}
		enabled = false;
	}
	
	
	/// <summary>
	/// Starts ShrenkIn after the delay, whatever the board shows by then.
	/// </summary>
	System.Collections.IEnumerator WaitForClose( float delay  )
	{
		yield return new UnityEngine.WaitForSeconds(delay);
		StartCoroutine( ShrenkIn() );
	}
}
