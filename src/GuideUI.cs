using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;


public class GuideUI : MonoBehaviour
{
    /// <summary>
    /// The gui skin.
    /// </summary>
    public GUISkin guideSkin;
    
    /// <summary>
    /// The texture of the finger's up icon.
    /// </summary>
    public Texture2D texFingerUp;
    /// <summary>
    /// The texture of the finger's down icon.
    /// </summary>
    public Texture2D texFingerDown;
    /// <summary>
    /// The texture of the finger's finger.
    /// </summary>
    public Texture2D texFingerThumb;
    /// <summary>
    /// The texture of the finger's tip background icon.
    /// </summary>
    public Texture2D texTipBg;
    /// <summary>
    /// The texture of the finger's active area frame icon.
    /// </summary>
    public Texture2D texActiveAreaFrame;
    /// <summary>
    /// The texture of the finger's mask area.
    /// </summary>
    private Texture2D texMask;   
    /// <summary>
    /// The style of the tip.
    /// </summary>
    private GUIStyle tipStyle;
    
    /// <summary>
    /// The type of the finger's show.
    /// </summary>
    private FingerShowType showType; 
    /// <summary>
    /// The active area
    /// </summary>
    private Rect activeArea;
    /// <summary>
    /// The mask area.
    /// </summary>
    private Rect maskArea;    
    /// <summary>
    /// The roundRadium.
    /// </summary>
    private float roundRadium;
    /// <summary>
    /// The displacement of the finger's y axis.
    /// </summary>
    private float yDisplacement;
    /// <summary>
    /// The displacement of the finger's x axis.
    /// </summary>
    private float xDisplacement;
    /// <summary>
    /// If ture the exclusive area will be effective.
    /// </summary>
    private bool exclusiveActiveArea;
    /// <summary>
    /// If ture the maskLayer will be shown.
    /// </summary>
    private bool showMaskLayer;
    /// <summary>
    /// If true the finger will be shown.
    /// </summary>
    private bool showFinger;  
    /// <summary>
    /// If ture the active area frame will be shown.
    /// </summary>
    private bool showActiveAreaFrame; 
    

    /// <summary>
    /// The asset of the guide broad.
    /// </summary>
    public Texture2D texInfoBoard;
    
    /// <summary>
    /// The guide broad style.
    /// </summary>
    public GUIStyle infoStyle; 
    
    /// <summary>
    /// The content of the tip.
    /// </summary>
    private string tipInfo; 
    
    /// <summary>
    /// If true the guide broad will be shown.
    /// </summary>
    private bool showGuideBroad;
    
    /// <summary>
    /// The function that show the "content" of guide broad.
    /// </summary>
    private ShowInfoFunc infoFunc; 
    
    /// <summary>
    /// The confirm function.
    /// ntoice: If not null this func will be invokded when the broad has shrunk after the player clicks the confirm button.
    /// </summary>
    private NotifyInfoFun onComfirmFunc;    
    
    /// <summary>
    /// The confirm button "label", it will be got from script module in the Start() method.
    /// </summary>
    private string yesButton;
    
    /// <summary>
    /// If ture the confirm button of the guide broad will be shown.
    /// </summary>
    private bool showYesButton = true;
    
    /// <summary>
    /// If ture the popup animation of the guid broad is playing.
    /// </summary>
    private bool playPopupAnimation;    

    /// <summary>
    /// If ture the shrenk animation of the guide broad is playing.
    /// </summary>
    private bool playShrenkinAnimation;
    /// <summary>
    /// The rect of the guide broad.
    /// </summary>
    private Rect boardRect;    
   
    /// <summary>
    /// The style of the shop button.
    /// </summary>
    private GUIStyle shopButtonStyle;
    /// <summary>
    /// Identifies the current auto close request.
    /// </summary>
    private int autoCloseId;
    /// <summary>
    /// Gets the instance.
    /// </summary>
    /// <value>
    /// The singleton instance.
    /// ntotice: if the instance is null, there will be a new GuideUI component under the main camera.
    /// </value>
    public static GuideUI Instance
    {
        get {
            GuideUI go = Camera.main.GetComponent<GuideUI> ();
            if (!go) {
                go = Camera.main.gameObject.AddComponent<GuideUI> ();
            }
            return go;
        }
    }

    #region initialize
    /// <summary>
    /// Init varibles when the component starts.
    /// </summary>
    void Start ()
    {    
        infoStyle = new GUIStyle ();
        infoStyle.font = guideSkin.font;
        infoStyle.fontSize = (int)CsGUI.CY (30f);
        infoStyle.normal.textColor = Color.white;
        infoStyle.alignment = TextAnchor.MiddleCenter;
        infoStyle.fontStyle = FontStyle.Bold;
        infoStyle.richText = true;
        infoStyle.wordWrap = true;
        
        tipStyle = new GUIStyle (guideSkin.GetStyle ("labTip"));
        tipStyle.fontSize = (int)CsGUI.CY (30f);
        tipStyle.alignment = TextAnchor.MiddleCenter;
        tipStyle.normal.textColor = Color.black;
        tipStyle.wordWrap = true;
        
        shopButtonStyle = new GUIStyle (guideSkin.GetStyle ("btnSelectGame"));
       
        shopButtonStyle.fontSize = (int)CsGUI.CY (shopButtonStyle.fontSize);
        shopButtonStyle.padding.top = (int)CsGUI.CY (shopButtonStyle.padding.top);
        yesButton = StaticGameScripts.GetSceneScript ("Guide").GetScript ("Known");

        texMask = new Texture2D (1, 1);
        texMask.SetPixel (0, 0, new Color (0, 0, 0, 0.4f));
        texMask.Apply ();
    }
    
    /// <summary>
    /// Restart Coroutine When the component is enabled.
    /// </summary>
    void OnEnable ()
    {
        StartCoroutine (FingerPointDown ());
        StartCoroutine (FingerPointRight ());
    }
    
    /// <summary>
    /// Disables the guide UI
    /// </summary>
    void OnDisable ()
    {
        ResetFingerGuideUIState ();
    }
    #endregion

    #region onGUI
    /// <summary>
    /// Draws the finger's layers(such as tip gameObject, maskLayer,finger,broad).
    /// </summary>
    void OnGUI ()
    {
        GUI.depth = -100;
        GUI.skin = guideSkin;
        
        #region Display active area
       
        if (exclusiveActiveArea) {
            // Up - over - Down
            GUI.Button (CsGUI.CRect (0f, 0f, 1024f, activeArea.yMin, UIRelative.AllRelative), string.Empty, "Label");
            GUI.Button (CsGUI.CRect (0f, activeArea.yMax, 1024f, 768f - activeArea.yMax, UIRelative.AllRelative), string.Empty, "Label");
            // Up - left - Down
            GUI.Button (CsGUI.CRect (0f, activeArea.yMin, activeArea.xMin, activeArea.height, UIRelative.AllRelative), string.Empty, "Label");
            GUI.Button (CsGUI.CRect (activeArea.xMax, activeArea.yMin, 1024f, activeArea.height, UIRelative.AllRelative), string.Empty, "Label");
        }
        
        if (showMaskLayer) {
            // Up - over - Down
            GUI.DrawTexture (CsGUI.CRect (0f, 0f, 1024f, maskArea.yMin, UIRelative.AllRelative), texMask);
            GUI.DrawTexture (CsGUI.CRect (0f, maskArea.yMax, 1024f, 768f - maskArea.yMax, UIRelative.AllRelative), texMask);
            // Up - left - Down
            GUI.DrawTexture (CsGUI.CRect (0f, maskArea.yMin, maskArea.xMin, maskArea.height, UIRelative.AllRelative), texMask);
            GUI.DrawTexture (CsGUI.CRect (maskArea.xMax, maskArea.yMin, 1024f, maskArea.height, UIRelative.AllRelative), texMask);
        }
        
        if (showActiveAreaFrame) {
            GUI.DrawTexture (CsGUI.CRect (activeArea.x, activeArea.y, activeArea.width, activeArea.height, UIRelative.AllRelative), texActiveAreaFrame);
        }
        #endregion
        
        #region Display guide UI
        // Point down / left / right. 
        if (showFinger) {
            if (showType == FingerShowType.PointDown) {
                GUI.DrawTexture (CsGUI.CRect (activeArea.center.x - 105, activeArea.yMin - 190f, 210, 94f, UIRelative.AllRelative), texTipBg);
                GUI.Label (CsGUI.CRect (activeArea.center.x - 95, activeArea.yMin - 185f, 190, 80f, UIRelative.AllRelative), 
                    tipInfo , tipStyle);
                Matrix4x4 mBackUp = GUI.matrix;
                Rect drawRect = CsGUI.CRect (activeArea.center.x - 25, activeArea.yMin - 50f + yDisplacement, 50, 60, UIRelative.AllRelative);
                GUIUtility.RotateAroundPivot(90f, drawRect.center);
                GUI.DrawTexture (drawRect, texFingerDown);
                GUI.matrix = mBackUp;
            } else if (showType == FingerShowType.PointRight) {
                GUI.DrawTexture (CsGUI.CRect (activeArea.xMin - 300, activeArea.center.y - 47f, 210, 94f, UIRelative.AllRelative), texTipBg);
                GUI.Label (CsGUI.CRect (activeArea.xMin - 290, activeArea.center.y - 42f, 190, 80f, UIRelative.AllRelative),
                    tipInfo, tipStyle);
                Rect drawRect = CsGUI.CRect (activeArea.xMin - 40 + xDisplacement, activeArea.center.y - 30, 50, 60, UIRelative.AllRelative);
                GUI.DrawTexture (drawRect, texFingerDown);
            } else if (showType == FingerShowType.PointLeft) {
                GUI.DrawTexture (CsGUI.CRect (activeArea.xMax + 70, activeArea.center.y - 47f, 210, 94f, UIRelative.AllRelative), texTipBg);
                GUI.Label (CsGUI.CRect (activeArea.xMax + 70, activeArea.center.y - 42f, 190, 80f, UIRelative.AllRelative),
                    tipInfo,tipStyle);
                Rect drawRect = CsGUI.CRect (activeArea.xMax + 70 + xDisplacement, activeArea.center.y - 30, -50, 60, UIRelative.AllRelative);
                GUI.DrawTexture (drawRect, texFingerDown);
            } else if (showType == FingerShowType.LeftRotate) {
                GUI.DrawTexture (CsGUI.CRect (activeArea.center.x - 105, activeArea.yMin - 190f, 210, 94f, UIRelative.AllRelative), texTipBg);
                GUI.Label (CsGUI.CRect (activeArea.center.x - 95, activeArea.yMin - 185f, 190, 80f, UIRelative.AllRelative), 
                    tipInfo, tipStyle);               
                Rect drawRect = new Rect (CsGUI.CX (activeArea.center.x ) + CsGUI.CY ((70f) * Mathf.Cos (Time.time * 4f)) - CsGUI.CX (texFingerThumb.width),
                                          CsGUI.CY (activeArea.center.y ) + CsGUI.CY ((70f) * Mathf.Sin (Time.time * 4f)),
                                          CsGUI.CX (texFingerThumb.width), CsGUI.CY (texFingerThumb.height));
                GUI.DrawTexture (drawRect, texFingerThumb);
            } else if (showType == FingerShowType.RightRotate) {
                GUI.DrawTexture (CsGUI.CRect (activeArea.center.x - 105, activeArea.yMin - 190f, 210, 94f, UIRelative.AllRelative), texTipBg);
                GUI.Label (CsGUI.CRect (activeArea.center.x - 95, activeArea.yMin - 185f, 190, 80f, UIRelative.AllRelative), 
                    tipInfo, tipStyle);            
                
                Rect drawRect = new Rect (CsGUI.CX (activeArea.center.x ) + CsGUI.CY ((70f) * Mathf.Cos (Time.time * 4f)) + CsGUI.CX (texFingerThumb.width),
                                          CsGUI.CY (activeArea.center.y ) + CsGUI.CY ((70f) * Mathf.Sin (Time.time * 4f)),
                                          -CsGUI.CX (texFingerThumb.width), CsGUI.CY (texFingerThumb.height));
                GUI.DrawTexture (drawRect, texFingerThumb);
            }
        }
        
        #endregion
        
        #region Display broad information
        if (showGuideBroad) {
            ShowBroad();
        }
        #endregion
    }
    
    /// <summary>
    /// Shows the broad f show.
    /// </summary>
    void ShowBroad () {
        GUI.Label (new Rect(0, 0, Screen.width, Screen.height), string.Empty, "btnMask");
       
        GUI.DrawTexture (boardRect, texInfoBoard);
        
        if (playPopupAnimation || playShrenkinAnimation) {
            return;   
        }
        
        if (infoFunc != null) { 
            infoFunc ();
        }
        if (showYesButton) {
            if (GUI.Button (CsGUI.CRect (406, 460, 206, 89, UIRelative.AllRelative), yesButton, shopButtonStyle)) {
                StartCoroutine (ShrenkIn ());
            }
        }
        GUI.Button(new Rect(0, 0, Screen.width, Screen.height), string.Empty, "Label");
    }
    #endregion
    
    #region Coroutines
    /// <summary>
    /// Coroutine the PopUp the guide broad.
    /// </summary>
    IEnumerator PopUp ()
    {
        playShrenkinAnimation = false;
        
        float timeCounter = 0;
        while (timeCounter < 0.1f) {
            timeCounter += 0.033f;
            boardRect  = CsGUI.LerpRect (CsGUI.CRect (512f, 384f, 0, 0, UIRelative.AllRelative), CsGUI.CRect (130, 160, 764, 467, UIRelative.AllRelative), timeCounter / 0.1f);            
            yield return new WaitForEndOfFrame ();
        }
        
        timeCounter = 0f;
        while (timeCounter < 0.1f) {           
            timeCounter += 0.033f;
            if (timeCounter >= 0.1f) {
                boardRect  = CsGUI.CRect (180, 210, 664, 367, UIRelative.AllRelative);
            } else {
                boardRect  = CsGUI.LerpRect (CsGUI.CRect (130, 160, 764, 467, UIRelative.AllRelative), CsGUI.CRect (180, 210, 664, 367, UIRelative.AllRelative), timeCounter / 0.1f);
            }
            yield return new WaitForEndOfFrame ();
        }
        
        playPopupAnimation = false;
    }
    
    /// <summary>
    /// Coroutine the shrenk in
    /// </summary>
    IEnumerator ShrenkIn ()
    {
        playShrenkinAnimation = true;
        
        float timeCounter = 0;
        while (timeCounter < 0.1f) {            
            if (playPopupAnimation) {
                playShrenkinAnimation = false;
                yield break;
            }
            timeCounter += 0.033f;
            boardRect  = CsGUI.LerpRect (CsGUI.CRect (180, 210, 664, 367, UIRelative.AllRelative), CsGUI.CRect (480, 800, 64, 0, UIRelative.AllRelative), timeCounter / 0.1f);          
            yield return new WaitForEndOfFrame  ();    
        }
        
        showGuideBroad = false;
        
        if (onComfirmFunc != null) {
            onComfirmFunc(false);
            onComfirmFunc = null;
        }
    }
    
    /// <summary>
    /// Coroutine the finger point down.
    /// </summary>
    IEnumerator FingerPointDown ()
    {
        float timeCounter = 0;
        while (enabled) {
            timeCounter += 0.03f;
            yDisplacement = (Mathf.Cos (timeCounter * 6) - 1) * 20f;
            yield return new WaitForEndOfFrame  ();
        }
    }
    
    /// <summary>
    /// Coroutine the finger point right.
    /// </summary>
    IEnumerator FingerPointRight ()
    {
        float timeCounter = 0;
        while (enabled) {
            timeCounter += 0.03f;
            xDisplacement = (Mathf.Cos (timeCounter * 6) - 1) * 20f;
            yield return new WaitForEndOfFrame  ();
        }
    }
    /// <summary>
    /// Coroutine Wait For Auto Close.
    /// </summary>
    IEnumerator WaitForAutoClose ()
    {
        int id = autoCloseId;
        float timeCounter = 0;
        while (timeCounter < 3f) {
            timeCounter += 0.03f;
            yield return new WaitForEndOfFrame  ();
        }
        if (id != autoCloseId) {
            yield break;
        }
        StartCoroutine (ShrenkIn ());
    }
    #endregion
    
    #region Helper Method
    
    /// <summary>
    /// Displays the finger guidance.
    /// </summary>
    /// <param name='rect'>
    /// activeArea the require GUI will be placed
    /// </param>
    /// <param name='showType'>
    /// Point to which direction
    /// </param>
    /// <param name='tip'>
    /// The content of tip.
    /// </param>
    /// <param name='exclusiveActiveArea'>
    /// If true, only the active area can be touches
    /// </param>
    public void ShowFingerGuide (Rect rect, FingerShowType showType = FingerShowType.PointDown, string tip = "",
                                                  bool exclusiveActiveArea = true, bool frameActiveArea = false)
    {
        activeArea = rect;
        maskArea = rect;
        tipInfo = tip;
        enabled = true;
        
        this.exclusiveActiveArea = exclusiveActiveArea;
        showMaskLayer = false;
        this.showType = showType;
        showFinger = true;
        showActiveAreaFrame = frameActiveArea;
    }
    
    /// <summary>
    /// Shows the finger guidance.
    /// </summary>
    /// <param name='rect'>
    /// activeArea the required GUI will be placed
    /// </param>
    /// <param name='maskRect'>
    /// The GUI assigned mask rect
    /// </param>
    /// <param name='showType'>
    /// Point the direction.
    /// </param>
    /// <param name='tip'>
    /// The content of tip.
    /// </param>
    /// <param name='exclusiveActiveArea'>
    /// If true, only the active area can be touches.
    /// </param>
    /// <param name='frameActiveArea'>
    /// Frame the active area
    /// </param>
    public void ShowFingerGuide (Rect rect, Rect maskRect, FingerShowType showType = FingerShowType.PointDown, string tip = "",
                                                  bool exclusiveActiveArea = true, bool frameActiveArea = false)
    {
        activeArea = rect;
        maskArea = maskRect;
        tipInfo = tip;
        enabled = true;
        this.exclusiveActiveArea = exclusiveActiveArea;
        this.showType = showType;
        showMaskLayer = true;
        showFinger = true;
        showActiveAreaFrame = frameActiveArea;
    }
    
    /// <summary>
    /// Automatically popup a Guide broad then close it after a while.
    /// </summary>
    /// <param name='broadUIFunc'>
    /// Broad func.Show the info in this func.
    /// </param>
    public void ShowAutoInfoBroad (ShowInfoFunc broadUIFunc)
    {
        showYesButton = true;
        showGuideBroad = true;
        infoFunc = broadUIFunc;
        playShrenkinAnimation = false;
        playPopupAnimation = true;
        StartCoroutine (PopUp ());
        enabled = true;
        ResetFingerGuideUIState ();
        autoCloseId++;
        StartCoroutine (WaitForAutoClose ());
    }
    
    /// <summary>
    /// Shows the guide info broad.
    /// </summary>
    /// <param name='broadUIFunc'>
    /// The is used to show the @broadUIFunc content inside broad.
    /// </param>
    /// <param name='onComfirmFunc'>
    /// The function in this variable will be invoked when the player click the confirm button.
    /// </param>
    /// <param name='delay'>
    /// Delay.
    /// </param>
    public void ShowGuideInfoBroad (ShowInfoFunc broadUIFunc, NotifyInfoFun onComfirmFunc, float delay = 0)
    {
        if (delay > 0) {
            StartCoroutine (WaitForShowGuideInfoBroad (broadUIFunc, onComfirmFunc, delay));
            return;
        }
        
        autoCloseId++;
        showYesButton = true;
        showGuideBroad = true;
        infoFunc = broadUIFunc;
        this.onComfirmFunc = onComfirmFunc;
        playShrenkinAnimation = false;
        playPopupAnimation = true;
        StartCoroutine (PopUp ());
        enabled = true;
        ResetFingerGuideUIState ();
    }
    
    IEnumerator WaitForShowGuideInfoBroad (ShowInfoFunc broadUIFunc, NotifyInfoFun onConfirmFunc, float delay)
    {
        float end = Time.realtimeSinceStartup + delay;
        while (Time.realtimeSinceStartup < end) {
            yield return new WaitForEndOfFrame ();
        }
        ShowGuideInfoBroad (broadUIFunc, onConfirmFunc, 0);
    }
    #endregion
    
    /// <summary>
    /// Resets the state and parameter of the finger GUI.
    /// </summary>
    void ResetFingerGuideUIState ()
    {
        showFinger = false;
        exclusiveActiveArea = false;
        showMaskLayer = false;
        showActiveAreaFrame = false;
    }
    
    #region notify Method
    /// <summary>
    /// Notifies the info fun.
    /// Called when the confirm button on the broad has be clicked.
    /// </summary>
    public delegate void NotifyInfoFun (bool timeOut = false);
    
    /// <summary>
    /// Shows the info func.
    /// Called when the broad has be popup.
    /// So you can show any GUI here.
    /// </summary>
    public delegate void ShowInfoFunc ();
    #endregion
}
